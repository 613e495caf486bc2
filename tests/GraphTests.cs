/*
 * Tests the graph and its helpers. A refused connection throws and leaves the pin unconnected, and
 * a filter that fails in Run is reported with that filter. The allocator holds buffers by
 * reference count and wakes waiters on release or decommit. MediaType comparisons accept null, and
 * WriteToStream copies only the length it is asked for.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Media.DirectShow;
using System.Windows.Media.DirectShow.Filters;
using Xunit;

public class GraphTests
{
    class FailingFilter : BaseFilter
    {
        public override string Name
        {
            get { return "Failing"; }
        }

        /// <summary>
        /// Throwing here is what makes graph.Run fail in FilterErrorNamesTheFilter.
        /// </summary>
        protected override void RunInternal(TimeSpan start)
        {
            throw new InvalidOperationException();
        }
    }

    [Fact]
    public void ConnectionThatTheInputRefusesThrows()
    {
        var source = new WaveSourceParser(new MemoryStream(TestMedia.Wav(2, 100)));
        var fileWriter = new FileWriter(new MemoryStream());
        var graph = TestMedia.Graph(source, fileWriter);

        // The parser's output goes straight into a FileWriter, with no WaveWriter between them,
        // and that media type must be refused.
        Assert.Throws<InvalidDirectShowMediaTypeException>(() => graph.ConnectFilters(source, fileWriter));
        // A refused connection must leave the source's output pin unconnected.
        Assert.Null(source.Pins[0].ConnectedPin);
    }

    [Fact]
    public void FilterErrorNamesTheFilter()
    {
        var filter = new FailingFilter();
        var graph = TestMedia.Graph(filter);

        // The exception from RunInternal comes back wrapped, with the failing filter attached and
        // the original as InnerException.
        var error = Assert.Throws<DirectShowFilterException>(() => graph.Run());
        Assert.Same(filter, error.Filter);
        Assert.IsType<InvalidOperationException>(error.InnerException);
    }

    [Fact]
    public async Task AllocatorHandsOutCommittedBuffersAndTakesThemBack()
    {
        var allocator = new MemAllocator() { Properties = new AllocatorProperties() { BuffersCount = 1, BufferSize = 10 } };
        // Before Commit, GetBuffer returns null instead of blocking.
        Assert.Null(allocator.GetBuffer(TimeSpan.Zero, TimeSpan.Zero));

        allocator.Commit();
        var sample = allocator.GetBuffer(TimeSpan.Zero, TimeSpan.Zero);
        Assert.Equal(10, sample.Data.Length);
        // With one of the two AddRefs still unbalanced, the only buffer stays held, so a second
        // GetBuffer must block; the 200 ms race checks that it has not returned.
        sample.AddRef();
        sample.AddRef();
        sample.Release();
        var waiting = Task.Run(() => allocator.GetBuffer(TimeSpan.Zero, TimeSpan.Zero));
        Assert.NotSame(waiting, await Task.WhenAny(waiting, Task.Delay(200)));
        sample.Release();
        // The last Release frees the buffer, and the blocked call receives that same sample
        // object.
        Assert.Same(sample, await waiting);

        waiting = Task.Run(() => allocator.GetBuffer(TimeSpan.Zero, TimeSpan.Zero));
        Assert.NotSame(waiting, await Task.WhenAny(waiting, Task.Delay(200)));
        // Decommit wakes a blocked GetBuffer, which then returns null.
        allocator.Decommit();
        Assert.Null(await waiting);
    }

    [Fact]
    public void MediaTypeComparesWithNull()
    {
        MediaType none = null;
        // A null left operand must compare as unequal instead of throwing.
        Assert.False(none == MediaMajorTypes.Audio);
        Assert.True(none != MediaMajorTypes.Audio);
    }

    [Fact]
    public void WriteToStreamCopiesOnlyTheLengthAsked()
    {
        var target = new MemoryStream();
        // Of the seven source bytes, only the first five reach the target.
        new MemoryStream(new byte[] { 1, 2, 3, 4, 5, 6, 7 }).WriteToStream(target, 5, 2);
        Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, target.ToArray());
    }
}
