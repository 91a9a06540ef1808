using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using static Selratia.Framework.Architecture.SelratiaThreading;
using Selratia.Framework.Interfaces;

namespace Selratia.Persistence.SqlServer.Legacy
{
    public static class BackgroundWorkerExtensions
    {
        public static IProgress<ProgressInformation>? TryGetProgress(this BackgroundWorker? backgroundWorker, IColibriLogger? log)
        {
            if (backgroundWorker is null)
            {
                return null;
            }

            bool workerIsNoLongerReportingProgress = false;

            string lastMessage = "";
            int lastProgress = 0;
            
            // The handler keeps the last message and percent, so a report that sets only one of
            // them still sends the other's last value.
            return new Progress<ProgressInformation>(progressInformation =>
            {
                // BackgroundWorker.ReportProgress is called through the dispatcher for every
                // update.
                CorrectDispatcher.Invoke(() =>
                {
                    try
                    {
                        if (progressInformation.HasProgressDefined())
                        {
                            lastProgress = progressInformation.CurrentProgress;
                        }

                        if (progressInformation.HasMessageDefined())
                        {
                            lastMessage = progressInformation.LogEntry;
                        } 

                        if (backgroundWorker.CancellationPending)
                        {
                            // Do not send something if we are supposed to be cancelled...
                            return;
                        }

                        // Once a report failed because the worker finished, later reports are
                        // dropped instead of failing again.
                        if (workerIsNoLongerReportingProgress)
                        {
                            // We should no longer progress
                            return;
                        }
                    
                        try
                        {
                            // The wrong location in code might lead to a background worker with SettingsReportsProgress false so
                            // no values could be transferred by background worker...
                            backgroundWorker.ReportProgress(lastProgress, lastMessage);
                        }
                        catch (InvalidOperationException invalidOperationException)
                        {
                            // It might happen sometimes that the background worker is already finished while we are trying to report some progress...
                            log?.Debug("Report progress failed.", invalidOperationException);
                            workerIsNoLongerReportingProgress = true;
                        }
                        catch (Exception exception)
                        {
                            // Other failures are only logged and do not stop later reports.
                            log?.Info("Report progress failed.", exception);
                        }
                    }
                    catch (Exception e)
                    {
                        log?.Error(e);
                        
                    }
                });
            });
        }

        /// <summary>
        /// To use CancellationTokenSource with BackgroundWorkers, use this method.
        /// Register the token in your methods and do your typical polling to check, if the task is supposed to stop
        /// Please note, that once the cancellation token source was created, it should not be passed to the code outside of the worker instance
        /// because when the cancellation token source is canceled, it will also cancel the BackgroundWorker
        /// </summary>
        public static CancellationTokenSource GetCancellationTokenSource(this BackgroundWorker? backgroundWorker)
        {
            if (backgroundWorker is null)
            {
                // Create a CancellationTokenSource that is just never cancelled
                return new CancellationTokenSource();
            }
            
            // Passing None keeps the polling loop itself from being cancelled; it ends when
            // the worker reports cancellation or completes, or the returned source is cancelled.
            CancellationToken ctNone = CancellationToken.None;
            CancellationTokenSource cts = new CancellationTokenSource();
            bool workerCompleted = false;
            RunWorkerCompletedEventHandler onCompleted = null!;
            onCompleted = (_, _) =>
            {
                workerCompleted = true;
                backgroundWorker.RunWorkerCompleted -= onCompleted;
            };
            backgroundWorker.RunWorkerCompleted += onCompleted;
            // The poll runs every two seconds, so the token is cancelled up to two seconds after
            // the worker is. If the worker completes without cancellation, the loop ends then.
            _ = Task.Run(async () =>
                {
                    while (!backgroundWorker.CancellationPending && !workerCompleted && !cts.IsCancellationRequested)
                    {
                        // Delay this task: Check for cancellation once in a while, but not too often
                        await Task.Delay(TimeSpan.FromSeconds(2), ctNone);
                    }

                    if (!backgroundWorker.CancellationPending)
                    {
                        return;
                    }

                    // In this case, the BackgroundWorker has been cancelled -> Cancel the CancellationTokenSource as well
                    await cts.CancelAsync();
                    backgroundWorker.CancelAsync(); // Just to make sure?
                }, ctNone);
            return cts;
        }
    }
}
