// Stands in for Silverlight's Dispatcher and DispatcherTimer: Silverlight does not run here. The dispatcher runs
// its actions in order on a thread of its own, as the UI thread would; a timer ticks on the dispatcher it was made on.
using System.Collections.Concurrent;
using System.Threading;

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        [ThreadStatic]
        static Dispatcher current;
        BlockingCollection<Action> actions = new BlockingCollection<Action>();

        public Dispatcher()
        {
            new Thread(() =>
            {
                current = this;
                foreach (var action in actions.GetConsumingEnumerable())
                    action();
            }) { IsBackground = true }.Start();
        }

        internal static Dispatcher Current
        {
            get { return current; }
        }

        public void BeginInvoke(Action action)
        {
            // BeginInvoke returns nothing in this stub, unlike Silverlight, which returns a
            // DispatcherOperation.
            actions.Add(action);
        }
    }

    public class DispatcherTimer
    {
        Dispatcher dispatcher = Dispatcher.Current;
        Timer timer;

        public TimeSpan Interval { get; set; }

        public event EventHandler Tick;

        public void Start()
        {
            Stop();
            timer = new Timer(s => dispatcher.BeginInvoke(OnTick), null, Interval, Interval);
        }

        void OnTick()
        {
            if (timer != null && Tick != null)
                Tick(this, EventArgs.Empty);
        }

        public void Stop()
        {
            if (timer != null)
                timer.Dispose();
            timer = null;
        }
    }
}
