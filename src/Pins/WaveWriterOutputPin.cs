/*
 * Forwards data samples while tracking where the data ends; Flush then sends a 44-byte RIFF header
 * with media time 0, whose sizes come from that end.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace System.Windows.Media.DirectShow.Filters
{
    class WaveWriterOutputPin : BaseOutputPin
    {
        /// <summary>
        /// Starting at 44, a flush with no data gives a RIFF size of 36 and a data size of 0.
        /// </summary>
        long dataEnd = 44;
        AMMediaType[] _mediaTypes = new AMMediaType[]
        {
            new AMMediaType(){
                MajorType = MediaMajorTypes.Stream,
                SubType = MediaSubTypes.None,
            },
        };

        public WaveWriterOutputPin(IBaseFilter filter)
            : base(filter)
        {
        }

        internal void ProcessSample(IMediaSample sample)
        {
            // Set by the last sample, not the largest end: 4096 bytes at 44 give 4140.
            dataEnd = sample.StartMediaTime + sample.Length;
            DeliverAsync(sample);
        }

        /// <summary>
        /// Delivers the 44 bytes WAV header, at media time 0, for the data delivered so far.
        /// </summary>
        internal void Flush()
        {
            // No header is sent without a connection or a buffer.
            var sample = ConnectedPin == null ? null : Allocator.GetBuffer(TimeSpan.Zero, TimeSpan.Zero);
            if (sample == null)
                return;
            var format = (WaveFormatExtensible)Filter.Pins.FindByDirection(PinDirection.Input).First().ConnectedMediaType.Format;
            var writer = new BinaryWriter(new MemoryStream(sample.Data));
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            // The RIFF size excludes its 8-byte chunk header: a dataEnd of 4140 gives 4132, and
            // the data size below 4096.
            writer.Write((int)dataEnd - 8);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16);
            format.WriteTo(writer);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write((int)dataEnd - 44);
            sample.StartMediaTime = 0;
            sample.EndMediaTime = sample.Length = 44;
            DeliverAsync(sample);
        }

        public override IEnumerable<AMMediaType> MediaTypes
        {
            get { return _mediaTypes; }
        }

        public override string Name
        {
            get { return "Wave stream out"; }
        }
    }
}
