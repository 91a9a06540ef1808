/*
 * Runs an action on a single-threaded apartment (STA) thread and returns whether it completed
 * without throwing. If the caller is already on an STA thread, the action runs inline. Otherwise a
 * fresh STA thread runs it while the caller blocks under a static lock, so off-thread runs are
 * serialized across every instance. Exceptions are logged as warnings and turn into false.
 */
using Selratia.Framework.Synchronization;
using Microsoft.Extensions.Logging;

namespace Selratia.Framework.Windows.WindowsServices;

public class StaThreadService(ILogger<StaThreadService> logger) : IStaThreadService
{
    private static readonly LockObject LockObject = new();

    public bool RunAsStaThread(Action goForIt, CancellationToken cancellationToken = default)
    {
        // Cancellation is only checked before the action starts; an action that is already running
        // is not interrupted.
        if (cancellationToken.IsCancellationRequested)
        {
            return false;
        }

        if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
        {
            try
            {
                goForIt();
            }
            catch (Exception e)
            {
                lock (LockObject)
                {
                    logger.LogWarning(e, "Error in RunAsSTAThread");
                }

                return false;
            }
        }
        else
        {
            lock (LockObject)
            {
                var autoResetEvent = new AutoResetEvent(false);
                Exception? threadException = null;

                var thread = new Thread(() =>
                {
                    try
                    {
                        goForIt();
                        autoResetEvent.Set();
                    }
                    catch (Exception e)
                    {
                        threadException = e;
                        autoResetEvent.Set();
                    }
                });

                // A cancellation that arrived while this call waited for the lock still prevents
                // the thread from starting.
                if (cancellationToken.IsCancellationRequested)
                {
                    return false;
                }

                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                // Waits up to 5 seconds in Join, then up to 30 more on the event, which the thread
                // sets on both success and failure.
                thread.Join(TimeSpan.FromSeconds(5));
                autoResetEvent.WaitOne(TimeSpan.FromSeconds(30));
                if (threadException != null)
                {
                    logger.LogWarning(threadException, "Error in RunAsSTAThread");
                    return false;
                }
            }
        }

        return true;
    }
}
