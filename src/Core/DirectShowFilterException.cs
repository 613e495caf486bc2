/*
 * Exception tied to a filter: the message gets ": " and the filter's name appended, so filter must
 * not be null.
 */
namespace System.Windows.Media.DirectShow
{
    public class DirectShowFilterException : DirectShowException
    {
        public DirectShowFilterException(string message, IBaseFilter filter, Exception innerException)
            : base(message + ": " + filter.Name, innerException)
        {
            Filter = filter;
        }

        public IBaseFilter Filter { get; private set; }
    }
}
