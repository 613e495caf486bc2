/*
 * Lets an object expose a UIElement through its UIElement property.
 */
namespace System.Windows.Media.DirectShow
{
    public interface IUIElement
    {
        UIElement UIElement { get; }
    }
}
