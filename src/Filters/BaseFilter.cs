/*
 * Keeps its pins and the joined graph; Run activates each pin that is not yet active, Stop
 * deactivates them all, and Pause does nothing unless a subclass overrides PauseInternal.
 */
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Media.DirectShow.Filters
{
    public abstract class BaseFilter : IBaseFilter
    {
        PinsCollection pins = new PinsCollection();
        /// <summary>
        /// Pins activated by Run and not yet stopped, so a second Run without Stop activates none
        /// of them twice.
        /// </summary>
        List<BasePin> activePins = new List<BasePin>();

        public abstract string Name { get; }

        public PinsCollection Pins
        {
            get { return pins; }
        }

        IPinsEnumerable IBaseFilter.Pins
        {
            get { return pins; }
        }

        public IFilterGraph Graph { get; private set; }

        public void JoinFilterGraph(IFilterGraph graph)
        {
            SetGraph(graph);
        }

        protected virtual void SetGraph(IFilterGraph graph)
        {
            Graph = graph;
        }

        public void Run(TimeSpan start)
        {
            RunInternal(start);
        }

        public void Pause()
        {
            PauseInternal();
        }

        public void Stop()
        {
            StopInternal();
        }

        protected virtual void RunInternal(TimeSpan start)
        {
            // Output pins are activated before input pins, since an input pin in pull mode
            // requests data as soon as Active runs.
            var pins = Pins.FindByDirection(PinDirection.Output).Concat(Pins.FindByDirection(PinDirection.Input));
            foreach (var pin in pins.OfType<BasePin>().Except(activePins).ToList())
            {
                activePins.Add(pin);
                pin.Active();
            }
        }

        protected virtual void PauseInternal()
        {
        }

        protected virtual void StopInternal()
        {
            foreach (var pin in activePins)
                pin.Inactive();
            activePins.Clear();
        }
    }
}
