/*
 * The graph joins each filter to itself, then drives its state through Run, Pause and Stop.
 */
namespace System.Windows.Media.DirectShow
{
    public interface IBaseFilter
    {
        string Name { get; }
        IPinsEnumerable Pins { get; }
        IFilterGraph Graph { get; }
        void JoinFilterGraph(IFilterGraph graph);
        void Run(TimeSpan start);
        void Pause();
        void Stop();
    }
}
