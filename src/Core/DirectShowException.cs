/*
 * Base exception for the library's failures; the example catches it, subclasses included, and
 * exits with code 1.
 */
namespace System.Windows.Media.DirectShow
{
    public class DirectShowException : Exception
    {
        public DirectShowException(string message)
            : base(message)
        {

        }

        public DirectShowException(string message, Exception innerException)
            : base(message, innerException)
        {

        }
    }
}
