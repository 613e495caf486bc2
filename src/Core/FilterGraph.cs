/*
 * Keeps the added filters, joins each to this graph, connects pins on request and forwards
 * notifications to EventNotified subscribers. Run and Pause visit the filters in DownstreamFirst
 * order, and Stop visits them in reverse.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;

namespace System.Windows.Media.DirectShow
{
    public class FilterGraph : IFilterGraph, IMediaEvent
    {
        List<IBaseFilter> filters = new List<IBaseFilter>();

        public FilterGraph(Dispatcher dispatcher)
        {
            Dispatcher = dispatcher;
        }

        public Dispatcher Dispatcher { get; private set; }

        public event EventHandler<MediaEventArgs> EventNotified;

        public void AddFilter(IBaseFilter filter)
        {
            filters.Add(filter);
            filter.JoinFilterGraph(this);
        }

        public void ConnectDirect(IPin output, IPin input, AMMediaType mediaType)
        {
            output.Connect(input, mediaType);
        }

        public void NotifyEvent(MediaEventArgs e)
        {
            // Copied to a local so that a handler removed on another thread between the check and
            // the call cannot leave a null delegate.
            var handler = EventNotified;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Each filter comes after every filter that its output pins feed.
        /// </summary>
        List<IBaseFilter> DownstreamFirst()
        {
            // Distinct keeps each filter's first place in the reversed sequence, so a filter
            // reached twice is visited once.
            return filters.ToFlat(f => f.Pins.FindByDirection(PinDirection.Output).Where(p => p.ConnectedPin != null).Select(p => p.ConnectedPin.Filter))
                .Reverse().Distinct().ToList();
        }

        public void Run()
        {
            DownstreamFirst().ExecuteAction<IBaseFilter>(f => f.Run(TimeSpan.Zero));
        }

        public void Pause()
        {
            DownstreamFirst().ExecuteAction<IBaseFilter>(f => f.Pause());
        }

        /// <summary>
        /// Stops the sources first, so that no sample flows into a stopped filter.
        /// </summary>
        public void Stop()
        {
            Enumerable.Reverse(DownstreamFirst()).ExecuteAction<IBaseFilter>(f => f.Stop());
        }
    }
}
