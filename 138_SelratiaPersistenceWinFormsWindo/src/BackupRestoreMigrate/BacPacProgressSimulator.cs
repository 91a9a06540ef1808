/*
 * Reports estimated, time-based progress while another task runs. UpdateProgressAsync ticks once a
 * second and turns the tick count into a percentage between fromProgress and tillProgress, using a
 * total duration estimated from an optional file size. Each report appends dots from DotProgressor
 * to the message. The loop ends when the watched task completes, faults or is cancelled, or when
 * the token is cancelled. Cancellation is swallowed, so the returned task never faults from it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Persistence.SqlServer.Migration;

namespace Selratia.Persistence.WinForms.Windows.BackupRestoreMigrate
{
    public class BacPacProgressSimulator
    {
        /// <summary>
        /// A null parentTask, or one already finished, makes the loop skip entirely, and the method
        /// returns without any report.
        /// </summary>
        public async Task UpdateProgressAsync(Task parentTask, long? fileSizeInBytes, string message, int fromProgress, int tillProgress, IProgress<ProgressInformation>? progress, CancellationToken ct = default)
        {
            try
            {
                // Pre-incremented before use, so the first report uses 2. With 600 steps and a
                // range of 6 to 97, 2/600*91 rounds to 0, which reports 6.
                int counter = 1;
                // For dot progressor
                var dotCounter = 0;

                var estimatedTotalTime = EstimatedTotalTime(fileSizeInBytes);
                var waitTime = TimeSpan.FromSeconds(1);
                // The estimated time is divided by the one-second tick. For example, 10 minutes
                // gives 600 steps.
                int estimatedTotalSteps = Convert.ToInt32(estimatedTotalTime.TotalSeconds / waitTime.TotalSeconds);

                // The task state is checked only after each one-second delay, so a report can
                // follow up to a second after the task has ended.
                while (!ct.IsCancellationRequested && parentTask != null && !parentTask.IsCompleted && !parentTask.IsFaulted && !parentTask.IsCanceled)
                {
                    // Delay throws OperationCanceledException on cancellation; the empty catch
                    // below turns that into a normal return.
                    await Task.Delay(waitTime, ct);
                    ct.ThrowIfCancellationRequested();
                    var currentProgress = GetCurrentProgress(++counter, fromProgress, tillProgress, estimatedTotalSteps);
                    var progressDots = DotProgressor.GetProgressDotStringStatic(++dotCounter);
                    var messageToDisplay = message + " " + progressDots;
                    progress?.Report(new ProgressInformation(messageToDisplay, ProgressInfoType.Ok, currentProgress));
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        private static TimeSpan EstimatedTotalTime(long? fileSizeInBytes)
        {
            if (!fileSizeInBytes.HasValue)
            {
                return TimeSpan.FromMinutes(10);
            }

            // Megabytes divided by 50, clamped to between 2 and 30 minutes. For example, 500 MB
            // gives 10 minutes, 50 MB gives 1 raised to 2, and 5120 MB gives 102.4 capped at 30.
            long cappedMinutes = Convert.ToInt32(Math.Min(Math.Max((double)fileSizeInBytes.Value / 1024 / 1024 / 50, 2), 30)); //Heuristic: MB/50, at least 2, at most 30.
            return TimeSpan.FromMinutes((double)cappedMinutes);
        }

        /// <summary>
        /// Scales counter/estimatedTotal onto the range. For example, counter 300 of 600 with range
        /// 6 to 97 gives 0.5*91 = 45.5, which Convert.ToInt32 rounds to even as 46, so the result
        /// is 52.
        /// </summary>
        private static int GetCurrentProgress(int counter, int fromProgress, int tillProgress, int estimatedTotal)
        {
            double s = Convert.ToDouble(counter) / Convert.ToDouble(estimatedTotal);
            double l = Convert.ToDouble(tillProgress) - Convert.ToDouble(fromProgress);
            // The Min keeps progress at tillProgress once the counter passes the estimate, so a
            // slow task holds at that value until it ends.
            return Math.Min(fromProgress + Convert.ToInt32(s * l), tillProgress);
        }
    }
}
