/*
 * Input pin of a wave writer that passes audio samples to its paired WaveWriterOutputPin. Sample
 * byte positions are moved 44 bytes forward before handing over, so the output places data after a
 * 44-byte leading region. At end of stream the output is flushed and then forwards end-of-stream.
 */
using System.Collections.Generic;
namespace System.Windows.Media.DirectShow.Filters
{
    class WaveWriterInputPin : BaseInputPin
    {
        WaveWriterOutputPin outputPin;
        AMMediaType[] _mediaTypes = new AMMediaType[]
        {
            new AMMediaType(){
                MajorType = MediaMajorTypes.Audio,
                SubType = MediaSubTypes.PCM
            }
        };

        public WaveWriterInputPin(IBaseFilter filter, WaveWriterOutputPin outputPin)
            : base(filter)
        {
            this.outputPin = outputPin;
        }

        public override bool ReceiveCanBlock
        {
            get { return false; }
        }

        protected override AllocatorProperties GetAllocatorRequirements()
        {
            return new AllocatorProperties()
            {
                BuffersCount = 8,
                BufferSize = 4096,
            };
        }

        protected override void Receive(IMediaSample sample)
        {
            sample.AddRef();
            try
            {
                // Changes the sample itself, so any other holder sees the shifted positions:
                // 0..4096 becomes 44..4140.
                sample.StartMediaTime = sample.StartMediaTime + 44;
                sample.EndMediaTime = sample.EndMediaTime + 44;
                outputPin.ProcessSample(sample);
            }
            finally
            {
                sample.Release();
            }
            // In pull mode the next sample is requested only after this pin's reference has been
            // released.
            if (IsPullMode)
                RequestNextSample(sample);
        }

        protected override void EndOfStream()
        {
            base.EndOfStream();
            // Flushing comes first, so downstream receives end-of-stream only after the output has
            // been flushed.
            outputPin.Flush();

            outputPin.DeliverEndOfStream();
        }

        public override IEnumerable<AMMediaType> MediaTypes
        {
            get { return _mediaTypes; }
        }

        public override string Name
        {
            get { return "Wave in"; }
        }
    }

}
