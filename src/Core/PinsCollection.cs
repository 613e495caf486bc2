/*
 * A pin list with two lookups: FindByDirection yields matching pins lazily each time it is
 * enumerated, and FindByName returns the first pin with that exact name, or null when no pin has
 * it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace System.Windows.Media.DirectShow
{
    public class PinsCollection : Collection<IPin>, IPinsEnumerable
    {
        public IEnumerable<IPin> FindByDirection(PinDirection direction)
        {
            return this.Where(p => p.Direction == direction);
        }

        public IPin FindByName(string name)
        {
            return this.FirstOrDefault(p => p.Name == name);
        }
    }
}
