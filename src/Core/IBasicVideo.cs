/*
 * Declares a read-only video size for objects that show video.
 */
namespace System.Windows.Media.DirectShow
{
    public interface IBasicVideo
    {
        Size VideoSize { get; }
    }
}
