// Stands in for Silverlight's System.Windows types that the library uses: Silverlight does not run here.
namespace System.Windows
{
    public class UIElement
    {
    }

    public struct Size
    {
        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }

        public double Height { get; }
    }

    public class ExceptionRoutedEventArgs : EventArgs
    {
    }
}
