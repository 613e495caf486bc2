/*
 * A filter's view of its graph: its Dispatcher, adding filters, and connecting two pins directly.
 */
using System.Windows.Threading;

namespace System.Windows.Media.DirectShow
{
    public interface IFilterGraph
    {
        Dispatcher Dispatcher { get; }
        void AddFilter(IBaseFilter filter);
        void ConnectDirect(IPin output, IPin input, AMMediaType mediaType);
    }
}
