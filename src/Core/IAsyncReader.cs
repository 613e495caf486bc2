/*
 * Pull source: an input pin negotiates its allocator, then requests ranges of media time.
 */
namespace System.Windows.Media.DirectShow
{
    public interface IAsyncReader
    {
        void Request(long startMediaTime, long endMediaTime, object state);
        IMemAllocator RequestAllocator(IMemAllocator preferred, AllocatorProperties properties);
    }
}
