/*
 * Wires five filters into a graph on a new Dispatcher, runs it, blocks until a Completed
 * notification, reads the renderer's clock, stops the graph and prints the output length. Exit
 * code 2 means a wrong argument count, 1 a DirectShowException or one of its subclasses, and 0
 * success.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Media.DirectShow;
using System.Windows.Media.DirectShow.Filters;
using System.Windows.Threading;

// Copies a WAV file through WaveSourceParser -> PinTee -> WaveWriter -> FileWriter, and plays it on the tee's
// other output through the VideoAudioRenderer.
class Program
{
    static int Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.Error.WriteLine("usage: Example input.wav output.wav");
            return 2;
        }
        try
        {
            using (var input = File.OpenRead(args[0]))
            using (var output = File.Create(args[1]))
            {
                var graph = new FilterGraph(new Dispatcher());
                var source = new WaveSourceParser(input);
                var tee = new PinTee();
                var writer = new WaveWriter();
                var fileWriter = new FileWriter(output);
                var renderer = new VideoAudioRenderer();
                foreach (var filter in new IBaseFilter[] { source, tee, writer, fileWriter, renderer })
                    graph.AddFilter(filter);
                graph.ConnectFilters(source, tee);
                graph.ConnectFilters(tee, writer);
                graph.ConnectFilters(writer, fileWriter);
                // The first tee connection made PinTeeOutputPin.Connect add another unconnected
                // output, which is the one left for the renderer.
                graph.ConnectFilters(tee, renderer);

                // Main waits on this after Run; if Completed is never notified, WaitOne never
                // returns.
                var completed = new ManualResetEvent(false);
                graph.EventNotified += (s, e) =>
                {
                    if (e.Notification == MediaNotification.Completed)
                        completed.Set();
                };
                graph.Run();
                completed.WaitOne();
                var time = ((IReferenceClock)renderer).GetTime();
                graph.Stop();
                // output.Length is read inside the using block, before disposal would make it
                // throw.
                Console.WriteLine("{0} bytes written to {1}; renderer clock at {2}", output.Length, args[1], time);
            }
            return 0;
        }
        catch (DirectShowException e)
        {
            Console.Error.WriteLine("{0}: {1}", e.GetType().Name, e.Message);
            return 1;
        }
    }
}
