using System.Linq;

namespace System.Windows.Media.DirectShow.Filters
{
    /// <summary>
    /// Infinite Pin Tee Filter: delivers each sample of its input to all its outputs, and keeps one output free.
    /// </summary>
    public class PinTee : BaseFilter
    {
        public PinTee()
        {
            Pins.Add(new PinTeeInputPin(this));
            AddFreeOutputPin();
        }

        internal void AddFreeOutputPin()
        {
            if (Pins.FindByDirection(PinDirection.Output).Any(p => p.ConnectedPin == null))
                return;
            var pin = new PinTeeOutputPin(this, "Output " + Pins.Count);
            if (Pins[0].ConnectedMediaType != null)
                pin.SetMediaTypes(new AMMediaType[] { Pins[0].ConnectedMediaType });
            Pins.Add(pin);
        }

        public override string Name
        {
            get { return "Infinite Pin Tee Filter"; }
        }
    }
}
