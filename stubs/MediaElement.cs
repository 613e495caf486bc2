// Stands in for Silverlight's MediaElement: Silverlight does not run here. It opens a MediaStreamSource and plays
// it by asking each stream for samples until it ends, without decoding or showing them; Position is the timestamp
// of the last sample played.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class MediaElement : UIElement
    {
        volatile MediaStreamSource source;
        ManualResetEvent playing = new ManualResetEvent(false);

        /// <summary>
        /// Volume and Balance are only stored in this stub and change no sound, unlike
        /// Silverlight's MediaElement.
        /// </summary>
        public double Volume { get; set; }

        public double Balance { get; set; }

        public int NaturalVideoWidth { get; private set; }

        public int NaturalVideoHeight { get; private set; }

        /// <summary>
        /// Position cannot be set in this stub, unlike Silverlight, where setting it seeks.
        /// </summary>
        public TimeSpan Position { get; private set; }

        public MediaElementState CurrentState { get; private set; }

        public event EventHandler<ExceptionRoutedEventArgs> MediaFailed;

        public void SetSource(MediaStreamSource mediaStreamSource)
        {
            var opened = source = mediaStreamSource;
            // Nothing plays until Play in this stub, unlike Silverlight, where AutoPlay, true by
            // default, starts playback once the media opens.
            playing.Reset();
            opened.Opened = streams => Open(opened, streams.ToList());
            opened.OpenMediaAsync();
        }

        void Open(MediaStreamSource opened, List<MediaStreamDescription> streams)
        {
            var video = streams.FirstOrDefault(s => s.Type == MediaStreamType.Video);
            if (video != null)
            {
                NaturalVideoWidth = int.Parse(video.MediaAttributes[MediaStreamAttributeKeys.Width]);
                NaturalVideoHeight = int.Parse(video.MediaAttributes[MediaStreamAttributeKeys.Height]);
            }
            new Thread(() => PlayStreams(opened, streams)) { IsBackground = true }.Start();
        }

        void PlayStreams(MediaStreamSource opened, List<MediaStreamDescription> streams)
        {
            try
            {
                foreach (var stream in streams)
                    opened.GetSampleAsync(stream.Type);
                for (int open = streams.Count; open > 0; )
                {
                    var sample = opened.Samples.Take();
                    playing.WaitOne();
                    if (opened != source)
                        return;
                    if (sample.Stream == null)
                        open--;
                    else
                    {
                        Position = TimeSpan.FromTicks(sample.Timestamp);
                        opened.GetSampleAsync(sample.MediaStreamDescription.Type);
                    }
                }
            }
            catch (Exception)
            {
                if (MediaFailed != null)
                    MediaFailed(this, new ExceptionRoutedEventArgs());
            }
        }

        public void Play()
        {
            CurrentState = MediaElementState.Playing;
            playing.Set();
        }

        public void Pause()
        {
            CurrentState = MediaElementState.Paused;
            playing.Reset();
        }

        public void Stop()
        {
            CurrentState = MediaElementState.Stopped;
            source = null;
            Position = TimeSpan.Zero;
            playing.Set();
        }
    }
}

namespace System.Windows.Media
{
    public enum MediaElementState
    {
        Closed,
        Paused,
        Playing,
        Stopped,
    }
}
