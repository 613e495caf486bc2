/*
 * Event data with nothing beyond EventArgs, so it carries no completion details.
 */
namespace System.Windows.Media.DirectShow
{
    public class ReaderAsyncCompletedEventArgs : EventArgs
    {
    }
}
