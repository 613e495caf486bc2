/*
 * Event data pairing a media notification with the filter it concerns; the constructor sets both,
 * and they are read-only afterwards.
 */
namespace System.Windows.Media.DirectShow
{
    public class MediaEventArgs : EventArgs
    {
        public MediaEventArgs(IBaseFilter filter, MediaNotification notification)
        {
            Filter = filter;
            Notification = notification;
        }

        public IBaseFilter Filter { get; private set; }

        public MediaNotification Notification { get; private set; }
    }
}
