/*
 * Video frame size that DirectShowMediaStreamSource reports as the stream's width and height.
 */
namespace System.Windows.Media.DirectShow
{
    public class VideoInfoHeader
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
