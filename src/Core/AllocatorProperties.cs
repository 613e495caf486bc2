/*
 * Sizes an allocator's buffers; BaseInputPin asks for 8 buffers of 4096 bytes by default.
 */
namespace System.Windows.Media.DirectShow
{
    public class AllocatorProperties
    {
        public int BuffersCount { get; set; }
        public int BufferSize { get; set; }
    }
}
