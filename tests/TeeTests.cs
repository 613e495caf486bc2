/*
 * Checks that a PinTee splits one WAV stream between a renderer and a WaveWriter that feeds a
 * FileWriter. The written file must equal the input, and after two connections the tee must hold
 * one more output, left free.
 */
using System.IO;
using System.Linq;
using System.Windows.Media.DirectShow;
using System.Windows.Media.DirectShow.Filters;
using Xunit;

public class TeeTests
{
    [Fact]
    public void TeeFeedsWriterAndRendererAndKeepsAFreeOutput()
    {
        // Mono, 5010 bytes in 1000-byte buffers: the last sample starts at byte 5000, which is
        // 5000 / 88200 bytes per second, or about 56.7 ms.
        var wav = TestMedia.Wav(1, 5 * 1000 + 10);
        var output = new MemoryStream();
        var source = new WaveSourceParser(new MemoryStream(wav));
        var tee = new PinTee();
        var writer = new WaveWriter();
        var fileWriter = new FileWriter(output);
        var renderer = new VideoAudioRenderer();
        var graph = TestMedia.Graph(source, tee, writer, fileWriter, renderer);
        graph.ConnectFilters(source, tee);
        graph.ConnectFilters(tee, renderer);
        graph.ConnectFilters(tee, writer);
        graph.ConnectFilters(writer, fileWriter);

        TestMedia.RunToCompleted(graph);
        TestMedia.WaitForLastSample(renderer, 1, 5 * 1000 + 10, 1000);
        graph.Stop();

        Assert.Equal(wav, output.ToArray());
        var outputs = tee.Pins.FindByDirection(PinDirection.Output).ToList();
        // Two connected outputs plus the free one the tee keeps make 3, and the last of them is
        // unconnected.
        Assert.Equal(3, outputs.Count);
        Assert.Null(outputs[2].ConnectedPin);
    }
}
