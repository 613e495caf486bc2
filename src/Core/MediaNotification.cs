/*
 * Graph notifications; Completed is what the example waits for before stopping.
 */
namespace System.Windows.Media.DirectShow
{
    public enum MediaNotification
    {
        Completed,
    }
}
