/*
 * Declares a clock that reports its time and calls a handler back, with caller-given state, at a
 * requested time.
 */
using System.Threading;

namespace System.Windows.Media.DirectShow
{
    public interface IReferenceClock
    {
        TimeSpan GetTime();
        void AdviseTime(TimeSpan time, TimerCallback handler, object state);
    }
}
