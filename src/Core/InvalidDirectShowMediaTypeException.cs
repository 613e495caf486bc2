/*
 * An exception derived from DirectShowException whose two constructors only pass a message, and
 * optionally an inner exception, on to the base class.
 */
namespace System.Windows.Media.DirectShow
{
    public class InvalidDirectShowMediaTypeException : DirectShowException
    {
        public InvalidDirectShowMediaTypeException(string message)
            : base(message)
        {

        }

        public InvalidDirectShowMediaTypeException(string message, Exception innerException)
            : base(message, innerException)
        {

        }
    }
}
