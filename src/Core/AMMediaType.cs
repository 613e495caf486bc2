/*
 * Describes the media a pin connection carries; Format holds a type-specific header such as
 * WaveFormatExtensible.
 */
namespace System.Windows.Media.DirectShow
{
    public class AMMediaType
    {
        public MediaType MajorType { get; set; }
        public MediaType SubType { get; set; }
        public object Format { get; set; }
        public int SampleSize { get; set; }
    }
}
