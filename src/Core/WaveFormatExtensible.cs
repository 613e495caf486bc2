using System.IO;

namespace System.Windows.Media.DirectShow
{
    public class WaveFormatExtensible
    {
        public short FormatTag { get; set; }
        public short Channels { get; set; }
        public int SamplesPerSec { get; set; }
        public int AverageBytesPerSecond { get; set; }
        public short BlockAlign { get; set; }
        public short BitsPerSample { get; set; }
        public short Size { get; set; }

        /// <summary>
        /// Writes the WAVEFORMATEX fields before cbSize (Size), in their order, as a WAV fmt chunk holds them.
        /// </summary>
        internal void WriteTo(BinaryWriter writer)
        {
            writer.Write(FormatTag);
            writer.Write(Channels);
            writer.Write(SamplesPerSec);
            writer.Write(AverageBytesPerSecond);
            writer.Write(BlockAlign);
            writer.Write(BitsPerSample);
        }
    }
}
