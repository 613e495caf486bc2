/*
 * Holds an input pin that is given the output pin at construction, and that output pin, which
 * delivers the WAV stream downstream.
 */
namespace System.Windows.Media.DirectShow.Filters
{
    public class WaveWriter : BaseFilter
    {
        public WaveWriter()
        {
            var outputPin = new WaveWriterOutputPin(this);
            Pins.Add(new WaveWriterInputPin(this, outputPin));
            Pins.Add(outputPin);
        }

        public override string Name
        {
            get { return "Wave Writer"; }
        }
    }
}
