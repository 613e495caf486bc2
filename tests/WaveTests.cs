/*
 * Checks that WaveSourceParser, WaveWriter and FileWriter together reproduce a WAV file byte for
 * byte, and that the parser's constructor refuses a RIFF stream that is not WAVE.
 */
using System.IO;
using System.Text;
using System.Windows.Media.DirectShow;
using System.Windows.Media.DirectShow.Filters;
using Xunit;

public class WaveTests
{
    [Fact]
    public void ParserToWaveWriterToFileWriterCopiesTheFile()
    {
        // 3 x 4096 + 1000 = 13288 bytes: three full 4096-byte blocks and a partial 1000-byte one.
        var wav = TestMedia.Wav(2, 3 * 4096 + 1000);
        var output = new MemoryStream();
        var source = new WaveSourceParser(new MemoryStream(wav));
        var writer = new WaveWriter();
        var fileWriter = new FileWriter(output);
        var graph = TestMedia.Graph(source, writer, fileWriter);
        graph.ConnectFilters(source, writer);
        graph.ConnectFilters(writer, fileWriter);

        TestMedia.RunToCompleted(graph);
        graph.Stop();

        Assert.Equal(wav, output.ToArray());
    }

    [Fact]
    public void StreamThatIsNotWaveIsRefused()
    {
        var text = new MemoryStream(Encoding.ASCII.GetBytes("RIFF, but a text file and not a WAVE one"));
        // The refusal happens in the constructor, before any graph exists.
        Assert.Throws<InvalidDirectShowMediaTypeException>(() => new WaveSourceParser(text));
    }
}
