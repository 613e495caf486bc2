/*
 * Publishes graph notifications, such as Completed, to subscribers through NotifyEvent.
 */
namespace System.Windows.Media.DirectShow
{
    public interface IMediaEvent
    {
        event EventHandler<MediaEventArgs> EventNotified;
        void NotifyEvent(MediaEventArgs e);
    }
}
