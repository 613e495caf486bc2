// Stands in for Silverlight's MediaStreamSource and the types it describes streams and samples with: Silverlight
// does not run here. The MediaElement stand-in reads what the source reports through the internal members.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;

namespace System.Windows.Media
{
    public abstract class MediaStreamSource
    {
        internal Action<IEnumerable<MediaStreamDescription>> Opened;
        internal BlockingCollection<MediaStreamSample> Samples = new BlockingCollection<MediaStreamSample>();

        protected internal abstract void OpenMediaAsync();

        protected internal abstract void GetSampleAsync(MediaStreamType mediaStreamType);

        /// <summary>
        /// The source attributes, such as CanSeek and Duration, are ignored in this stub, unlike
        /// Silverlight, which uses them.
        /// </summary>
        protected void ReportOpenMediaCompleted(IDictionary<MediaSourceAttributesKeys, string> mediaStreamAttributes, IEnumerable<MediaStreamDescription> availableMediaStreams)
        {
            Opened(availableMediaStreams);
        }

        protected void ReportGetSampleCompleted(MediaStreamSample mediaStreamSample)
        {
            Samples.Add(mediaStreamSample);
        }
    }

    public class MediaStreamDescription
    {
        public MediaStreamDescription(MediaStreamType type, IDictionary<MediaStreamAttributeKeys, string> mediaStreamAttributes)
        {
            Type = type;
            MediaAttributes = mediaStreamAttributes;
        }

        public MediaStreamType Type { get; private set; }

        public IDictionary<MediaStreamAttributeKeys, string> MediaAttributes { get; private set; }
    }

    public class MediaStreamSample
    {
        public MediaStreamSample(MediaStreamDescription mediaStreamDescription, Stream stream, long offset, long count, long timestamp, IDictionary<MediaSampleAttributeKeys, string> attributes)
        {
            // offset, count and attributes are dropped in this stub, which lacks Silverlight's
            // Offset, Count and Attributes properties.
            MediaStreamDescription = mediaStreamDescription;
            Stream = stream;
            Timestamp = timestamp;
        }

        public MediaStreamDescription MediaStreamDescription { get; private set; }

        /// <summary>
        /// Null in the sample that ends its stream.
        /// </summary>
        public Stream Stream { get; private set; }

        public long Timestamp { get; private set; }
    }

    public enum MediaStreamType
    {
        Audio,
        Video,
    }

    public enum MediaStreamAttributeKeys
    {
        CodecPrivateData,
        VideoFourCC,
        Height,
        Width,
    }

    public enum MediaSourceAttributesKeys
    {
        CanSeek,
        Duration,
    }

    public enum MediaSampleAttributeKeys
    {
    }
}
