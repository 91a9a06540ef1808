/*
 * Runs the report converter synchronously from the console entry point, blocking on its
 * asynchronous start and printing any failure instead of letting it escape.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.ReportConverter.Startup
{
    static class Program
    {
        public static void Main(string[] args)
        {
            Console.WriteLine(args);
            var cts = new CancellationTokenSource();
            try
            {
                var converterMain = new ReportConverterMain();
                // Wait blocks until StartAsync finishes, so its exceptions arrive wrapped and land
                // in the catch below.
                Task.Run(() => converterMain.StartAsync(args, cts.Token), cts.Token).Wait(cts.Token);
            }
            catch (Exception e)
            {
                Console.WriteLine($"Error during run: {e}");
            }
            finally
            {
                try
                {
                    cts.Cancel();
                }
                catch (Exception e)
                {
                    Console.WriteLine($"Error during stop: {e}");
                }
            }
        }
    }
}
