/*
 * Declares an audio control with balance and volume as doubles.
 */
namespace System.Windows.Media.DirectShow
{
    public interface IBasicAudio
    {
        double Balance { get; set; }
        double Volume { get; set; }
    }
}
