/*
 * A filter's connection point. Connect on an output pin calls ReceiveConnection on the input pin,
 * which checks QueryAccept; then both sides record their peer and media type. EndOfStream marks
 * the end of the stream.
 */
using System.Collections.Generic;

namespace System.Windows.Media.DirectShow
{
    public interface IPin
    {
        string Name { get; }
        PinDirection Direction { get; }
        IBaseFilter Filter { get; }
        IPin ConnectedPin { get; }
        AMMediaType ConnectedMediaType { get; }
        IEnumerable<AMMediaType> MediaTypes { get; }
        void Connect(IPin receivePin, AMMediaType mediaType);
        void ReceiveConnection(IPin connector, AMMediaType mediaType);
        bool QueryAccept(AMMediaType mediaType);
        void Disconnect();
        void EndOfStream();
    }
}
