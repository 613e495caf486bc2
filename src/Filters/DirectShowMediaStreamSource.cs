/*
 * Bridges the graph, which pushes samples in through ReceiveMediaSample, and the player, which
 * pulls one sample per stream through GetSampleAsync. Whichever side comes first waits: samples in
 * a queue per stream type, requests in a list, and AnswerRequests pairs them under a lock on this
 * object. Once ended is set, a request whose queue is empty is answered with a null-stream sample
 * that closes its stream.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;

namespace System.Windows.Media.DirectShow.Filters
{
    /// <summary>
    /// Hands the samples that the renderer pins receive to the MediaElement: one stream for each connected pin.
    /// </summary>
    class DirectShowMediaStreamSource : MediaStreamSource
    {
        /// <summary>
        /// Filled by AddStream in OpenMediaAsync; a sample or request for a type never added throws
        /// KeyNotFoundException.
        /// </summary>
        Dictionary<MediaStreamType, MediaStreamDescription> descriptions = new Dictionary<MediaStreamType, MediaStreamDescription>();
        Dictionary<MediaStreamType, Queue<MediaStreamSample>> samples = new Dictionary<MediaStreamType, Queue<MediaStreamSample>>();
        /// <summary>
        /// A type can be listed more than once; AnswerRequests then serves one entry per available
        /// sample.
        /// </summary>
        List<MediaStreamType> requests = new List<MediaStreamType>();
        Dictionary<MediaSampleAttributeKeys, string> sampleAttributes = new Dictionary<MediaSampleAttributeKeys, string>();
        bool ended;

        public DirectShowMediaStreamSource(MediaElement mediaElement)
        {
        }

        internal AudioRendererPin AudioRenderPin { get; set; }

        internal VideoRendererPin VideoRenderPin { get; set; }

        protected override void OpenMediaAsync()
        {
            // Both renderer pins must be assigned before the player opens this source; only a
            // connected pin adds a stream.
            if (AudioRenderPin.ConnectedPin != null)
            {
                var format = (WaveFormatExtensible)AudioRenderPin.ConnectedMediaType.Format;
                var stream = new MemoryStream();
                var writer = new BinaryWriter(stream);
                // The codec data is the fmt fields plus the two-byte Size, little-endian, as
                // uppercase hex without dashes: 18 bytes and 36 digits, for example starting
                // 01000200 for PCM stereo.
                format.WriteTo(writer);
                writer.Write(format.Size);
                AddStream(MediaStreamType.Audio, new Dictionary<MediaStreamAttributeKeys, string>()
                {
                    { MediaStreamAttributeKeys.CodecPrivateData, BitConverter.ToString(stream.ToArray()).Replace("-", "") },
                });
            }
            if (VideoRenderPin.ConnectedPin != null)
            {
                var format = (VideoInfoHeader)VideoRenderPin.ConnectedMediaType.Format;
                AddStream(MediaStreamType.Video, new Dictionary<MediaStreamAttributeKeys, string>()
                {
                    { MediaStreamAttributeKeys.VideoFourCC, "RGBA" },
                    { MediaStreamAttributeKeys.Width, format.Width.ToString() },
                    { MediaStreamAttributeKeys.Height, format.Height.ToString() },
                });
            }
            // Not seekable, with duration 0; descriptions holds only the streams added above.
            ReportOpenMediaCompleted(new Dictionary<MediaSourceAttributesKeys, string>()
            {
                { MediaSourceAttributesKeys.CanSeek, "False" },
                { MediaSourceAttributesKeys.Duration, "0" },
            }, descriptions.Values.ToList());
        }

        void AddStream(MediaStreamType type, Dictionary<MediaStreamAttributeKeys, string> attributes)
        {
            descriptions[type] = new MediaStreamDescription(type, attributes);
            samples[type] = new Queue<MediaStreamSample>();
        }

        protected override void GetSampleAsync(MediaStreamType mediaStreamType)
        {
            lock (this)
            {
                // Recorded first, then answered at once if a sample or the end is ready; otherwise
                // a later ReceiveMediaSample or EndOfStream answers it.
                requests.Add(mediaStreamType);
                AnswerRequests();
            }
        }

        /// <summary>
        /// Copies the sample, which goes back to its allocator after Receive, for its stream.
        /// </summary>
        internal void ReceiveMediaSample(IMediaSample sample)
        {
            var type = sample.MediaType.MajorType == MediaMajorTypes.Video ? MediaStreamType.Video : MediaStreamType.Audio;
            // Only the first Length bytes are copied, outside the lock; a Length beyond the size
            // of Data makes Array.Copy throw ArgumentException.
            var data = new byte[sample.Length];
            Array.Copy(sample.Data, data, data.Length);
            lock (this)
            {
                // The timestamp is StartTime in 100-nanosecond ticks: 1.5 s gives 15000000.
                samples[type].Enqueue(new MediaStreamSample(descriptions[type], new MemoryStream(data), 0, data.Length, sample.StartTime.Ticks, sampleAttributes));
                AnswerRequests();
            }
        }

        internal void EndOfStream()
        {
            lock (this)
            {
                ended = true;
                AnswerRequests();
            }
        }

        internal void Stop()
        {
            lock (this)
            {
                // Queued samples are dropped first, so waiting and later requests get the end
                // sample instead of leftover data.
                foreach (var queue in samples.Values)
                    queue.Clear();
            }
            EndOfStream();
        }

        /// <summary>
        /// Answers each waiting request with the next sample of its stream, or with the end of the stream once it ended.
        /// </summary>
        void AnswerRequests()
        {
            foreach (var type in requests.ToList())
            {
                var queue = samples[type];
                // Queued samples are served before the end, so EndOfStream alone drops nothing
                // already received.
                if (queue.Count > 0 || ended)
                {
                    requests.Remove(type);
                    ReportGetSampleCompleted(queue.Count > 0 ? queue.Dequeue() : new MediaStreamSample(descriptions[type], null, 0, 0, 0, sampleAttributes));
                }
            }
        }
    }
}
