/*
 * Marker interface: it declares no members for implementers to supply.
 */
namespace System.Windows.Media.DirectShow
{
    public interface IMediaObject
    {
    }
}
