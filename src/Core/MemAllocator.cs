/*
 * A fixed pool of media samples shared between a producer that calls GetBuffer and holders whose
 * final Release puts the sample back. Commit fills the queue with BuffersCount samples that have
 * no data yet. GetBuffer blocks on a manual-reset event while the queue is empty, and
 * ReleaseBuffer enqueues and signals. Decommit empties the pool and wakes every waiter; after it
 * GetBuffer returns null and released samples are dropped. Properties must be set before Commit.
 */
namespace System.Windows.Media.DirectShow
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Collections;

    public class MemAllocator : IMemAllocator
    {
        /// <summary>
        /// True between Commit and Decommit; while it is false GetBuffer returns null and
        /// ReleaseBuffer ignores samples.
        /// </summary>
        bool init;
        AllocatorProperties _properties;
        Queue<MediaSample> samples = new Queue<MediaSample>();
        /// <summary>
        /// Set by ReleaseBuffer and Decommit; reset by GetBuffer when it takes the last queued
        /// sample.
        /// </summary>
        ManualResetEvent sampleEvent = new ManualResetEvent(false);

        public MemAllocator()
        {

        }

        public AllocatorProperties Properties
        {
            get
            {
                return _properties;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException();
                _properties = value;
            }
        }

        public void Commit()
        {
            lock (this)
            {
                // Committing twice keeps the existing pool rather than building a second one.
                if (init)
                    return;
                if (Properties == null)
                    throw new InvalidOperationException("No allocator properties are specified");
                samples.Clear();
                // With BuffersCount of zero the queue stays empty and GetBuffer waits until a
                // ReleaseBuffer or Decommit sets the event.
                for (int i = 0; i < Properties.BuffersCount; i++)
                    AddNewSample();

                init = true;
            }
        }

        private void AddNewSample()
        {
            samples.Enqueue(new MediaSample(this));
        }

        public void Decommit()
        {
            lock (this)
            {
                samples.Clear();
                init = false;
                // Wakes threads blocked in GetBuffer so that they see init as false and return
                // null.
                sampleEvent.Set();
            }
        }

        public IMediaSample GetBuffer(TimeSpan startTime, TimeSpan endTime)
        {
            lock (this)
            {
                if (!init)
                    return null;
            }
            MediaSample sample = null;

            // Loops because another thread can empty the queue between the emptiness check and the
            // dequeue.
            while (sample == null)
            {
                bool empty;
                lock (this)
                    empty = samples.Count == 0;
                if (!init)
                    return null;
                if (empty)
                {
                    sampleEvent.WaitOne();
                }
                else
                {
                    lock (this)
                    {
                        if (samples.Count > 0)
                            sample = samples.Dequeue();
                        // Resetting only once the queue is empty lets other waiting threads go on
                        // while samples remain.
                        if (samples.Count == 0)
                            sampleEvent.Reset();
                    }

                    // Length and Data are set only the first time; a reused sample keeps its array
                    // and whatever Length its previous user left in it.
                    if (sample != null && sample.Data == null)
                    {
                        sample.Length = _properties.BufferSize;
                        sample.InitData();
                    }
                }
                if (sample != null)
                {
                    sample.StartTime = startTime;
                    sample.EndTime = endTime;
                    return sample;
                }
            }

            return null;
        }

        public void ReleaseBuffer(IMediaSample sample)
        {
            lock (this)
            {
                // Samples released after Decommit are not put back, so the next Commit starts from
                // newly created samples.
                if (!init)
                    return;

                samples.Enqueue(sample as MediaSample);
                sampleEvent.Set();
            }
        }
    }
}
