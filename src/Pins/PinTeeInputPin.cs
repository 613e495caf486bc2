/*
 * Input pin of a tee filter that copies each incoming sample to every PinTeeOutputPin of the same
 * filter. It accepts any media type, and once connected it makes every output pin offer exactly
 * the connected type. Buffer requirements come from the first downstream pin that implements
 * IMemInputPin, so the upstream allocator matches what a consumer asks for.
 */
using System.Collections.Generic;
using System.Linq;
namespace System.Windows.Media.DirectShow.Filters
{
    class PinTeeInputPin : BaseInputPin
    {
        PinTee filter;

        public PinTeeInputPin(PinTee filter)
            : base(filter)
        {
            this.filter = filter;
        }

        AMMediaType[] _mediaTypes = new AMMediaType[]
        {
            new AMMediaType()
            {
                // None with subtype None names no particular type; QueryAccept below accepts
                // anything.
                MajorType = MediaMajorTypes.None,
                SubType=MediaSubTypes.None
            }
        };

        public override bool ReceiveCanBlock
        {
            get { return false; }
        }

        protected override void ReceiveConnection(IPin connector, AMMediaType mediaType)
        {
            base.ReceiveConnection(connector, mediaType);

            // The explicit cast in the foreach throws if an output pin of this filter is not a
            // PinTeeOutputPin.
            foreach (PinTeeOutputPin pin in filter.Pins.FindByDirection(PinDirection.Output))
            {
                pin.SetMediaTypes(new AMMediaType[] { ConnectedMediaType });
            }
        }

        protected override void Receive(IMediaSample sample)
        {
            // Holds the sample while every output processes it, so a consumer's own AddRef and
            // Release cannot send it back to the pool mid fan-out.
            sample.AddRef();
            try
            {
                // An exception from one output stops the fan-out, skipping the outputs after it,
                // and is rethrown wrapped by ExecuteAction.
                filter.Pins.ExecuteAction<PinTeeOutputPin>(p => p.ProcessSample(sample));
                // Requested before the Release below, while the sample is still held.
                if (IsPullMode)
                    RequestNextSample(sample);
            }
            finally
            {
                sample.Release();
            }
        }

        protected override void EndOfStream()
        {
            base.EndOfStream();
            filter.Pins.ExecuteAction<PinTeeOutputPin>(p => p.DeliverEndOfStream());
        }

        protected override bool QueryAccept(AMMediaType mediaType)
        {
            return true;
        }

        protected override AllocatorProperties GetAllocatorRequirements()
        {
            // Uses the first output pin whose connected pin is an IMemInputPin; when there is
            // none, the base requirements apply.
            var pin = filter.Pins.OfType<PinTeeOutputPin>().Select(p => p.ConnectedPin).OfType<IMemInputPin>().FirstOrDefault();
            if (pin != null)
                return pin.GetAllocatorRequirements();
            return base.GetAllocatorRequirements();
        }

        public override IEnumerable<AMMediaType> MediaTypes
        {
            get { return _mediaTypes; }
        }

        public override string Name
        {
            get { return "Infinite Pin Tee Filter Input pin"; }
        }
    }
}
