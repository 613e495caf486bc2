using System;
using System.IO;
using System.Threading;
using System.Windows.Media.DirectShow;
using System.Windows.Threading;
using Xunit;

static class TestMedia
{
    /// <summary>
    /// A canonical 16-bit PCM WAV file at 44100 Hz with dataLength bytes of noise.
    /// </summary>
    public static byte[] Wav(short channels, int dataLength)
    {
        var stream = new MemoryStream();
        var writer = new BinaryWriter(stream);
        writer.Write("RIFF".ToCharArray());
        // 36 is WAVE (4) plus the fmt chunk (24) plus the data header (8).
        writer.Write(36 + dataLength);
        writer.Write("WAVEfmt ".ToCharArray());
        writer.Write(16);
        writer.Write((short)1);
        writer.Write(channels);
        writer.Write(44100);
        writer.Write(44100 * 2 * channels);
        writer.Write((short)(2 * channels));
        writer.Write((short)16);
        writer.Write("data".ToCharArray());
        writer.Write(dataLength);
        var data = new byte[dataLength];
        // Seeded with the length, so the same length always gives the same bytes.
        new Random(dataLength).NextBytes(data);
        writer.Write(data);
        return stream.ToArray();
    }

    public static FilterGraph Graph(params IBaseFilter[] filters)
    {
        var graph = new FilterGraph(new Dispatcher());
        foreach (var filter in filters)
            graph.AddFilter(filter);
        return graph;
    }

    public static void RunToCompleted(FilterGraph graph)
    {
        var completed = new ManualResetEvent(false);
        // Any notification counts as completion.
        graph.EventNotified += (s, e) => completed.Set();
        graph.Run();
        Assert.True(completed.WaitOne(10000), "the graph did not complete");
    }

    /// <summary>
    /// Waits until the renderer's clock shows the timestamp of the last of the samples that a WAV file was read in.
    /// </summary>
    public static void WaitForLastSample(IReferenceClock clock, short channels, int dataLength, int bufferSize)
    {
        // Rounds down to the last buffer's start: 4500 bytes in 1000-byte buffers gives 4000, at
        // 176400 bytes a second for stereo about 22.7 ms; with the minus one, exactly 4000 bytes
        // gives 3000.
        var last = TimeSpan.FromSeconds((double)((dataLength - 1) / bufferSize * bufferSize) / (44100 * 2 * channels));
        Assert.True(SpinWait.SpinUntil(() => clock.GetTime() == last, 10000), "the renderer stopped at " + clock.GetTime());
    }
}
