/*
 * A tee output starts with no media types, so it has no type to offer until the tee gives it the
 * input's type. Each connection makes the tee add a free output, and ProcessSample hands each
 * sample to DeliverAsync.
 */
using System.Collections.Generic;

namespace System.Windows.Media.DirectShow.Filters
{
    class PinTeeOutputPin : BaseOutputPin
    {
        PinTee filter;
        string name;
        IEnumerable<AMMediaType> _mediaTypes = new AMMediaType[0];

        public PinTeeOutputPin(PinTee filter, string name)
            : base(filter)
        {
            this.filter = filter;
            this.name = name;
        }

        internal void SetMediaTypes(IEnumerable<AMMediaType> mediaTypes)
        {
            _mediaTypes = mediaTypes;
        }

        internal void ProcessSample(IMediaSample sample)
        {
            DeliverAsync(sample);
        }

        public override void Connect(IPin receivePin, AMMediaType mediaType)
        {
            base.Connect(receivePin, mediaType);
            // Runs only after base.Connect succeeds; a refused connection adds no pin.
            filter.AddFreeOutputPin();
        }

        public override IEnumerable<AMMediaType> MediaTypes
        {
            get { return _mediaTypes; }
        }

        public override string Name
        {
            get { return name; }
        }
    }
}
