/*
 * Media buffer: Length counts the valid bytes of Data, and media times are byte positions in the
 * stream.
 */
namespace System.Windows.Media.DirectShow
{
    public interface IMediaSample : IUnknown
    {
        byte[] Data { get; }
        long Length { get; set; }
        long StartMediaTime { get; set; }
        long EndMediaTime { get; set; }
        AMMediaType MediaType { get; set; }
        TimeSpan StartTime { get; set; }
        TimeSpan EndTime { get; set; }
    }
}
