/*
 * Video input of the combined renderer. It advertises the video major type without a subtype, but
 * QueryAccept only admits video whose subtype is ARGB or RGB24. Received samples and end-of-stream
 * go to the DirectShowMediaStreamSource that the renderer assigns in RunInternal, and Inactive
 * stops that source.
 */
using System.Collections.Generic;
namespace System.Windows.Media.DirectShow.Filters
{
    class VideoRendererPin : BaseInputPin
    {
        DirectShowMediaStreamSource mediaStreamSource;

        internal VideoRendererPin(IBaseFilter filter)
            : base(filter)
        {
        }
        /// <summary>
        /// Must run before samples arrive, since Receive, EndOfStream and Inactive use the field.
        /// </summary>
        internal void SetMediaStreamSource(DirectShowMediaStreamSource mediaStreamSource)
        {
            this.mediaStreamSource = mediaStreamSource;
        }

        AMMediaType[] _mediaTypes = new AMMediaType[]
        {
            new AMMediaType(){
                MajorType = MediaMajorTypes.Video,
                SubType = MediaSubTypes.None
            }
        };

        public override IEnumerable<AMMediaType> MediaTypes
        {
            get { return _mediaTypes; }
        }

        public override string Name
        {
            get { return "Video Input Pin"; }
        }

        public override bool ReceiveCanBlock
        {
            get { return true; }
        }

        /// <summary>
        /// Eight fixed buffers of 100000 bytes each, 800000 bytes in total.
        /// </summary>
        protected override AllocatorProperties GetAllocatorRequirements()
        {
            return new AllocatorProperties()
            {
                BuffersCount = 8,
                BufferSize = 100000,
            };
        }

        protected override void EndOfStream()
        {
            this.mediaStreamSource.EndOfStream();
        }

        protected override bool QueryAccept(AMMediaType mediaType)
        {
            // Compares with the advertised major type through MediaType.Equals, that is by GUID,
            // and then narrows the subtype.
            return
                this._mediaTypes[0].MajorType.Equals(mediaType.MajorType) && (mediaType.SubType.Equals(MediaSubTypes.ARGB) || mediaType.SubType.Equals(MediaSubTypes.RGB24));
        }

        protected override void Receive(IMediaSample sample)
        {
            mediaStreamSource.ReceiveMediaSample(sample);
            // In pull mode each delivered sample triggers the request for the next one.
            if (IsPullMode)
                RequestNextSample(sample);
        }

        public override void Inactive()
        {
            base.Inactive();
            mediaStreamSource.Stop();
        }
    }
}
