/*
 * Audio input of the combined renderer. It advertises one 44.1 kHz, 16-bit stereo PCM type but
 * accepts any audio connection whose format tag is one of five listed values. Samples and
 * end-of-stream go straight to the DirectShowMediaStreamSource that the renderer assigns before
 * running, and in pull mode each received sample triggers the request for the next.
 */
namespace System.Windows.Media.DirectShow.Filters
{
    using System.Collections.Generic;

    class AudioRendererPin : BaseInputPin
    {
        DirectShowMediaStreamSource mediaStreamSource;
        /// <summary>
        /// BlockAlign 4 is 2 channels times 2 bytes, and the average rate is 44100 * 2 * 2 = 176400
        /// bytes per second.
        /// </summary>
        AMMediaType[] _mediaTypes = new AMMediaType[] 
        {
            new AMMediaType()
            {
                MajorType = MediaMajorTypes.Audio,
                SubType = MediaSubTypes.PCM,
                Format = new WaveFormatExtensible()
                {
                    FormatTag = 1, // PCM
                    BitsPerSample = 16,
                    Channels = 2,
                    BlockAlign = 4,
                    SamplesPerSec = 44100,
                    Size = 0,
                    AverageBytesPerSecond = 44100 * 2 * (16 / 8),
                }
            }
        };

        internal AudioRendererPin(IBaseFilter filter)
            : base(filter)
        {
        }

        /// <summary>
        /// The renderer calls this each time it builds a new stream source; Receive, EndOfStream
        /// and Inactive use the field, so it must be set first.
        /// </summary>
        internal void SetMediaStreamSource(DirectShowMediaStreamSource mediaStreamSource)
        {
            this.mediaStreamSource = mediaStreamSource;
        }

        public override IEnumerable<AMMediaType> MediaTypes
        {
            get { return _mediaTypes; }
        }

        public override string Name
        {
            get { return "Audio Input Pin"; }
        }

        public override bool ReceiveCanBlock
        {
            get { return true; }
        }

        /// <summary>
        /// Eight buffers of at least 1000 bytes: a connected SampleSize of 4096 gives 4096, while 0
        /// or 512 gives 1000. It reads ConnectedMediaType, so it applies only once the pin is
        /// connected.
        /// </summary>
        protected override AllocatorProperties GetAllocatorRequirements()
        {
            return new AllocatorProperties()
            {
                BuffersCount = 8,
                BufferSize = ConnectedMediaType.SampleSize >= 1000 ? ConnectedMediaType.SampleSize : 1000,
            };
        }

        protected override bool QueryAccept(AMMediaType mediaType)
        {
            // Uses MediaType.Equals, so any major type carrying the audio GUID matches.
            if (mediaType.MajorType.Equals(MediaMajorTypes.Audio))
            {
                var format = mediaType.Format as WaveFormatExtensible;
                // A format of any other class, or no format at all, is rejected.
                if (format == null)
                    return false;
                if (format.FormatTag != 1 && // WAVE_FORMAT_PCM 
                    format.FormatTag != 0x161 && // WAVE_FORMAT_WMAUDIO2 
                    format.FormatTag != 0x162 && // WAVE_FORMAT_WMAUDIO3 
                    format.FormatTag != 0x55 && // WAVE_FORMAT_MPEGLAYER3 
                    format.FormatTag != 0xff // WAVE_FORMAT_RAW_AAC1 
                    )
                    return false;
                return true;
            }
            return false;
        }

        protected override void EndOfStream()
        {
            mediaStreamSource.EndOfStream();
        }

        protected override void Receive(IMediaSample sample)
        {
            mediaStreamSource.ReceiveMediaSample(sample);
            // In pull mode the pin drives reading itself: each delivered sample asks upstream for
            // the next one.
            if (IsPullMode)
                RequestNextSample(sample);
        }

        public override void Inactive()
        {
            base.Inactive();
            mediaStreamSource.Stop();
        }
    }

}
