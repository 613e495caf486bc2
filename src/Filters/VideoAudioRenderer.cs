/*
 * A renderer filter that plays audio and video through a single MediaElement, which it also
 * exposes for display. Its two input pins hand samples to a DirectShowMediaStreamSource, which
 * RunInternal creates and attaches when the element is closed or stopped. All work on the element
 * and on the timer dictionary is queued to the graph's dispatcher; Run waits for that work, Pause
 * and Stop do not. As the reference clock it reports the element's playback position and fires
 * advise callbacks through dispatcher timers, which Pause and Stop halt and Run re-arms.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Media.DirectShow.Filters;
using System.Windows.Threading;

namespace System.Windows.Media.DirectShow.Filters
{
    using System;
    using System.Windows;

    public class VideoAudioRenderer : BaseFilter, IBasicAudio, IBasicVideo, IUIElement, IReferenceClock
    {
        MediaElement mediaElement;
        AudioRendererPin audioRendererPin;
        VideoRendererPin videoRendererPin;
        DirectShowMediaStreamSource mediaStreamSource;

        /// <summary>
        /// Pending advise timers with their target positions. Every read and write happens in a
        /// dispatcher callback, so the dictionary is used from that one thread.
        /// </summary>
        Dictionary<DispatcherTimer, TimeSpan> timers = new Dictionary<DispatcherTimer, TimeSpan>();

        public VideoAudioRenderer()
        {
            this.mediaElement = new MediaElement();
            // 1 is the top of the MediaElement volume range of 0 to 1.
            this.mediaElement.Volume = 1;
            this.mediaElement.MediaFailed += new EventHandler<ExceptionRoutedEventArgs>(mediaElement_MediaFailed);

            audioRendererPin = new AudioRendererPin(this);
            videoRendererPin = new VideoRendererPin(this);
            Pins.Add(audioRendererPin);
            Pins.Add(videoRendererPin);
        }

        void mediaElement_MediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
        }

        #region IBasicAudio Members
        public double Balance
        {
            get
            {
                return mediaElement.Balance;
            }
            set
            {
                mediaElement.Balance = value;
            }
        }

        public double Volume
        {
            get
            {
                return mediaElement.Volume;
            }
            set
            {
                mediaElement.Volume = value;
            }
        }
        #endregion

        #region IBasicVideo Members

        public Size VideoSize
        {
            get
            {
                return new Size(mediaElement.NaturalVideoWidth, mediaElement.NaturalVideoHeight);
            }
        }

        #endregion
        #region IUIElement Members

        public UIElement UIElement
        {
            get { return mediaElement; }
        }

        #endregion

        public override string Name
        {
            get { return "Video & Audio Renderer"; }
        }

        protected override void StopInternal()
        {
            base.StopInternal();
            // Queued without waiting, so this returns before the element has stopped; an exception
            // from MediaElement.Stop is caught and dropped.
            Graph.Dispatcher.BeginInvoke(() =>
            {
                StopTimers();
                try
                {
                    mediaElement.Stop();
                }
                catch (Exception)
                {

                }
            });
        }

        /// <summary>
        /// Stops the timers but keeps them in the dictionary, so that RunInternal can re-arm them
        /// from the new position.
        /// </summary>
        private void StopTimers()
        {
            foreach (var item in timers.Keys)
            {
                item.Stop();
            }
        }

        protected override void PauseInternal()
        {
            base.PauseInternal();
            Graph.Dispatcher.BeginInvoke(() =>
            {
                StopTimers();
                mediaElement.Pause();
            });
        }

        protected override void SetGraph(IFilterGraph graph)
        {
            base.SetGraph(graph);
        }

        /// <summary>
        /// Must not be called on the dispatcher thread, because it blocks on ev until the queued
        /// work has run there.
        /// </summary>
        protected override void RunInternal(TimeSpan start)
        {
            ManualResetEvent ev = new ManualResetEvent(false);
            Graph.Dispatcher.BeginInvoke(() =>
            {
                // A new stream source is built only from Closed or Stopped, so resuming from
                // Paused keeps the existing source.
                if (mediaElement.CurrentState == MediaElementState.Closed || mediaElement.CurrentState == MediaElementState.Stopped)
                {
                    mediaStreamSource = new DirectShowMediaStreamSource(mediaElement);
                    mediaStreamSource.AudioRenderPin = audioRendererPin;
                    mediaStreamSource.VideoRenderPin = videoRendererPin;
                    audioRendererPin.SetMediaStreamSource(mediaStreamSource);
                    videoRendererPin.SetMediaStreamSource(mediaStreamSource);
                    mediaElement.SetSource(mediaStreamSource);
                }
                if (mediaElement.CurrentState != MediaElementState.Playing)
                    mediaElement.Play();
                // Set once Play has been called, so the caller goes on to base.RunInternal while
                // the timers are being re-armed.
                ev.Set();
                foreach (var timerItem in timers)
                {
                    // Recomputes each interval from the current position: a timer for 5 s that was
                    // paused at position 4 s is set to 1 s.
                    PrepareTimer(timerItem.Key, timerItem.Value);
                    timerItem.Key.Start();
                }
            });
            ev.WaitOne();
            base.RunInternal(start);
        }

        #region IReferenceClock Members

        TimeSpan IReferenceClock.GetTime()
        {
            // Clock time is the media position, so it does not advance while the element is
            // paused.
            return mediaElement.Position;
        }

        /// <summary>
        /// Calls handler once, on the dispatcher thread, when the position reaches time; the timer
        /// is created in queued work, so it may be registered after this call returns.
        /// </summary>
        void IReferenceClock.AdviseTime(TimeSpan time, System.Threading.TimerCallback handler, object state)
        {
            Graph.Dispatcher.BeginInvoke(() =>
            {
                var timer = new DispatcherTimer();
                timers.Add(timer, time);
                PrepareTimer(timer, time);
                timer.Tick += (o, a) =>
                {
                    // Removed before the handler runs, so that a later Run does not restart it.
                    timers.Remove(timer);
                    timer.Stop();
                    handler(state);
                };
                timer.Start();
            });
        }

        private void PrepareTimer(DispatcherTimer timer, TimeSpan time)
        {
            // A target of 5 s at position 3 s gives a 2 s interval; a target already passed is
            // clamped to zero.
            var diff = time - ((IReferenceClock)this).GetTime();
            if (diff.Ticks < 0)
                diff = TimeSpan.Zero;
            timer.Interval = diff;
        }

        #endregion
    }
}
