/*
 * An output pin's Connect picks a media type, offers it through the receiver's ReceiveConnection
 * and records the peer only if that call returns; ReceiveConnection rejects a null or unaccepted
 * type with InvalidDirectShowMediaTypeException. Active, Inactive and EndOfStream do nothing
 * unless overridden.
 */
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Media.DirectShow.Filters
{
    public abstract class BasePin : IPin
    {
        protected BasePin(IBaseFilter filter, PinDirection direction)
        {
            Filter = filter;
            Direction = direction;
        }

        public abstract string Name { get; }

        public abstract IEnumerable<AMMediaType> MediaTypes { get; }

        public PinDirection Direction { get; private set; }

        public IBaseFilter Filter { get; private set; }

        public IPin ConnectedPin { get; private set; }

        public AMMediaType ConnectedMediaType { get; private set; }

        public virtual void Active()
        {
        }

        public virtual void Inactive()
        {
        }

        /// <summary>
        /// Connects this output pin to receivePin; without a media type, the first of MediaTypes that receivePin accepts.
        /// </summary>
        public virtual void Connect(IPin receivePin, AMMediaType mediaType)
        {
            if (mediaType == null)
                mediaType = MediaTypes.FirstOrDefault(receivePin.QueryAccept) ?? MediaTypes.FirstOrDefault();
            receivePin.ReceiveConnection(this, mediaType);
            // Set only after the receiver has accepted, so a refusal leaves this pin unconnected.
            ConnectedPin = receivePin;
            ConnectedMediaType = mediaType;
        }

        protected virtual void ReceiveConnection(IPin connector, AMMediaType mediaType)
        {
            if (mediaType == null || !QueryAccept(mediaType))
                throw new InvalidDirectShowMediaTypeException(Name + " does not accept the media type of " + connector.Name);
            ConnectedPin = connector;
            ConnectedMediaType = mediaType;
        }

        protected virtual bool QueryAccept(AMMediaType mediaType)
        {
            // A None subtype in this pin's list is a wildcard: listing Stream/None accepts
            // Stream/PCM, while listing Audio/PCM rejects Audio/ARGB.
            return MediaTypes.Any(m => m.MajorType == mediaType.MajorType && (m.SubType == MediaSubTypes.None || m.SubType == mediaType.SubType));
        }

        protected virtual void EndOfStream()
        {
        }

        public void Disconnect()
        {
            // Only this side is cleared; the peer keeps its reference until it is disconnected
            // itself.
            ConnectedPin = null;
            ConnectedMediaType = null;
        }

        void IPin.ReceiveConnection(IPin connector, AMMediaType mediaType)
        {
            ReceiveConnection(connector, mediaType);
        }

        bool IPin.QueryAccept(AMMediaType mediaType)
        {
            return QueryAccept(mediaType);
        }

        void IPin.EndOfStream()
        {
            EndOfStream();
        }
    }
}
