/*
 * Sink filter whose one input pin holds the stream passed in; the filter neither opens nor
 * disposes it.
 */
using System.IO;

namespace System.Windows.Media.DirectShow.Filters
{
    public class FileWriter : BaseFilter
    {
        public FileWriter(Stream stream)
        {
            Pins.Add(new FileWriterInputPin(this) { FileStream = stream });
        }

        public override string Name
        {
            get { return "File Writer"; }
        }
    }
}
