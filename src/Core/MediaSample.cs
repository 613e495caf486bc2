/*
 * A pooled media buffer with a reference count. An allocator creates it, gives it its bytes on
 * first use and hands it out, and when the count drops back to zero Release returns it to that
 * allocator. Besides the bytes it carries byte positions, times and a media type, which the
 * producing pin sets.
 */
using System.Threading;

namespace System.Windows.Media.DirectShow
{
    class MediaSample : IMediaSample
    {
        byte[] _data;
        AMMediaType _mediaType;
        MemAllocator allocator;

        public MediaSample(MemAllocator allocator)
        {
            this.allocator = allocator;
        }

        /// <summary>
        /// Allocates Data with Length bytes, so Length must be set first; the allocator does this
        /// once, the first time GetBuffer hands the sample out.
        /// </summary>
        protected internal void InitData()
        {
            _data = new byte[Length];
        }

        public byte[] Data
        {
            get { return _data; }
        }

        public long Length { get; set; }

        public long StartMediaTime { get; set; }

        public long EndMediaTime { get; set; }

        public AMMediaType MediaType
        {
            get
            {
                return _mediaType;
            }

            set
            {
                _mediaType = value;
            }
        }

        public TimeSpan StartTime { get; set; }

        public TimeSpan EndTime { get; set; }

        #region IUnknown Members

        /// <summary>
        /// Starts at zero, so a sample fresh from GetBuffer has a count of zero; a caller's AddRef
        /// then Release brings it back to zero and returns it to the pool.
        /// </summary>
        int counter;

        void IUnknown.AddRef()
        {
            Interlocked.Increment(ref counter);
        }

        void IUnknown.Release()
        {
            int count = Interlocked.Decrement(ref counter);
            // Zero means no holder remains, so the buffer goes back to the allocator. A Release
            // without a matching AddRef drives the count negative and throws.
            if (count == 0)
                allocator.ReleaseBuffer(this);
            else if (count < 0)
                throw new InvalidOperationException();
        }

        #endregion
    }

}
