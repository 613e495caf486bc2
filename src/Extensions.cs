/*
 * Helpers shared across the graph. Pin connection picks one output and one input pin by direction,
 * connection state and major type, then hands both to the graph's ConnectDirect. The rest run an
 * action on the items of one type and wrap its errors with the failing filter, copy a bounded
 * number of bytes between streams, and flatten a tree depth-first.
 */
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using System.Collections;
using System.Windows.Controls;
namespace System.Windows.Media.DirectShow
{
    public static class Extensions
    {
        /// <summary>
        /// Returns true if at least one item was a T and its action finished. An exception other
        /// than a ThreadAbortException stops the loop, so later items are not processed, and is
        /// rethrown wrapped, naming the filter when the item is an IBaseFilter.
        /// </summary>
        internal static bool ExecuteAction<T>(this IEnumerable list, Action<T> action)
        {
            bool executed = false;
            foreach (var item in list)
            {
                if (item is T)
                {
                    try
                    {
                        action((T)item);
                    }
                    catch (ThreadAbortException)
                    {
                    }
                    catch (Exception ex)
                    {
                        if (item is IBaseFilter)
                            throw new DirectShowFilterException("Error calling the action", (IBaseFilter)item, ex);
                        else
                            throw new DirectShowException("Error calling the action", ex);
                    }
                    executed = true;
                }
            }
            return executed;
        }

        public static void WriteToStream(this IO.Stream source, IO.Stream target, int length, int bufferSize)
        {
            int read;
            var buffer = new byte[bufferSize];
            int count = 0;
            // Copies at most length bytes: with length 2500 and bufferSize 1000 it reads 1000,
            // 1000 and 500, then asks for 0 bytes, gets 0 and stops. A source that ends earlier
            // stops the copy sooner.
            while ((read = source.Read(buffer, 0, Math.Min(bufferSize, length - count))) > 0)
            {
                count += read;
                target.Write(buffer, 0, read);
            }
        }

        /// <summary>
        /// Defaults to any major type and to pins that are not yet connected.
        /// </summary>
        public static void ConnectFilters(this IFilterGraph graph, IBaseFilter sourceFilter, IBaseFilter targetFilter)
        {
            ConnectFilters(graph, sourceFilter, targetFilter, true);
        }

        public static void ConnectFilters(this IFilterGraph graph, IBaseFilter sourceFilter, IBaseFilter targetFilter, bool onlyDisconnected)
        {
            ConnectFilters(graph, sourceFilter, targetFilter, MediaMajorTypes.None, onlyDisconnected);
        }

        public static void ConnectFilters(this IFilterGraph graph, IBaseFilter sourceFilter, IBaseFilter targetFilter, MediaType majorType)
        {
            ConnectFilters(graph, sourceFilter, targetFilter, majorType, true);
        }

        public static void ConnectFilters(this IFilterGraph graph, IBaseFilter sourceFilter, IBaseFilter targetFilter, MediaType majorType, bool onlyDisconnected)
        {
            if (sourceFilter == null) throw new ArgumentNullException("sourceFilter");
            if (targetFilter == null) throw new ArgumentNullException("targetFilter");
            // First throws InvalidOperationException when no pin qualifies. A pin qualifies when,
            // if onlyDisconnected is set, it has no connected pin, and one of its media types has
            // the requested major type; with MediaMajorTypes.None any pin with a non-empty media
            // type list qualifies.
            var sourcePin = sourceFilter.Pins.FindByDirection(PinDirection.Output).First(p => (!onlyDisconnected || p.ConnectedPin == null) && p.MediaTypes.Any(m => m.MajorType == majorType || majorType == MediaMajorTypes.None));
            var targetPin = targetFilter.Pins.FindByDirection(PinDirection.Input).First(p => (!onlyDisconnected || p.ConnectedPin == null) && p.MediaTypes.Any(m => m.MajorType == majorType || majorType == MediaMajorTypes.None));

            // A connected pin gets here only when onlyDisconnected is false, and its existing link
            // is dropped before the new one is made.
            if (sourcePin.ConnectedPin != null)
                sourcePin.Disconnect();
            if (targetPin.ConnectedPin != null)
                targetPin.Disconnect();

            graph.ConnectDirect(sourcePin, targetPin, null);
        }

        /// <summary>
        /// Yields in depth-first pre-order, lazily: for A with children B and C, where B has child
        /// D, the order is A, B, D, C. The child function must return an empty sequence, not null,
        /// for leaves, because its result is enumerated.
        /// </summary>
        public static IEnumerable<T> ToFlat<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> childPredicate)
        {
            foreach (var item in source)
            {
                yield return item;
                var children = childPredicate(item);
                foreach (var child in children.ToFlat(childPredicate))
                    yield return child;
            }
        }
    }

}
