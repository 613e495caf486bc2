/*
 * Reference counting that IMediaSample inherits: AddRef holds a reference, Release drops it.
 */
namespace System.Windows.Media.DirectShow
{
    public interface IUnknown
    {
        void AddRef();
        void Release();
    }
}
