/*
 * Base class for output pins that deliver samples downstream asynchronously. Active picks an
 * allocator from the connected input pin's requirements and commits it, and Inactive decommits it.
 * Deliveries and end of stream are chained onto one task, so they run in the order they were
 * queued, off the caller's thread. Each item records the generation number when it is queued, and
 * Inactive increments it, so items queued before a stop are dropped instead of delivered.
 */
using System.Threading;
using System.Threading.Tasks;

namespace System.Windows.Media.DirectShow.Filters
{
    public abstract class BaseOutputPin : BasePin
    {
        Task work = Task.CompletedTask;
        int generation;

        protected BaseOutputPin(IBaseFilter filter)
            : base(filter, PinDirection.Output)
        {
        }

        protected IMemAllocator Allocator { get; set; }

        protected virtual IMemAllocator DecideAllocator(IMemInputPin inputPin)
        {
            return new MemAllocator() { Properties = inputPin.GetAllocatorRequirements() };
        }

        public override void Active()
        {
            // The allocator is chosen only when none exists and is then kept for later Active
            // calls; an unconnected pin gets none and commits nothing.
            if (Allocator == null && ConnectedPin != null)
                Allocator = DecideAllocator((IMemInputPin)ConnectedPin);
            if (Allocator != null)
                Allocator.Commit();
        }

        /// <summary>
        /// Decommits the allocator and drops the work that is still queued.
        /// </summary>
        public override void Inactive()
        {
            Interlocked.Increment(ref generation);
            if (Allocator != null)
                Allocator.Decommit();
        }

        /// <summary>
        /// Runs the work items one at a time, in the order they were queued, off the caller's thread.
        /// A work item dropped by Inactive runs its dropped action instead.
        /// </summary>
        protected void QueueWork(WaitCallback callback, Action dropped = null)
        {
            // The lock serializes the appends, so each item continues from the previous one and no
            // two items run side by side.
            lock (this)
            {
                int queued = generation;
                work = work.ContinueWith(t =>
                {
                    // A changed generation means Inactive ran after this item was queued.
                    if (queued == generation)
                        callback(null);
                    else if (dropped != null)
                        dropped();
                });
            }
        }

        protected void DeliverAsync(IMediaSample sample)
        {
            var pin = ConnectedPin as IMemInputPin;
            if (pin == null)
                return;
            // This reference keeps the sample alive until the queued item runs. Either the finally
            // block or the dropped action releases it, so exactly one Release balances this
            // AddRef.
            sample.AddRef();
            QueueWork(s =>
            {
                try
                {
                    pin.Receive(sample);
                }
                finally
                {
                    sample.Release();
                }
            }, sample.Release);
        }

        /// <summary>
        /// End of stream is queued behind earlier deliveries, so the input pin gets it only after
        /// every sample queued before it. Inactive drops it with no dropped action.
        /// </summary>
        public void DeliverEndOfStream()
        {
            var pin = ConnectedPin;
            if (pin != null)
                QueueWork(s => pin.EndOfStream());
        }
    }
}
