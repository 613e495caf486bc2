/*
 * Pool of sample buffers, committed before use; each sample given out goes back through
 * ReleaseBuffer.
 */
namespace System.Windows.Media.DirectShow
{
    public interface IMemAllocator
    {
        AllocatorProperties Properties { get; set; }
        void Commit();
        void Decommit();
        IMediaSample GetBuffer(TimeSpan startTime, TimeSpan endTime);
        void ReleaseBuffer(IMediaSample sample);
    }
}
