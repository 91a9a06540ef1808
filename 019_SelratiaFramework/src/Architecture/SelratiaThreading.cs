/*
 * Holds process-wide threading state read by the collections. Until InitForWinFormApp runs, the
 * dispatcher is a SelratiaNotDispatcher and the scheduler and UI thread are null.
 * InitForWinFormApp must be called on the UI thread, since it captures that thread and its
 * synchronization context.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Framework.Architecture
{
    public static class SelratiaThreading
    {
        public static TaskScheduler MaybeAvailableTaskScheduler { get; private set; }

        public static Thread AssumedUiThread { get; private set; }

        public static IDispatcher CorrectDispatcher { get; private set; }

        static SelratiaThreading()
        {
            CorrectDispatcher = new SelratiaNotDispatcher();
        }

        public static void InitForWinFormApp(IDispatcher formDispatcher)
        {
            try
            {
                // FromCurrentSynchronizationContext throws InvalidOperationException when the
                // thread has no context. It runs first, so on failure neither the dispatcher nor
                // the UI thread changes.
                MaybeAvailableTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
                CorrectDispatcher = formDispatcher;
            }
            catch (Exception ex)
            {
                throw new Exception("Please only call this in windows form app and where there is a task scheduler from the UI thread!", ex);
            }
            AssumedUiThread = Thread.CurrentThread;
        }
    }
}
