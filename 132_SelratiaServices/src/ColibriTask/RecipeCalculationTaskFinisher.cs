/*
 * Polls the task store every five seconds and moves recipe calculation tasks into a finished or
 * error state. LookForFinishedTasksAsync loops until cancellation, and each round checks Running
 * tasks first, then Starting tasks. For a Running task it compares the completion events counted
 * in the completed-events repository with the expected count on the task result: if fewer and a
 * start time exists, it stores a remaining-time estimate; if equal, it marks the task finished; if
 * more, it marks the task as an error. Starting tasks with no start time, or started more than two
 * days ago, are set to error.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColibriTasks;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Time;

namespace Selratia.Services.ColibriTask
{
    public class RecipeCalculationTaskFinisher : IRecipeCalculationTaskFinisher
    {
        private readonly IColibriLoggerSingleton log;
        /// <summary>
        /// Each round waits this long before doing anything, so the first check happens five
        /// seconds after the loop starts.
        /// </summary>
        private readonly TimeSpan dbPollInterval = TimeSpan.FromSeconds(5);
        /// <summary>
        /// A task still in Starting is failed once it is older than this, measured as
        /// DateTime.UtcNow minus TimeStarted, which therefore must hold a UTC time.
        /// </summary>
        private readonly TimeSpan timeToDeclareError = TimeSpan.FromDays(2);
        private readonly IRecipeCalcCompletedRepository recipeCalcCompletedRepository;
        private readonly IRecipeCalculationTaskLoadSaveService recipeCalculationTaskLoadSaveService;


        public RecipeCalculationTaskFinisher(IColibriLoggerSingleton log, 
            IRecipeCalculationTaskLoadSaveService recipeCalculationTaskLoadSaveService,      
            IRecipeCalcCompletedRepository recipeCalcCompletedRepository
            )
        {
            this.log = log;
            this.recipeCalcCompletedRepository = recipeCalcCompletedRepository;
            this.recipeCalculationTaskLoadSaveService = recipeCalculationTaskLoadSaveService;
        }


        /// <summary>
        /// Exits only by break when cancellation is seen after the wait or between the two checks.
        /// Exceptions from the checks are logged and the loop goes on, but the wait sits outside
        /// the try block.
        /// </summary>
        public async Task LookForFinishedTasksAsync(CancellationToken cancellationToken)
        {
            log.Debug("Start to look for finished task on the database ...");

            while (true)
            {
                // Wait some time before polling again
                await SleepService.WaitAsync(dbPollInterval, cancellationToken).ConfigureAwait(false);

                // Checking between steps means a shutdown request does not start a new database
                // load.
                if (cancellationToken.IsCancellationRequested)
                {
                    log.Info("shutting down...");
                    break;
                }

                try
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        log.Info("shutting down...");
                        break;
                    }

                    // read all running tasks
                    await CheckRunningTasksAsync(cancellationToken).ConfigureAwait(false);

                    if (cancellationToken.IsCancellationRequested)
                    {
                        log.Info("shutting down...");
                        break;
                    }

                    // and pending (starting) tasks
                    await CheckStartingTasksAsync(cancellationToken).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    // After logging, the next round still runs after the usual poll interval.
                    log.Error("Exception while reading tasks! ", e);
                }
            }
        }


        private async Task CheckRunningTasksAsync(CancellationToken cancellationToken)
        {
            // fetch running tasks
            var runningTasks = await recipeCalculationTaskLoadSaveService.LoadAsync(ColibriTaskStatus.Running, cancellationToken).ConfigureAwait(false);
            // Each task is checked on its own, so an exception on one is logged and the remaining
            // tasks are still processed.
            foreach (RecipeCalculationTask recipeCalculationTask in runningTasks)
                // read all recipe calc completed events
                try
                {
                    await CheckRunningTaskAsync(recipeCalculationTask, cancellationToken).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    log.Error("Exception while reading task! ", e);
                }
        }


        private async Task CheckStartingTasksAsync(CancellationToken cancellationToken)
        {
            // fetch starting tasks
            IList<RecipeCalculationTask> startingTasks = await recipeCalculationTaskLoadSaveService.LoadAsync(ColibriTaskStatus.Starting, cancellationToken).ConfigureAwait(false);

            foreach (RecipeCalculationTask recipeCalculationTask in startingTasks)
            {
                try
                {
                    await CheckStartingTaskAsync(recipeCalculationTask, cancellationToken).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    log.Error("Exception while reading task! ", e);
                }
            }
        }


        private async Task CheckStartingTaskAsync(RecipeCalculationTask task, CancellationToken cancellationToken)
        {
            // Skips null entries and any entry whose status is not Starting, even though the list
            // was loaded by that status.
            if (task == null || task.ColibriTaskStatus != ColibriTaskStatus.Starting)
                return;

            // Without a start time the timeout cannot be computed, so the task is failed at once.
            if (!task.TimeStarted.HasValue)
            {
                await recipeCalculationTaskLoadSaveService.SetTaskStatusErrorAsync(task.Oid, "Starting task has no starting time!", cancellationToken).ConfigureAwait(false);
                return;
            }

            var taskStarted = task.TimeStarted.Value;
            // Exactly two days still counts as within the limit; for example, a task started 47
            // hours ago is left in Starting.
            if (DateTime.UtcNow - taskStarted <= timeToDeclareError)
                return;

            // doesn't look like body came up.
            await recipeCalculationTaskLoadSaveService.SetTaskStatusErrorAsync(task.Oid, "Task ran into timeout.", cancellationToken).ConfigureAwait(false);
        }


        private async Task CheckRunningTaskAsync(RecipeCalculationTask recipeCalculationTask, CancellationToken cancellationToken)
        {
            // The value-first Equals also returns here for a null task, because its status then
            // compares as null.
            if (!ColibriTaskStatus.Running.Equals(recipeCalculationTask?.ColibriTaskStatus))
                return;

            var taskResult = recipeCalculationTask.RecipeCalculationTaskResult;
            // Without a result the expected count is unknown, so the task stays Running and is
            // looked at again next round.
            if (taskResult == null)
            {
                log.DebugFormat("Could not find a RecipeCalculationTaskResult on ColibriTask {0}", recipeCalculationTask.Oid);
                return;
            }

            var expectedNumEvents = taskResult.ExpectedNumEvents;
            var currentNumEvents = recipeCalcCompletedRepository.CountTotalEvents(recipeCalculationTask.Oid, cancellationToken);

            // Still working on it.
            // Calculate estimated time to finish
            if (recipeCalculationTask.TimeStarted.HasValue && expectedNumEvents > currentNumEvents)
            {
                var runningTime = DateTime.UtcNow - recipeCalculationTask.TimeStarted.Value;
                var runningTimeInSeconds = TimeSpan.FromSeconds(CalculateEstimate(taskResult, currentNumEvents, runningTime));
                await recipeCalculationTaskLoadSaveService.SetTaskEstimateAsync(recipeCalculationTask.Oid, cancellationToken, runningTimeInSeconds).ConfigureAwait(false);
                return;
            }

            // This holds whether or not TimeStarted is set, so 0 expected and 0 counted also
            // finishes the task.
            if (expectedNumEvents == currentNumEvents)
            {
                await recipeCalculationTaskLoadSaveService.SetTaskStatusFinishedAsync(recipeCalculationTask.Oid, cancellationToken).ConfigureAwait(false);
                return;
            }

            if (expectedNumEvents < currentNumEvents)
            {
                await recipeCalculationTaskLoadSaveService.SetTaskStatusErrorAsync(recipeCalculationTask.Oid, "More events than expected!", cancellationToken).ConfigureAwait(false);
                return;
            }

            // Reached only when fewer events than expected are counted and there is no start time,
            // so no estimate can be made.
            if (!recipeCalculationTask.TimeStarted.HasValue)
            {
                await recipeCalculationTaskLoadSaveService.SetTaskStatusErrorAsync(recipeCalculationTask.Oid, "TimeStarted was null on this running task!", cancellationToken).ConfigureAwait(false);
            }
        }


        /// <summary>
        /// Extrapolates seconds per completed event times the remaining events. Three or fewer
        /// events give 0, which also avoids dividing by zero.
        /// </summary>
        private static long CalculateEstimate(RecipeCalculationTaskResult taskResult, int currentNumEvents, TimeSpan runningSeconds)
        {
            if (currentNumEvents <= 3)
                return 0;

            // TotalSeconds is cut to whole seconds first, and the arithmetic is integer: 200.7
            // seconds becomes 200 * 60 / 40 = 300.
            long est = (long)runningSeconds.TotalSeconds * (taskResult.ExpectedNumEvents - currentNumEvents) / currentNumEvents;
            // A negative running time, for example a start time later than UtcNow, would give a
            // negative estimate, so it is clamped to zero.
            if (est < 0)
                est = 0;
            return est;
        }
    }
}
