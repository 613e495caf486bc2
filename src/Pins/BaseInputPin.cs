namespace System.Windows.Media.DirectShow.Filters
{
    public abstract class BaseInputPin : BasePin, IMemInputPin
    {
        IMemAllocator allocator;
        long endMediaTime;

        protected BaseInputPin(IBaseFilter filter)
            : base(filter, PinDirection.Input)
        {
        }

        public abstract bool ReceiveCanBlock { get; }

        /// <summary>
        /// True when this pin pulls its samples from the IAsyncReader it is connected to.
        /// </summary>
        protected bool IsPullMode
        {
            get { return ConnectedPin is IAsyncReader; }
        }

        protected virtual AllocatorProperties GetAllocatorRequirements()
        {
            return new AllocatorProperties()
            {
                BuffersCount = 8,
                BufferSize = 4096,
            };
        }

        protected virtual void Receive(IMediaSample sample)
        {
        }

        public override void Active()
        {
            if (!IsPullMode)
                return;
            var reader = (IAsyncReader)ConnectedPin;
            allocator = reader.RequestAllocator(null, GetAllocatorRequirements());
            allocator.Commit();
            reader.Request(0, 0, null);
        }

        /// <summary>
        /// Asks the reader for the BufferSize bytes that follow the sample, where it ended when it arrived.
        /// </summary>
        protected void RequestNextSample(IMediaSample sample)
        {
            ((IAsyncReader)ConnectedPin).Request(endMediaTime, endMediaTime + allocator.Properties.BufferSize, null);
        }

        void IMemInputPin.Receive(IMediaSample sample)
        {
            endMediaTime = sample.EndMediaTime;
            Receive(sample);
        }

        AllocatorProperties IMemInputPin.GetAllocatorRequirements()
        {
            return GetAllocatorRequirements();
        }
    }
}
