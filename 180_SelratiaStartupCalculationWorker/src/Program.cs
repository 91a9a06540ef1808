/*
 * Entry point: builds the worker, runs StartAsync on a thread-pool thread, blocks until that
 * returns its tasks and then until every one of them finishes. Any exception is printed to the
 * console instead of rethrown, and the token is cancelled in the finally block, after a failure as
 * well as after a normal finish.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Startup.Common;
using Selratia.Startup.Common.Abstractions;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Startup.CalculationWorker;

static class Program
{
    public static void Main(string[] args)
    {
        var cts = new CancellationTokenSource();
        try
        {
            var worker = new CalculationWorkerMain(args ?? Array.Empty<string>());
            Task.WaitAll(Task.Run(() => worker.StartAsync(args, cts.Token), cts.Token).Result, cts.Token);
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error during run: {ex}");
        }
        finally
        {
            try
            {
                cts.Cancel();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error during stop: {ex}");
            }
        }
    }
}
