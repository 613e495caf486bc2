/*
 * Checks a WAV stream's RIFF and WAVE tags and reads its fmt fields when constructed, then offers
 * them as PCM audio on a single output pin; a failed check throws
 * InvalidDirectShowMediaTypeException.
 */
using System.IO;
using System.Text;

namespace System.Windows.Media.DirectShow.Filters
{
    public class WaveSourceParser : BaseFilter
    {
        public WaveSourceParser(Stream stream)
        {
            BaseStream = stream;
            var reader = new BinaryReader(stream);
            // The stream must be seekable; its prior position is ignored.
            stream.Seek(0, SeekOrigin.Begin);
            var riff = Encoding.ASCII.GetString(reader.ReadBytes(12));
            if (riff.Length < 12 || !riff.StartsWith("RIFF") || !riff.EndsWith("WAVE"))
                throw new InvalidDirectShowMediaTypeException("The stream is not a RIFF WAVE file");

            // Offset 20 assumes the fmt chunk comes right after the 12-byte header: 4 bytes of tag
            // and 4 of size precede its fields.
            stream.Seek(20, SeekOrigin.Begin);
            var format = new WaveFormatExtensible()
            {
                FormatTag = reader.ReadInt16(),
                Channels = reader.ReadInt16(),
                SamplesPerSec = reader.ReadInt32(),
                AverageBytesPerSecond = reader.ReadInt32(),
                BlockAlign = reader.ReadInt16(),
                BitsPerSample = reader.ReadInt16(),
            };
            // SampleSize is the file's BlockAlign, for example 4 for 16-bit stereo.
            Pins.Add(new WaveSourceParserOutputPin(this, new AMMediaType()
            {
                MajorType = MediaMajorTypes.Audio,
                SubType = MediaSubTypes.PCM,
                Format = format,
                SampleSize = format.BlockAlign,
            }));
        }

        public Stream BaseStream { get; private set; }

        public override string Name
        {
            get { return "Wave Source Parser"; }
        }
    }
}
