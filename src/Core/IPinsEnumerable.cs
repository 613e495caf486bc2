/*
 * Enumerates pins and looks them up by direction, which can return many pins, or by name, which
 * returns one.
 */
using System.Collections.Generic;

namespace System.Windows.Media.DirectShow
{
    public interface IPinsEnumerable : IEnumerable<IPin>
    {
        IEnumerable<IPin> FindByDirection(PinDirection direction);
        IPin FindByName(string name);
    }
}
