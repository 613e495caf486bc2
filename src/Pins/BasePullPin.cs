/*
 * Base for output pins that are read on demand through IAsyncReader. A downstream Request is
 * queued as work and later carried out by the subclass's Request, which fills and delivers a
 * sample. The allocator comes from RequestAllocator; this class blocks the push-style
 * DecideAllocator by throwing.
 */
namespace System.Windows.Media.DirectShow.Filters
{
    using System;

    public abstract class BasePullPin : BaseOutputPin, IAsyncReader
    {
        public BasePullPin(IBaseFilter filter)
            : base(filter)
        {
        }

        void IAsyncReader.Request(long startMediaTime, long endMediaTime, object state)
        {
            // Queued rather than run inline, so the caller returns before the data is read.
            QueueWork(s =>
            {
                Request(startMediaTime, endMediaTime, state);
            });
        }

        IMemAllocator IAsyncReader.RequestAllocator(IMemAllocator preferred, AllocatorProperties properties)
        {
            // A preferred allocator wins; otherwise the base class's DecideAllocator is called
            // directly, bypassing the throwing override below, with the connected pin if it is an
            // IMemInputPin.
            if (preferred != null)
                Allocator = preferred;
            else
                Allocator = base.DecideAllocator(ConnectedPin as IMemInputPin);
            return Allocator;
        }

        protected abstract void Request(long startMediaTime, long endMediaTime, object state);

        public event EventHandler<ReaderAsyncCompletedEventArgs> RequestCompleted;

        /// <summary>
        /// Raised synchronously on whichever thread calls this.
        /// </summary>
        protected virtual void OnRequestCompleted(ReaderAsyncCompletedEventArgs e)
        {
            if (RequestCompleted != null)
                RequestCompleted(this, e);
        }

        protected internal void Seek(long position)
        {

        }

        protected override IMemAllocator DecideAllocator(IMemInputPin inputPin)
        {
            throw new InvalidOperationException("Not supported because this is a push pin");
        }
    }
}
