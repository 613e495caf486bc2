/*
 * Pull-mode output pin that serves wave data from the parser's BaseStream. Each request names a
 * byte range of audio data; the pin shifts it by a fixed 44-byte offset into the stream, clamps it
 * to the stream length, reads it into a pooled sample and derives times from the format's average
 * bytes per second. An empty read ends the stream.
 */
namespace System.Windows.Media.DirectShow.Filters
{
    using System.Collections.Generic;
    using System.IO;

    class WaveSourceParserOutputPin : BasePullPin
    {
        WaveSourceParser filter;
        AMMediaType[] _mediaTypes;
        WaveFormatExtensible format;

        public WaveSourceParserOutputPin(WaveSourceParser filter, AMMediaType mediaType)
            : base(filter)
        {
            this.filter = filter;
            // The media type's Format must be a WaveFormatExtensible, or this cast throws.
            this.format = (WaveFormatExtensible)mediaType.Format;
            this._mediaTypes = new AMMediaType[] { mediaType };
        }

        public override IEnumerable<AMMediaType> MediaTypes
        {
            get { return _mediaTypes; }
        }

        public override string Name
        {
            get { return "Wave out"; }
        }

        protected override void Request(long startMediaTime, long endMediaTime, object state)
        {
            // A 0..0 request means start: read one buffer from stream offset 44. Otherwise media
            // positions count from offset 44, so 1000..2000 reads stream bytes 1044..2044.
            if (startMediaTime == 0 && endMediaTime == 0)
            {
                startMediaTime = 44;
                endMediaTime = startMediaTime + Allocator.Properties.BufferSize;
            }
            else
            {
                startMediaTime = startMediaTime + 44;
                endMediaTime =endMediaTime + 44;
            }

            // Near the end the range is cut: with a 1500-byte stream, 1044..2044 becomes
            // 1044..1500 and 456 bytes are read.
            if (endMediaTime > filter.BaseStream.Length)
                endMediaTime = filter.BaseStream.Length;

            filter.BaseStream.Seek(startMediaTime, SeekOrigin.Begin);
            // At 176400 bytes per second, media bytes 0..1000 map to 0 through about 5.67 ms.
            TimeSpan startTime = TimeSpan.FromSeconds((double)(startMediaTime-44) / format.AverageBytesPerSecond);
            TimeSpan endTime = TimeSpan.FromSeconds((double)(endMediaTime-44) / format.AverageBytesPerSecond);

            var sample = Allocator.GetBuffer(startTime, endTime);
            // Null when the allocator has been decommitted; the request is then dropped.
            if (sample == null) return;
            sample.AddRef();
            try
            {
                sample.StartMediaTime = startMediaTime - 44;
                sample.EndMediaTime = endMediaTime - 44;
                sample.StartTime = startTime;
                sample.EndTime = endTime;
                sample.MediaType = _mediaTypes[0];
                // Length becomes the number of bytes actually read, which falls below the
                // requested span at the end of the stream; zero leads to end-of-stream instead of
                // delivery.
                sample.Length = filter.BaseStream.Read(sample.Data, 0, (int)(endMediaTime - startMediaTime));
                if (sample.Length > 0)
                    DeliverAsync(sample);
                else
                    DeliverEndOfStream();
            }
            finally
            {
                // Matches the AddRef above and returns the sample to the pool unless delivery took
                // a reference of its own.
                sample.Release();
            }
        }
    }

}
