/*
 * Input pin that writes stream data into a seekable, writable Stream. Each sample is written at
 * the byte offset given by its StartMediaTime, so where it lands does not depend on the order
 * samples arrive in. The stream is flushed when the pin goes inactive and at end of stream, where
 * the graph is also told that processing completed.
 */
using System.Collections.Generic;
using System.IO;

namespace System.Windows.Media.DirectShow.Filters
{
    public class FileWriterInputPin : BaseInputPin
    {
        Stream fileStream;

        public FileWriterInputPin(IBaseFilter filter)
            : base(filter)
        {

        }

        AMMediaType[] _mediaTypes = new AMMediaType[]
        {
            new AMMediaType(){
                MajorType = MediaMajorTypes.Stream,
                SubType = MediaSubTypes.None,
            },
        };

        internal Stream FileStream
        {
            get { return fileStream; }
            // Rejects null and any stream that cannot both write and seek, then rewinds to the
            // start; seeking does not truncate, so bytes beyond those later samples cover remain.
            set
            {
                if (value == null)
                    throw new ArgumentNullException();
                if (!value.CanWrite || !value.CanSeek)
                    throw new ArgumentException("Stream must be seekable and writeable");
                fileStream = value;
                fileStream.Seek(0, SeekOrigin.Begin);
            }
        }

        public override bool ReceiveCanBlock
        {
            get { return true; }
        }

        protected override void Receive(IMediaSample sample)
        {
            // The extra reference keeps the sample out of the pool until the write has finished.
            sample.AddRef();
            try
            {
                // With no stream assigned the sample is dropped.
                if (fileStream != null)
                {
                    fileStream.Seek(sample.StartMediaTime, SeekOrigin.Begin);
                    fileStream.Write(sample.Data, 0, (int)sample.Length);
                }
            }
            finally
            {
                sample.Release();
            }
        }

        protected override AllocatorProperties GetAllocatorRequirements()
        {
            return new AllocatorProperties()
            {
                BuffersCount = 8,
                BufferSize = 1000,
            };
        }

        public override void Inactive()
        {
            base.Inactive();
            FileStream.Flush();
        }

        protected override void EndOfStream()
        {
            base.EndOfStream();
            // Flushed before the Completed notification, so the data is on the stream when
            // listeners react; the graph must implement IMediaEvent for the cast below.
            FileStream.Flush();
            ((IMediaEvent)Filter.Graph).NotifyEvent(new MediaEventArgs(Filter, MediaNotification.Completed));
        }

        public override IEnumerable<AMMediaType> MediaTypes
        {
            get { return _mediaTypes; }
        }

        public override string Name
        {
            get { return "Input stream"; }
        }
    }

}
