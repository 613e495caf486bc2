/*
 * Tests VideoAudioRenderer. It must play a WAV to its last sample after Pause and Run and again
 * after Stop and Run. It must take its video size and clock time from a single frame, and it must
 * call AdviseTime handlers back with their state. FrameSource is a source built on BaseOutputPin:
 * on Active it takes a buffer from the committed allocator, sets its length and media type, and
 * queues it and then end of stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Media.DirectShow;
using System.Windows.Media.DirectShow.Filters;
using Xunit;

public class RendererTests
{
    /// <summary>
    /// A video source as a library user writes one: one ARGB frame of 4 x 2 pixels at 40 ms, then the end.
    /// </summary>
    class FrameSource : BaseFilter
    {
        public FrameSource()
        {
            Pins.Add(new FramePin(this));
        }

        public override string Name
        {
            get { return "Frames"; }
        }

        class FramePin : BaseOutputPin
        {
            /// <summary>
            /// The 4 x 2 format is what the renderer must later report as its VideoSize.
            /// </summary>
            AMMediaType[] mediaTypes = new AMMediaType[]
            {
                new AMMediaType()
                {
                    MajorType = MediaMajorTypes.Video,
                    SubType = MediaSubTypes.ARGB,
                    Format = new VideoInfoHeader() { Width = 4, Height = 2 },
                }
            };

            public FramePin(IBaseFilter filter)
                : base(filter)
            {
            }

            public override string Name
            {
                get { return "Frames out"; }
            }

            public override IEnumerable<AMMediaType> MediaTypes
            {
                get { return mediaTypes; }
            }

            public override void Active()
            {
                // base.Active has to run first because it chooses and commits the allocator;
                // before Commit, GetBuffer returns null.
                base.Active();
                // The frame spans 40 to 80 ms, and the test waits for the clock to reach its 40 ms
                // start.
                var frame = Allocator.GetBuffer(TimeSpan.FromMilliseconds(40), TimeSpan.FromMilliseconds(80));
                // 4 x 2 pixels x 4 bytes per ARGB pixel = 32 bytes.
                frame.Length = 4 * 2 * 4;
                frame.MediaType = ConnectedMediaType;
                // End of stream is queued after the frame, so it reaches the renderer second.
                DeliverAsync(frame);
                DeliverEndOfStream();
            }
        }
    }

    [Fact]
    public void RendererPlaysWaveToItsLastSampleAfterPauseAndAfterStop()
    {
        // 4500 bytes of stereo data read in 1000-byte buffers: the last sample starts at byte
        // 4000, which is 4000 / 176400 bytes per second, or about 22.7 ms.
        var source = new WaveSourceParser(new MemoryStream(TestMedia.Wav(2, 4 * 1000 + 500)));
        var renderer = new VideoAudioRenderer();
        var graph = TestMedia.Graph(source, renderer);
        graph.ConnectFilters(source, renderer);

        // Run, Pause and Run in a row must still let playback reach the last sample.
        graph.Run();
        graph.Pause();
        graph.Run();
        TestMedia.WaitForLastSample(renderer, 2, 4 * 1000 + 500, 1000);
        graph.Stop();
        // Running again after Stop must reach the same last timestamp once more.
        graph.Run();
        TestMedia.WaitForLastSample(renderer, 2, 4 * 1000 + 500, 1000);
        graph.Stop();
    }

    [Fact]
    public void RendererShowsTheFramesOfAVideoSource()
    {
        var source = new FrameSource();
        var renderer = new VideoAudioRenderer();
        var graph = TestMedia.Graph(source, renderer);
        graph.ConnectFilters(source, renderer, MediaMajorTypes.Video);

        graph.Run();

        // The size is checked at once, without waiting, unlike the clock below.
        Assert.Equal(new Size(4, 2), renderer.VideoSize);
        // The clock must settle on the frame's 40 ms start time within 10 s.
        Assert.True(SpinWait.SpinUntil(() => ((IReferenceClock)renderer).GetTime() == TimeSpan.FromMilliseconds(40), 10000));
        graph.Stop();
    }

    [Fact]
    public void AdviseTimeCallsBackWithItsState()
    {
        var renderer = new VideoAudioRenderer();
        // The renderer is placed in a graph, with its own dispatcher, before its clock is used.
        TestMedia.Graph(renderer);
        var called = new ManualResetEvent(false);
        object received = null;

        ((IReferenceClock)renderer).AdviseTime(TimeSpan.FromMilliseconds(20), s => { received = s; called.Set(); }, "state");

        // The handler must run within 10 s and receive the state passed to AdviseTime.
        Assert.True(called.WaitOne(10000));
        Assert.Equal("state", received);
    }
}
