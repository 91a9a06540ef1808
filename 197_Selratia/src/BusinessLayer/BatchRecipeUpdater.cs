/*
 * Recomputes stored colour recipe results in bulk and saves each outcome either back into the
 * existing result or as a new result in a folder tree copied under one of three configured root
 * folders, picked by whether the recipe came out unchanged, updated or obsolete.
 * SynchronCalculation drives a run: it resets per-run state, resolves the root folders, loads the
 * selected result rows, starts one BackgroundUpdater and feeds rows to it through a locked,
 * throttled queue until all are handed out. The worker calls UpdateOneRecipe for each row, which
 * recalculates the recipe and raises RecipeUpdated. A failed row is requeued, and a crashed worker
 * is replaced up to a cap. AsynchronCalculation runs the same loop on a BackgroundWorker so it can
 * be cancelled, and SuspendMutex lets a caller pause both the producer and the worker between
 * rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Transactions;
using Selratia.Biz.Datasets;
using Selratia.Biz.Recipe;
using Selratia.Biz.Temporary;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.BusinessObject;
using Selratia.Colorimetry;
using Selratia.Data.ColorantSet;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Permissions;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Spectrometer;
using Selratia.Spectrometer.Abstractions;
using log4net;
using Array = System.Array;
using String = System.String;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.BusinessLayer
{
    public class BatchRecipeUpdater
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(BatchRecipeCalculator));
        /// <summary>
        /// Created once for the type and shared by every instance and every worker thread, unlike
        /// IColormatch, which each BackgroundUpdater creates for itself.
        /// </summary>
        private static readonly ColorimetricCalculator colorimetricCalculator =  ServiceLocator.ObjectFactory.Create<ColorimetricCalculator>();
        /// <summary>
        /// Outcome of one recipe, which chooses its destination root in UpdateOneRecipe. UNCHANGED
        /// is kept when nothing forced a recalculation, when no correction was found or when the
        /// result has no physical sample. UPDATED and OBSOLETE are decided by comparing colour
        /// differences after a correction.
        /// </summary>
        public enum UPDATE_TYPE { UNCHANGED, UPDATED, OBSOLETE };

        /// <summary>
        /// Root for updated recipes; BuildFolderTrees turns it into updatedRootFolder. A null id
        /// leaves that folder null, so recipes of that type are not written in copy mode.
        /// </summary>
        private Guid? updatedRecipesRootId = null;
        private Selratia.Data.DataBrowser.Folder updatedRootFolder = null;
        /// <summary>
        /// Filled with all result-type folders by BuildFolderTrees. It resolves the roots and also
        /// gives each result's folder path, which is rebuilt under the destination root.
        /// </summary>
        private readonly FolderBO allFoldersBo = new FolderBO();
        private Guid? obsoleteRecipesRootId = null;
        private Selratia.Data.DataBrowser.Folder obsoleteRootFolder = null;
        private Guid? unchangedRecipesRootId = null;
        private Selratia.Data.DataBrowser.Folder unchangedRootFolder = null;
        /// <summary>
        /// True rewrites each result in place by pointing its row at the new predicted sample.
        /// False writes a new result row with a higher sequence under the destination root. It also
        /// decides whether a replaced ingredient stays in the calculation.
        /// </summary>
        private bool updateExistingRecipes = false;
        /// <summary>
        /// When true, SolveColorantSetConflicts adjusts the recipe's ingredients to the current
        /// colorant set, and any reported change forces a recalculation.
        /// </summary>
        private bool applyColorantsetChanges = false;
        /// <summary>
        /// Ingredient to take out of each recipe. It only takes effect where that ingredient is
        /// present and in the calculation.
        /// </summary>
        private Guid? replacedIngredientOid = null;
        /// <summary>
        /// Ingredient to put into each recipe, taken from the colorant set when the recipe's
        /// combinatorics parameters lack it.
        /// </summary>
        private Guid? replacementIngredientOid = null;
        /// <summary>
        /// Selection for a run: a row with Type equal to the result folder type means that folder
        /// with its subfolders, and a row with the negated type means a single result.
        /// </summary>
        private TemplateListDS templateListDs = new TemplateListDS();
        /// <summary>
        /// When true, a recalculation keeps the total pigment concentration of the result's first
        /// predicted recipe, either as a binder/colorant sum limit or as a fixed concentration on a
        /// single replacement pigment.
        /// </summary>
        private bool keepPigmentLoadFromInitialRecipeFixed = false;

        private IList<Guid> resultOidList = null;
        /// <summary>
        /// Per-run cache keyed by colorant-set OID. It is cleared at the start of
        /// SynchronCalculation and filled lazily by GetColorantSet, and every row sharing a
        /// colorant set reuses the loaded entry.
        /// </summary>
        private readonly IDictionary<Guid, ColorantSet> colorantSetCache;
        /// <summary>
        /// Rows processed so far in this run. It counts every row, including those left unchanged
        /// or not written, and is incremented with Interlocked.
        /// </summary>
        private int updatedCount = 0;
        /// <summary>
        /// Shared producer/consumer queue between EnqueueOneCalculation and the workers. Enqueue,
        /// dequeue and clear all happen under a lock on the queue itself, and failed rows are put
        /// back on it by the worker.
        /// </summary>
        private Queue<ResultDS.ResultRow> workResultQueue = null;
        /// <summary>
        /// Live workers. Setting it to null, which DestroyBackgroundCalculators does, also ends
        /// each worker loop, because the loop checks it on every pass.
        /// </summary>
        private IList<BackgroundUpdater> backgroundUpdaters = null;
        /// <summary>
        /// Counts every worker started in the run, restarts included. It becomes the next worker's
        /// thread number and is compared against the restart cap in
        /// BackgroundUpdater_RunWorkerCompleted.
        /// </summary>
        private int numberOfStartedCalculators = 0;
        /// <summary>
        /// Number of workers started at the beginning of a run; CreateBackgroundCalculators sets it
        /// to 1, which also sizes the queue throttle and the restart cap.
        /// </summary>
        private int numberOfBackgroundCalculators = 0;
        /// <summary>
        /// Non-null only while an AsynchronCalculation run is active; CalculationCancelled polls
        /// its CancellationPending flag.
        /// </summary>
        private BackgroundWorker asynchBackgroundWorker = null;
        /// <summary>
        /// Gate that the producer and each worker acquire and release at once before every row, so
        /// a thread holding it through SuspendMutex pauses the run at the next row boundary.
        /// </summary>
        private Mutex suspendMutex = null;
        /// <summary>
        /// Rows loaded by LoadResults for the current run; TotalRecipeCount reports its size.
        /// </summary>
        private ResultDS allResults;

        /// <summary>
        /// Cache entry for one loaded colorant set. Each GetCopyOfColorantSetBO call constructs a
        /// new ColorantSetBO from the stored one with the same industry and sub-industry, so each
        /// recipe calculation gets its own instance.
        /// </summary>
        public class ColorantSet
        {
            private readonly ColorantSetBO colorantSetBo;

            public ColorantSet(ColorantSetBO colorantSetBo)
            {
                this.colorantSetBo = colorantSetBo;
            }

            public ColorantSetBO GetCopyOfColorantSetBO()
            {
                return new ColorantSetBO(colorantSetBo, colorantSetBo.Industry_OID, colorantSetBo.SubIndustry_OID);
            }
        }

        public delegate void RecipeUpdatedEventHandler(object sender, RecipeUpdatedEventArgs recipeUpdatedEventArgs);

        /// <summary>
        /// Carries one UpdateResult to RecipeUpdated handlers.
        /// </summary>
        public class RecipeUpdatedEventArgs : EventArgs
        {
            private readonly UpdateResult updateResult;

            public RecipeUpdatedEventArgs(UpdateResult updateResult)
            {
                this.updateResult = updateResult;
            }

            public UpdateResult UpdateResult => updateResult;
        }

        /// <summary>
        /// Raised once per processed row, after any saving, on the worker thread that processed it,
        /// so handlers run on that background thread.
        /// </summary>
        public event RecipeUpdatedEventHandler RecipeUpdated;
        /// <summary>
        /// Raised from the finally block of SynchronCalculation, so it also fires after an
        /// exception or a cancellation.
        /// </summary>
        public event EventHandler RecipeUpdateFinished;

        /// <summary>
        /// Guards numberOfRetriesPerResultRow and the read-then-write of ErrorReport in the worker
        /// failure handler.
        /// </summary>
        public object ErrorReportLock = new object();
        /// <summary>
        /// Raised by the ErrorReport setter on each assignment.
        /// </summary>
        public event EventHandler OnErrorReportChanged;
        /// <summary>
        /// Names of rows that went on failing after their retries, newest first, each followed by a
        /// line break.
        /// </summary>
        private volatile string errorReportRecipes = String.Empty;
        /// <summary>
        /// Failure count per Result_OID, shared with the workers and read and written only under
        /// ErrorReportLock.
        /// </summary>
        private readonly Dictionary<Guid, int> numberOfRetriesPerResultRow = new Dictionary<Guid, int>();

        /// <summary>
        /// Per-recipe outcome handed to RecipeUpdated. UpdateOneRecipe passes its batchDeltaE,
        /// which is the physical sample against the target, as deltaEBefore, and initialDeltaE,
        /// which is the new recipe against the target, as deltaE. Either stays -1 when it was not
        /// computed.
        /// </summary>
        public class UpdateResult
        {
            private KeyValuePairs seWarnings = null;
            private SampleBO newRecipe = null;
            private SampleBO oldRecipe = null;
            private SampleBO target = null;
            private RecipeSummaryDS recipeSummary = null;
            private double deltaE = 0, deltaEBefore = 0;
            /// <summary>
            /// UpdateOneRecipe sets it to the result name only, or to an empty string when the name
            /// is null.
            /// </summary>
            private string recipePathAndName = null;
            private UPDATE_TYPE updateType = UPDATE_TYPE.UNCHANGED;

            public UpdateResult()
            {
            }

            public UpdateResult(SampleBO target, SampleBO oldRecipe, SampleBO newRecipe, double deltaEBefore, double deltaE, UPDATE_TYPE updateType)
            {
                this.target = target;
                this.oldRecipe = oldRecipe;
                this.newRecipe = newRecipe;
                this.deltaEBefore = deltaEBefore;
                this.deltaE = deltaE;
                this.updateType = updateType;
            }

            public KeyValuePairs SeWarnings { get => seWarnings; set => seWarnings = value; }

            public SampleBO NewRecipe { get => newRecipe; set => newRecipe = value; }

            public SampleBO OldRecipe { get => oldRecipe; set => oldRecipe = value; }

            public RecipeSummaryDS RecipeSummary { get => recipeSummary; set => recipeSummary = value; }

            public double DeltaE { get => deltaE; set => deltaE = value; }

            public string RecipePathAndName { get => recipePathAndName; set => recipePathAndName = value; }

            public SampleBO Target { get => target; set => target = value; }

            public double DeltaEBefore { get => deltaEBefore; set => deltaEBefore = value; }

            public UPDATE_TYPE UpdateType { get => updateType; set => updateType = value; }
        }

        /// <summary>
        /// Worker that keeps taking rows from the shared queue and passing them to UpdateOneRecipe.
        /// It starts itself in its constructor and holds its own IColormatch, so correction
        /// calculations on different workers do not share that object.
        /// </summary>
        private class BackgroundUpdater : BackgroundWorker
        {
            private readonly BatchRecipeUpdater batchRecipeUpdater;
            /// <summary>
            /// The owner's dictionary, not a copy; shared with every worker and used only under the
            /// owner's ErrorReportLock.
            /// </summary>
            private readonly Dictionary<Guid, int> numberOfRetriesPerResultRow;
            private readonly Queue<ResultDS.ResultRow> inputQueue;
            /// <summary>
            /// Used only in the thread name.
            /// </summary>
            private readonly int threadNumber;
            /// <summary>
            /// Captured inside DoWork so DestroyBackgroundCalculators can interrupt the thread;
            /// null until DoWork has begun.
            /// </summary>
            private Thread workerThread;
            private readonly IColormatch colormatch;

            public BackgroundUpdater(BatchRecipeUpdater batchRecipeUpdater, Queue<ResultDS.ResultRow> inputQueue, Dictionary<Guid, int> numberOfRetriesPerResultRow, int threadNumber)
            {
                this.batchRecipeUpdater = batchRecipeUpdater;
                this.inputQueue = inputQueue;
                this.numberOfRetriesPerResultRow = numberOfRetriesPerResultRow;
                this.threadNumber = threadNumber;
                // Needed before CancelAsync is called in DestroyBackgroundCalculators, since
                // BackgroundWorker throws InvalidOperationException from CancelAsync when
                // cancellation is not supported.
                WorkerSupportsCancellation = true;
                colormatch =  ServiceLocator.ObjectFactory.Create<IColormatch>();
                DoWork += BackgroundUpdater_DoWork;
                // Work begins here, before AddBackgroundCalculator attaches the completion handler
                // and adds this worker to the list.
                RunWorkerAsync();
            }

            /// <summary>
            /// Loops until cancellation is requested or the owner's worker list becomes null. Each
            /// pass goes through the suspend gate, takes at most one row from the queue and either
            /// processes it or sleeps 200 ms. A failure in UpdateOneRecipe is recorded for retry
            /// and then rethrown, which ends this worker with the exception as its Result so the
            /// owner can start a replacement. A normal exit marks the work cancelled, so no
            /// replacement is started.
            /// </summary>
            private void BackgroundUpdater_DoWork(object sender,
                DoWorkEventArgs evtArgs)
            {
                try
                {
                    workerThread = Thread.CurrentThread;
                    workerThread.Priority = ThreadPriority.BelowNormal;
                    // A pool thread can be reused, so the name, built from the thread number and
                    // start time, is only set when the thread has none.
                    if (workerThread.Name == null) workerThread.Name = "Background Recipe Updater #" + threadNumber + "-" + DateTime.Now;

                    Thread.Sleep(1);
                    while (!CancellationPending && batchRecipeUpdater.backgroundUpdaters != null)
                    {
                        // Acquire-then-release blocks only while another thread holds
                        // SuspendMutex; it adds no mutual exclusion between workers.
                        batchRecipeUpdater.SuspendMutex.WaitOne();
                        batchRecipeUpdater.SuspendMutex.ReleaseMutex();

                        ResultDS.ResultRow resultRow = null;

                        // Dequeue under the same lock the producer uses; resultRow stays null when
                        // the queue is empty.
                        lock (inputQueue)
                        {
                            if (inputQueue.Count > 0)
                                resultRow = inputQueue.Dequeue();
                        }

                        // Checked again after dequeuing: if shutdown nulled the list in the
                        // meantime, the dequeued row is not processed.
                        if (batchRecipeUpdater.backgroundUpdaters != null)
                        {
                            if (resultRow != null)
                            {
                                // DateTime ticks are 100 ns, so dividing the difference by 10000
                                // gives milliseconds for the debug log.
                                var calcStart = DateTime.Now.Ticks;
                                try
                                {
                                    batchRecipeUpdater.UpdateOneRecipe(resultRow, this);
                                }
                                catch
                                {
                                    // Retry bookkeeping for the failed row. The first failure
                                    // records a count of 1 and requeues it. Failures at counts 1,
                                    // 2 and 3 requeue it and raise the count to 2, 3 and 4. A
                                    // failure at count 4 is the fifth attempt; it adds the row
                                    // name to ErrorReport and does not requeue.
                                    lock (batchRecipeUpdater.ErrorReportLock)
                                    {
                                        if (numberOfRetriesPerResultRow.ContainsKey(resultRow.Result_OID))
                                        {
                                            var no = numberOfRetriesPerResultRow[resultRow.Result_OID];
                                            if (no > 3)
                                                batchRecipeUpdater.ErrorReport = resultRow.Name + Environment.NewLine + batchRecipeUpdater.ErrorReport;
                                            else
                                            {
                                                lock (inputQueue)
                                                    inputQueue.Enqueue(resultRow);
                                                numberOfRetriesPerResultRow[resultRow.Result_OID] = ++no;
                                            }
                                        }
                                        else
                                        {
                                            numberOfRetriesPerResultRow.Add(resultRow.Result_OID, 1);
                                            lock (inputQueue)
                                                inputQueue.Enqueue(resultRow);
                                        }
                                    }

                                    // Rethrowing ends the worker loop. The outer catch stores the
                                    // exception as Result, which
                                    // BackgroundUpdater_RunWorkerCompleted reads as a crash.
                                    throw;
                                }
                                var calcStop = DateTime.Now.Ticks;
                                Log.Debug("Time to update this recipe: " + ((calcStop - calcStart) / 10000) + "ms");
                            }
                            else
                            {
                                Log.Debug("I'm out of work: " + workerThread.Name);
                                Thread.Sleep(200);
                            }
                        }
                    }
                    // Setting Cancel makes RunWorkerCompletedEventArgs.Cancelled true, which is
                    // how the completion handler tells a normal stop from a crash.
                    evtArgs.Cancel = true;
                    evtArgs.Result = null;
                }
                catch (Exception e)
                {
                    Log.Error(e.Message);
                    Log.Error(e.StackTrace);
                    // The exception is stored rather than rethrown, so Error stays null and the
                    // owner reads the failure from Result.
                    evtArgs.Result = e;
                }
            }

            /// <summary>
            /// Read by DestroyBackgroundCalculators to interrupt a worker blocked in a sleep or
            /// wait.
            /// </summary>
            public Thread WorkerThread => workerThread;
            /// <summary>
            /// The worker's own engine, used by UpdateOneRecipe for the correction calculation.
            /// </summary>
            public IColormatch Colormatch => colormatch;
        }

        /// <summary>
        /// Only the colorant-set cache is created here; the queue, mutex and worker list are
        /// created per run by SynchronCalculation and AsynchronCalculation.
        /// </summary>
        public BatchRecipeUpdater()
        {
            resultOidList = null;
            updatedCount = 0;
            workResultQueue = null;
            asynchBackgroundWorker = null;
            colorantSetCache = new Dictionary<Guid, ColorantSet>();
        }

        /// <summary>
        /// Returns true only when an AsynchronCalculation run has a pending cancellation, so direct
        /// synchronous runs always get false. On cancellation it also clears the queue, so workers
        /// find no more rows and WaitUntilQueueIsEmpty returns soon.
        /// </summary>
        protected bool CalculationCancelled()
        {
            var cancelled = false;

            if (asynchBackgroundWorker != null)
            {
                if (asynchBackgroundWorker.CancellationPending)
                {
                    lock (workResultQueue)
                    {
                        workResultQueue.Clear();
                    }
                    cancelled = true;
                }
            }
            return cancelled;
        }

        /// <summary>
        /// Runs a complete batch on the calling thread and blocks until it ends. The queue and
        /// mutex must exist before the worker starts, because the worker uses them at once. The
        /// folder trees must be resolved before rows are processed, because UpdateOneRecipe reads
        /// the root folders and allFoldersBo. After the last row is queued it waits for the queue
        /// to drain and then for the worker to finish, and its finally block stops any workers
        /// still listed if an exception cut the run short.
        /// </summary>
        public void SynchronCalculation()
        {
            try
            {
                resultOidList = new List<Guid>();
                updatedCount = 0;
                workResultQueue = new Queue<ResultDS.ResultRow>();
                // Reuses the mutex AsynchronCalculation created, so SuspendMutex stays valid for
                // the whole asynchronous run.
                if (suspendMutex == null)
                    suspendMutex = new Mutex();
                colorantSetCache.Clear();
                BuildFolderTrees();

                allResults = LoadResults();

                CreateBackgroundCalculators();
                if (CalculationCancelled() == false)
                {
                    foreach (ResultDS.ResultRow resultRow in allResults.Result)
                    {
                        EnqueueOneCalculation(resultRow);

                        if (CalculationCancelled())
                            break;
                    }
                }

                // An empty queue does not mean the last row has finished;
                // DestroyBackgroundCalculators(true) waits for that by polling IsBusy.
                WaitUntilQueueIsEmpty();
                DestroyBackgroundCalculators(true);
            }
            finally
            {
                // Only non-null here when an exception skipped the normal shutdown, so the
                // remaining workers are cancelled without waiting.
                if (backgroundUpdaters != null)
                    DestroyBackgroundCalculators(false);
                if (RecipeUpdateFinished != null)
                {
                    RecipeUpdateFinished(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Builds the run's row set from TemplateListDS. Folder entries add whatever rows
        /// GetResultsByFoldersAndSubfolders puts into allResults. Single-result entries import only
        /// the row with the highest sequence. Rows of any other type are ignored. UpdateOneRecipe
        /// reloads each result by its OID, so only Result_OID and ColorantSet data from these rows
        /// feed the calculation.
        /// </summary>
        private ResultDS LoadResults()
        {
            var allResults = new ResultDS();
            //fyll allResults
            foreach (TemplateListDS.StandardRow standardRow in templateListDs.Standard)
            {
                if (standardRow.Type == (int) FolderType.Result)                
                   Results.GetResultsByFoldersAndSubfolders(standardRow.OID, allResults);
                else if(standardRow.Type == -(int)FolderType.Result)
                {
                    var resultBo = new ResultBO(Results.GetResult(standardRow.OID));
                    var ix = resultBo.GetIndexOfHighestSequence();
                    allResults.Result.ImportRow(resultBo.Result[ix]);
                }
            }
            return allResults;
        }

        /// <summary>
        /// Starts numberOfBackgroundCalculators workers, which is one, and resets the start counter
        /// that the restart cap counts from.
        /// </summary>
        private void CreateBackgroundCalculators()
        {
            numberOfBackgroundCalculators = 1;
            backgroundUpdaters = new List<BackgroundUpdater>();
            numberOfStartedCalculators = 0;
            for (var i = 0; i < numberOfBackgroundCalculators; ++i)
            {
                AddBackgroundCalculator();
            }
        }

        /// <summary>
        /// The current start count becomes the thread number, so the first worker is #0 and the
        /// first replacement #1. The worker is already running when the null check is made. If the
        /// list is null, the worker is not tracked, and its loop ends on its first check because it
        /// tests the same null list.
        /// </summary>
        private void AddBackgroundCalculator()
        {
            var background = new BackgroundUpdater(this, workResultQueue, numberOfRetriesPerResultRow, numberOfStartedCalculators);
            background.RunWorkerCompleted += BackgroundUpdater_RunWorkerCompleted;
            if (backgroundUpdaters == null)
            {
                Log.Error("backgroundUpdaters  are null, this can happen if there are errors during the calculation.");
                return;
            }

            backgroundUpdaters.Add(background);
            numberOfStartedCalculators++;
        }

        /// <summary>
        /// Restart policy for crashed workers. Cancelled is tested first because reading Result on
        /// a cancelled RunWorkerCompletedEventArgs throws. With one worker the cap is (1 + 1) * 3 =
        /// 6: crashes while the start count is 1 to 6 each start a replacement and bring the count
        /// to 7. A crash at count 7 stops restarting, clears the queue and cancels an asynchronous
        /// run. A worker ends on every failed row, so with one worker the seventh failed attempt in
        /// a run triggers this.
        /// </summary>
        protected void BackgroundUpdater_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs evtArgs)
        {
            if (!evtArgs.Cancelled && evtArgs.Result != null)
            {
                if (numberOfStartedCalculators > (numberOfBackgroundCalculators + 1) * 3)
                {
                    lock (workResultQueue)
                    {
                        workResultQueue.Clear();
                    }
                if (asynchBackgroundWorker != null)
                    {
                        if (!asynchBackgroundWorker.CancellationPending)
                        {
                            asynchBackgroundWorker.CancelAsync();
                        }
                    }
                }
                else
                {
                    Log.Warn("*** Restarting BackgroundUpdater after crash! ***");
                    if (backgroundUpdaters != null)
                        backgroundUpdaters.Remove((BackgroundUpdater)sender);

                    AddBackgroundCalculator();
                }
            }
        }

        /// <summary>
        /// Stops all listed workers: it requests cancellation from each and interrupts those
        /// blocked in a sleep, wait or join. An interrupted thread gets ThreadInterruptedException
        /// at that point instead of finishing its wait. The loops iterate a snapshot list because
        /// the completion handler may remove entries meanwhile. The finally block always nulls the
        /// list, which also ends any worker loop that did not see the cancellation.
        /// </summary>
        private void DestroyBackgroundCalculators(bool waitForCompletion)
        {
            try
            {
                foreach (var background in new List<BackgroundUpdater>(backgroundUpdaters))
                {
                    background.CancelAsync();
                    if(background.WorkerThread != null)
                        if(background.WorkerThread.ThreadState == System.Threading.ThreadState.WaitSleepJoin)
                            background.WorkerThread.Interrupt();

                    Thread.Sleep(0);
                }

                if (waitForCompletion)
                {
                    foreach (var background in new List<BackgroundUpdater>(backgroundUpdaters))
                    {
                        // Polls every 200 ms until the worker, including a row in progress, has
                        // left DoWork.
                        while (background.IsBusy)
                            Thread.Sleep(200);
                    }
                }
            }
            finally
            {
                backgroundUpdaters = null;
            }
        }

        /// <summary>
        /// Producer step for one row: pass the suspend gate, then wait until there is room and
        /// enqueue. With one worker the producer sleeps while more than 2 * 1 + 1 = 3 rows are
        /// queued, so at most four rows wait at a time and a cancelled run has little left to
        /// clear.
        /// </summary>
        private void EnqueueOneCalculation(ResultDS.ResultRow resultRow)
        {
            // suspendMutex is created by AsynchronCalculation, or by SynchronCalculation when it
            // is called directly.
            suspendMutex.WaitOne();
            suspendMutex.ReleaseMutex();

            while (workResultQueue.Count > (backgroundUpdaters.Count * 2) + 1)
            {
                Thread.Sleep(100);
            }

            lock (workResultQueue)
            {
                workResultQueue.Enqueue(resultRow);
            }
        }

        /// <summary>
        /// Polls every 200 ms. CalculationCancelled and the restart cap clear the queue, which
        /// makes this return early.
        /// </summary>
        private void WaitUntilQueueIsEmpty()
        {
            while (workResultQueue.Count > 0)
            {
                Thread.Sleep(200);
            }
        }

        /// <summary>
        /// Returns the cached colorant set for the row, loading it on first use with the current
        /// user's folder-access default group and ingredient-visibility group. The check is
        /// repeated inside the lock so two workers needing the same set load it once. The lock is
        /// taken on the runtime Type object, which serializes loads across all instances of this
        /// class.
        /// </summary>
        private ColorantSet GetColorantSet(ResultDS.ResultRow resultRow)
        {
            if (!colorantSetCache.ContainsKey(resultRow.ColorantSet))
            {
                lock (GetType())
                {
                    if (!colorantSetCache.ContainsKey(resultRow.ColorantSet))
                    {
                        var factory = ServiceLocator.ObjectFactory;
                        var userState = factory.Create<IUserState>();
                        var folderAccessDefaultGroupOid = userState.GetFolderAccessDefaultGroupOid(factory.Create<IColibriLogger>());
                        var ingredientVisibilityGroupOid = userState.GetIngredientVisibilityGroupOid(CancellationToken.None);
                        var colorantSet = new ColorantSet(ColorantSets.GetColorantSetBo(resultRow.ColorantSet, resultRow.Industry_OID, resultRow.SubIndustry_OID, Guid.Empty, folderAccessDefaultGroupOid, ingredientVisibilityGroupOid));
                        colorantSetCache.Add(resultRow.ColorantSet, colorantSet);
                    }
                }
            }
            return colorantSetCache[resultRow.ColorantSet];
        }
       

        /// <summary>
        /// Recalculates one result on a worker thread. When the result has a physical sample, its
        /// colour difference to the target is measured and any colorant-set changes or ingredient
        /// substitution are applied. If anything changed, a correction recipe is calculated,
        /// measured and classified. A result with only a predicted sample keeps that sample as its
        /// new recipe. The outcome is then saved in place or as a new result, the event is raised
        /// and the count is increased. Exceptions propagate to the worker's retry handling.
        /// </summary>
        private void UpdateOneRecipe(ResultDS.ResultRow resultRow, BackgroundUpdater bgUpdater)
        {
            // This instance is the one SolveColorantSetConflicts, AddIngredient, the cost
            // calculations and the correction all receive.
            var colorantSet = GetColorantSet(resultRow).GetCopyOfColorantSetBO();

            // The queued row is replaced by the highest-sequence row of a fresh load, and every
            // later read and write, including the in-place save through resultBo, uses that row.
            var resultBo = new ResultBO(Results.GetResult(resultRow.Result_OID));
            var updateType = UPDATE_TYPE.UNCHANGED;
            var idx = resultBo.GetIndexOfHighestSequence();
            resultRow = resultBo.Result[idx];
            var target = new SampleBO();
            SampleBO oldRecipe = null;
            SampleBO newRecipe = null;
            var standardSample = new SampleBO();
            var blobbber = InplaceBlobber.Instance;
            // Each LoadBlob fills a row column before the BO that reads that column is
            // constructed. TemplateData is loaded so the new result row can carry it over.
            blobbber.PreloadAllBlobs(resultRow);
            blobbber.LoadBlob(resultRow, BlobType.ResultCombinatoricsParameters);
            var combinatoricsParametersBo = new CombinatoricsParametersBO(resultRow.CombinatoricsParameters);
            blobbber.LoadBlob(resultRow, BlobType.ResultCalculationParameters);
            var calculationParameters = new CalculationParametersBO(resultRow.CalculationParameters);
            blobbber.LoadBlob(resultRow, BlobType.ResultExpertSystemParameters);
            var expertSystemParameters = new ExpertSystemParametersBO(resultRow.ExpertSystemParameters);
            blobbber.LoadBlob(resultRow, BlobType.ResultFormulationParameters);
            var formulationParameters = new FormulationParametersBO(resultRow.FormulationParameters);
            blobbber.LoadBlob(resultRow, BlobType.ResultTemplateData);


            using (var sampleDO = new SampleDO())
            {
                sampleDO.GetSample(target, resultRow.Target_Sample_OID);
                sampleDO.GetSample(standardSample, resultRow.Standard_Sample_OID);
            }

            // trSample is built from target and receives the render correction for colour
            // comparison, while target itself is what gets saved to a new result.
            var trSample = new SampleBO(target);
            var angleSpectIdx = SampleBO.GetDefaultAngleSpectrumSequence(trSample.Sample[0]);
            trSample.SetRenderCorrection(calculationParameters.CalculationParameters[0].DefaultInstrumentCorrection, calculationParameters.CalculationParameters[0].DefaultInstrumentOffset);
            var renderCorrectionType = calculationParameters.GetRenderCorrectionType();
            // Only these two modes copy the target's own corrected data; the physical sample below
            // is corrected for every mode except LOADED_INSTRUMENT.
            if (renderCorrectionType == RENDER_CORRECTION_TYPE.LOAD_INSTRUMENT_FROM_SAMPLE_COMPRESSED_SVAL_1_1 || 
                renderCorrectionType == RENDER_CORRECTION_TYPE.LOAD_INSTRUMENT_FROM_SAMPLE_SVAL_2_1)
            {
                trSample.CopySampleToCorrected(trSample, renderCorrectionType);
            }

            // Backing of the target, passed to the correction calculation.
            var targetBackingSample = new SampleBO();
            using (var sampleDO = new SampleDO())
            {
                sampleDO.GetSample(targetBackingSample, target.Sample[0].Backing_Sample_OID);
            }
            // -1 marks a value that was not computed. batchDeltaE is only set when a physical
            // sample exists, and initialDeltaE only when a correction produced a sample.
            double initialDeltaE = -1;
            double batchDeltaE = -1;

            if (!resultRow.IsPhysical_Sample_OIDNull())
            {
                var physicalOrPredictedSample = new SampleBO();
                // The uncorrected physical sample is what UpdateResult reports and what is saved
                // as the new result's physical sample.
                oldRecipe = physicalOrPredictedSample;

                using (var sampleDO = new SampleDO())
                {
                    sampleDO.GetSample(physicalOrPredictedSample, resultRow.Physical_Sample_OID);
                }

                var physicalOrPredictedSampleCorrected = new SampleBO(physicalOrPredictedSample);
                if (renderCorrectionType != RENDER_CORRECTION_TYPE.LOADED_INSTRUMENT)
                {
                    physicalOrPredictedSampleCorrected.CopySampleToCorrected(physicalOrPredictedSampleCorrected, renderCorrectionType);
                }
                var physicalOrPredictedSampleCorrectedIdx = SampleBO.GetDefaultAngleSpectrumSequence(physicalOrPredictedSampleCorrected.Sample[0]);

                /* Get the backing sample svalues and colors */
                var backingSample = new SampleBO();
                using (var sampleDO = new SampleDO())
                {
                    sampleDO.GetSample(backingSample, physicalOrPredictedSample.Sample[0].Backing_Sample_OID);
                }
                // These three calls load the recipe's fixed ingredients, concentrations and
                // in-calculation flags into the combinatorics parameters. They must come before
                // conflict solving and substitution, which read InCalculation and fix.
                physicalOrPredictedSample.SetFixedIngredients(combinatoricsParametersBo);
                var changeBatchconditions = false;
                combinatoricsParametersBo.InitWithConcentration(physicalOrPredictedSample.Sample[0], calculationParameters.CalculationParameters[0].Volumetric);
                combinatoricsParametersBo.InitInCalculationFlagsFromRecipe(physicalOrPredictedSample);

                if (applyColorantsetChanges)
                    changeBatchconditions |= combinatoricsParametersBo.SolveColorantSetConflicts(colorantSet);

                // ingredientRow becomes the replacement row once it is put into the calculation.
                // replacedFixedWasFix and replacedFixedFixConc keep that row's own fix flag and
                // fixed concentration from before they are overwritten, and removedFixedRatioState
                // keeps the replaced row's fix flag. The keep-pigment-load branch restores from
                // these after the correction.
                var ingredientRow = default(CombinatoricsParametersDS.IngredientRow);
                var replacedFixedIngredientRow = default(CombinatoricsParametersDS.IngredientRow);
                var replacedFixedWasFix = false;
                var replacedFixedFixConc = 0d;
                var removedFixedRatioState = false;

                // A replaced ingredient counts only if the recipe has it and it is in the
                // calculation. Otherwise replacedFixedIngredientRow stays null, which also blocks
                // the replacement when a replaced id was given.
                if (replacedIngredientOid != null)
                {
                    var replacedRow = combinatoricsParametersBo.Ingredient.FindByIngredient_OID((Guid)replacedIngredientOid);
                    if (replacedRow != null)
                    {
                        if (replacedRow.InCalculation)
                        {
                            replacedFixedIngredientRow = replacedRow;
                            removedFixedRatioState = replacedRow.fix;
                            changeBatchconditions = true;
                        }
                    }
                }

                if (replacementIngredientOid != null)
                {
                    // The replacement applies either as a pure addition, when no replaced id is
                    // set, or when the replaced row was found in the calculation.
                    if ((replacedIngredientOid == null) || (replacedFixedIngredientRow != null))
                    {
                        // If the colorant set lacks the replacement too, nothing is added,
                        // replacementRow is null and nothing changes.
                        if (combinatoricsParametersBo.Ingredient.FindByIngredient_OID((Guid)replacementIngredientOid) == null)
                        {
                            var sourceIngredient = colorantSet.Ingredient.FindByIngredient_OID((Guid)replacementIngredientOid);
                            if (sourceIngredient != null)
                                combinatoricsParametersBo.AddIngredient(sourceIngredient);
                        }
                        var replacementRow = combinatoricsParametersBo.Ingredient.FindByIngredient_OID((Guid)replacementIngredientOid);
                        if (replacementRow != null)
                        {
                            // A replacement already in the calculation is left as it is and does
                            // not by itself force a recalculation.
                            if (replacementRow.InCalculation == false)
                            {
                                ingredientRow = replacementRow;
                                ingredientRow.InCalculation = true;
                                replacedFixedWasFix = ingredientRow.fix;
                                replacedFixedFixConc = ingredientRow.fixConc;

                                // The replacement inherits the replaced row's fix state, fixed
                                // concentration and limits only when both have the same
                                // IngredientType; otherwise it enters unfixed.
                                if (replacedFixedIngredientRow != null && ingredientRow.IngredientType == replacedFixedIngredientRow.IngredientType)
                                {
                                    ingredientRow.fix = replacedFixedIngredientRow.fix;
                                    ingredientRow.fixConc = replacedFixedIngredientRow.fixConc;
                                    ingredientRow.LowConcLimit = replacedFixedIngredientRow.LowConcLimit;
                                    ingredientRow.UpperConcLimit = replacedFixedIngredientRow.UpperConcLimit;
                                    // Moves a later replacement up to the replaced row's position.
                                    // Example with replaced 2 and replacement 5: in-place mode
                                    // sets the replacement to 3, and copy mode swaps them to
                                    // replacement 2 and replaced 5.
                                    if (ingredientRow.Sequence > replacedFixedIngredientRow.Sequence)
                                    {
                                        if (updateExistingRecipes)
                                        {
                                            ingredientRow.Sequence = replacedFixedIngredientRow.Sequence + 1;
                                        }
                                        else
                                        {
                                            var oldSequence = replacedFixedIngredientRow.Sequence;
                                            replacedFixedIngredientRow.Sequence = ingredientRow.Sequence;
                                            ingredientRow.Sequence = oldSequence;
                                        }
                                    }
                                }
                                else
                                {
                                    ingredientRow.fix = false;
                                }
                                changeBatchconditions = true;
                            }
                        }
                    }
                }
                // The replaced row is fixed at a concentration of 0. It stays in the calculation
                // only in in-place mode, which holds it at zero, and is taken out in copy mode.
                if (replacedFixedIngredientRow != null)
                {
                    replacedFixedIngredientRow.InCalculation = updateExistingRecipes;
                    replacedFixedIngredientRow.fix = true;
                    replacedFixedIngredientRow.fixConc = 0;
                }
                trSample.CalculateLabAndColorPreview(true);
                backingSample.CalculateLabAndColorPreview(true);

                var observer = calculationParameters.Light[0].Observer;
                var illuminants = new IlluminantDS();
                // The four illuminants come from Light rows 0 to 3, all with the observer of row
                // 0, so the calculation parameters need at least four Light rows.
                for (int i = 0; i < 4; i++)
                {
                    illuminants.Illuminant.AddIlluminantRow(calculationParameters.Light[i].Illuminant, observer, true);
                }

                var condition = new CoordCalcConditionImpl(illuminants);
                var deltaType = (DELTA_TYPE) calculationParameters.CalculationParameters[0].DeltaType;
                var k1 = calculationParameters.CalculationParameters[0].K1;
                var k2 = calculationParameters.CalculationParameters[0].K2;
                var k3 = calculationParameters.CalculationParameters[0].K3;
                // "StatusT" is used when no filter standard status is stored.
                var status = calculationParameters.CalculationParameters[0].IsFilterStandardStatusNull() ? "StatusT" : calculationParameters.CalculationParameters[0].FilterStandardStatus;
                var isStatusRelative = calculationParameters.CalculationParameters[0].StatusRelativeMode;
                var isLrelative = calculationParameters.CalculationParameters[0].DensityLambdaMaxRelativeMode;
                var isPrelative = calculationParameters.CalculationParameters[0].DensityDinRelativeMode;
                var isERelative = calculationParameters.CalculationParameters[0].DensityIsoERelativeMode;
                var isTrelative = calculationParameters.CalculationParameters[0].DensityIsoTRelativeMode;

                var iSpectrumDescriptor = new SpectrumDescriptorImpl(trSample);
                var iExpectedSpectrumDescriptor = new SpectrumDescriptorImpl(physicalOrPredictedSampleCorrected);

                // Colour difference between the corrected target and the corrected physical
                // sample, which is the baseline the corrected recipe is measured against.
                var cdRow = colorimetricCalculator.GetColorDifference(
                    trSample.OverWhiteSpectrum, angleSpectIdx, iSpectrumDescriptor,
                    physicalOrPredictedSampleCorrected.OverWhiteSpectrum, physicalOrPredictedSampleCorrectedIdx, iExpectedSpectrumDescriptor,
                    illuminants,
                    k1, k2, k3, k1, k2, k1, k2, k3, status, isStatusRelative, isLrelative, isPrelative, isERelative,
                    isTrelative, Constants.DEFAULT_WHITEBASE(),
                    condition,
                    null, null,
                    trSample.OverWhiteSpectrum.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState(),
                    physicalOrPredictedSampleCorrected.OverWhiteSpectrum.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState()).ColorDifference[0];
                var absolutCost = calculationParameters.CalculationParameters[0].ShowAbsoluteCost;
                var formulationCost = calculationParameters.CalculationParameters[0].ShowFormulationCost;

                // Cost and volumetric content of the corrected physical sample are worked out with
                // the same settings later applied to the new recipe.
                Formulation.FromSolidsToVolumetricContent(physicalOrPredictedSampleCorrected);
                Formulation.CalculateCost(colorantSet, formulationParameters, physicalOrPredictedSampleCorrected, absolutCost, calculationParameters.CalculationParameters[0].Volumetric);


                var noDigits = calculationParameters.CalculationParameters[0].NoDigitsColorimetry;
                // Rounding scale for colour differences. With 2 digits the multiplier is 100, so
                // 0.125 becomes 12.5, rounds away from zero to 13 and gives 0.13.
                var noDigitsMultiplier = (int)Math.Pow(10, noDigits);

                // Picks the colour-difference column for the configured formula; any other value
                // uses plain dE.
                switch (deltaType)
                {
                    case Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.CMC:
                        {
                            batchDeltaE = cdRow.CMC;
                            break;
                        }
                    case Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.Hunter:
                        {
                            batchDeltaE = cdRow.dE_Hunter;
                            break;
                        }
                    case Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.E2000:
                        {
                            batchDeltaE = cdRow.E00;
                            break;
                        }
                    case Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.E94:
                        {
                            batchDeltaE = cdRow.E94;
                            break;
                        }
                    case Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.FMC2:
                        {
                            batchDeltaE = cdRow.FMC2;
                            break;
                        }
                    default:
                        batchDeltaE = cdRow.dE;
                        break;
                }

                batchDeltaE = (Math.Round(batchDeltaE * noDigitsMultiplier, MidpointRounding.AwayFromZero)/noDigitsMultiplier);

                // Without a colorant-set change or substitution, no correction is calculated:
                // newRecipe stays null and the result remains UNCHANGED.
                if (changeBatchconditions)
                {

                    newRecipe = new SampleBO();

                    var summary = new RecipeSummaryDS();
                    // The sum limits are saved so the temporary pigment-load settings can be
                    // undone before the parameters are compressed into a new result.
                    var saveFix1 = combinatoricsParametersBo.SumLimits[0].BinderFix;
                    var saveFix2 = combinatoricsParametersBo.SumLimits[0].ColorantsFix;
                    var saveNum = combinatoricsParametersBo.SumLimits[0].NumberOfBinderLimits;

                    if (keepPigmentLoadFromInitialRecipeFixed)
                    {
                        // The reference load comes from the predicted sample of the first row of
                        // the reloaded result, not from the highest-sequence row.
                        var oldPredictedSampleOid = resultBo.Result[0].Predicted_Sample_OID;

                        var oldRecipeSample = new SampleBO();
                        using (var sampleDO = new SampleDO())
                        {
                            sampleDO.GetSample(oldRecipeSample, oldPredictedSampleOid);
                        }
                        var oldPigmentLoad = 0d;
                        var numPigments = 0;
                        // Sums the concentrations of pigment rows. Example: pigments at 12 and 8
                        // give a load of 20 with two pigments, so BinderFix becomes 20,
                        // ColorantsFix 80 and one binder limit is used.
                        foreach (SampleDS.SolidRecipeRow oldSolidRecipeRow in oldRecipeSample.SolidRecipe)
                        {
                            if (oldSolidRecipeRow.Ingredient_Type == (int)IngredientType.Pigment)
                            {
                                oldPigmentLoad += oldSolidRecipeRow.Concentration;
                                numPigments++;
                            }
                        }

                        if (oldPigmentLoad >= 0 && oldPigmentLoad <= 100)
                        {
                            // The load is fixed on a single ingredient only when the old recipe
                            // has exactly one pigment and the replacement put into the calculation
                            // is a pigment. With no pigments and a pigment replacement, nothing is
                            // fixed.
                            if (numPigments > 1 || ingredientRow == null || ingredientRow.IngredientType != (int)IngredientType.Pigment)
                            {

                                combinatoricsParametersBo.SumLimits[0].BinderFix = oldPigmentLoad;
                                combinatoricsParametersBo.SumLimits[0].ColorantsFix = 100 - oldPigmentLoad;
                                combinatoricsParametersBo.SumLimits[0].NumberOfBinderLimits = 1;
                            }
                            else if (numPigments == 1)
                            {
                                ingredientRow.fix = true;
                                ingredientRow.fixConc = oldPigmentLoad;
                            }
                        }

                        // This mode is not reset afterwards, so it is saved with the
                        // FormulationParameters of both the new and the in-place result.
                        formulationParameters.FormulationParameter[0].BatchCalculationMode = (int)SELECT_RECIPE_CALCULATION_MODE.DIRECT_TO_RECIPE;
                    }
                    
                    // Uses the worker's own IColormatch. An empty newRecipe.Sample afterwards
                    // means no correction was found.
                    bgUpdater.Colormatch.CalculateCorrectionRecipeII(newRecipe, summary, physicalOrPredictedSampleCorrected, backingSample, trSample, colorantSet, targetBackingSample,
                       calculationParameters,
                       expertSystemParameters,
                       formulationParameters,
                       combinatoricsParametersBo,
                       false
                       );
                    
                    // Restores the sum limits and fix flags so the saved combinatorics parameters
                    // do not keep the temporary pigment-load settings. The replacement row gets
                    // back its own fix values from before the substitution, not the values it
                    // inherited.
                    if (keepPigmentLoadFromInitialRecipeFixed)
                    {
                        combinatoricsParametersBo.SumLimits[0].BinderFix = saveFix1;
                        combinatoricsParametersBo.SumLimits[0].ColorantsFix = saveFix2;
                        combinatoricsParametersBo.SumLimits[0].NumberOfBinderLimits = saveNum;
                        if (ingredientRow != null)
                        {
                            ingredientRow.fix = replacedFixedWasFix;
                            ingredientRow.fixConc = replacedFixedFixConc;
                        }
                        if (replacedFixedIngredientRow != null)
                        {
                            replacedFixedIngredientRow.fix = removedFixedRatioState;
                        }
                    }

                    

                    newRecipe.CalculateLabAndColorPreview(true);
                    if (formulationCost)
                        new Formulation(colorantSet).CalculateBatch(newRecipe, formulationParameters, calculationParameters.CalculationParameters[0].Volumetric);

                    Formulation.FromSolidsToVolumetricContent(newRecipe);
                    Formulation.CalculateCost(colorantSet, formulationParameters, newRecipe, absolutCost, calculationParameters.CalculationParameters[0].Volumetric);

                    // Without a correction, the type stays UNCHANGED and initialDeltaE stays -1.
                    // The empty newRecipe is not saved, because both save paths require a sample.
                    if (newRecipe.Sample.Count == 0)
                    {
                        Log.InfoFormat("Could not find correction for '{0}'", resultBo.Result[0].Name);
                    }
                    else
                    {
                        var correctedAngleSpectIdx = SampleBO.GetDefaultAngleSpectrumSequence(newRecipe.Sample[0]);
                        // Same comparison as the baseline, but against the new recipe, still using
                        // the descriptor built from the physical sample.
                        var cdRowInitialColor = colorimetricCalculator.GetColorDifference(
                            trSample.OverWhiteSpectrum, angleSpectIdx, iSpectrumDescriptor,
                            newRecipe.OverWhiteSpectrum, correctedAngleSpectIdx, iExpectedSpectrumDescriptor,
                            illuminants,
                            k1, k2, k3, k1, k2, k1, k2, k3, status, isStatusRelative, isLrelative, isPrelative, isERelative,
                            isTrelative, Constants.DEFAULT_WHITEBASE(),
                            condition,
                            null, null,
                            trSample.OverWhiteSpectrum.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState(),
                            newRecipe.OverWhiteSpectrum.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState()).ColorDifference[0];

                        switch (deltaType)
                        {
                            case Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.CMC:
                                {
                                    initialDeltaE = cdRowInitialColor.CMC;
                                    break;
                                }
                            case Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.Hunter:
                                {
                                    initialDeltaE = cdRowInitialColor.dE_Hunter;
                                    break;
                                }
                            case Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.E2000:
                                {
                                    initialDeltaE = cdRowInitialColor.E00;
                                    break;
                                }
                            case Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.E94:
                                {
                                    initialDeltaE = cdRowInitialColor.E94;
                                    break;
                                }
                            case Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.FMC2:
                                {
                                    initialDeltaE = cdRowInitialColor.FMC2;
                                    break;
                                }
                            default:
                                initialDeltaE = cdRowInitialColor.dE;
                                break;
                        }

                        initialDeltaE = (Math.Round(initialDeltaE * noDigitsMultiplier, MidpointRounding.AwayFromZero) / noDigitsMultiplier);
    
                        // A recipe is OBSOLETE when the new sample has SE warnings or the rounded
                        // difference got worse. Example with a baseline of 1.20: 0.45 is UPDATED,
                        // 1.20 is UPDATED and 1.30 is OBSOLETE.
                        if (newRecipe.GetSEWarnings(newRecipe.Sample[0].Sample_OID).Count > 0 || initialDeltaE > batchDeltaE)
                            updateType = UPDATE_TYPE.OBSOLETE;
                        else
                            updateType = UPDATE_TYPE.UPDATED;
                    }
                }
            }
            else if (!resultRow.IsPredicted_Sample_OIDNull())
            {
                // Without a physical sample, the stored predicted sample is reported and copied as
                // the new recipe, and the type stays UNCHANGED.
                newRecipe = new SampleBO();

                using (var sampleDO = new SampleDO())
                {
                    sampleDO.GetSample(newRecipe, resultRow.Predicted_Sample_OID);
                }
            }

            Selratia.Data.DataBrowser.Folder destinationFolder = null;
            // destinationFolder is null for any type whose root id was not configured.
            switch (updateType)
            {
                case UPDATE_TYPE.UNCHANGED:
                    destinationFolder = unchangedRootFolder;
                    break;
                case UPDATE_TYPE.UPDATED:
                    destinationFolder = updatedRootFolder;
                    break;
                case UPDATE_TYPE.OBSOLETE:
                    destinationFolder = obsoleteRootFolder;
                    break;
            }

            var upStat = new UpdateResult(target, oldRecipe, newRecipe, batchDeltaE, initialDeltaE, updateType);
            var resultName = resultRow.IsNameNull() ? "" : resultRow.Name;
            upStat.RecipePathAndName = resultName;

            // In copy mode a null destination means nothing is saved for this row, but the event
            // still fires and the count still rises.
            if (destinationFolder != null || updateExistingRecipes == true)
            {
                var destinationFolderGuid = resultRow.Folder_OID;
                // The original folder path is rebuilt under the destination root. In-place mode
                // keeps the original folder id.
                var path = allFoldersBo.GetFolderPath(resultRow.Folder_OID);
                if (updateExistingRecipes == false)
                {
                    destinationFolderGuid = GetFolder(destinationFolder, path);
                }

                var resultMemo = resultRow.IsMemoNull() ? "" : resultRow.Memo;
                if (resultMemo.Length > 0) resultMemo = resultMemo + "\n";
                // The memo gets a new line with a local-time stamp, while the row dates below use
                // UTC.
                resultMemo = resultMemo + "Batch Updated " + DateTime.Now.ToString();
                var newResultDs = new ResultDS();
                
                if (updateExistingRecipes)
                {
                    // In-place mode saves only when a correction produced a sample. It rewrites
                    // the highest-sequence row's predicted sample, memo and formulation
                    // parameters, but does not write the combinatorics parameters back.
                    if (newRecipe != null && newRecipe.Sample.Count > 0)
                    {
                        newRecipe.CalculateLabAndColorPreview(true);
                        SaveNewSample(newRecipe);
                        //Predictedsample_oid ändras till nytt recept.
                        resultRow.Predicted_Sample_OID = newRecipe.Sample[0].Sample_OID;
                        resultRow.Memo = resultMemo;
                        resultRow.FormulationParameters = formulationParameters.GetCompressedData();
                        Results.SaveResults(resultBo);
                    }
                }
                else
                {
                    var result_OID = SequentialGuidCreator.NewGuid();

                    // The new row takes the next sequence after the highest existing one,
                    // alongside a new Result_OID.
                    var sequence = resultRow.Sequence + 1;
                    var rRow = newResultDs.Result.NewResultRow();
                    rRow.Result_OID = result_OID;
                    rRow.Sequence = sequence;
                    rRow.ResultType = 1;
                    rRow.Name = resultName;
                    rRow.Memo = resultMemo;
                    rRow.Folder_OID = destinationFolderGuid;
                    rRow.Industry_OID = resultRow.Industry_OID;
                    rRow.SubIndustry_OID = resultRow.SubIndustry_OID;
                    rRow.ColorantSet = resultRow.ColorantSet;
                    rRow.Light = resultRow.Light;
                    rRow.LifecycleStatus = 0;
                    rRow.TemplateData = resultRow.TemplateData;
                    rRow.CombinatoricsParameters = combinatoricsParametersBo.GetCompressedData();
                    rRow.FormulationParameters = formulationParameters.GetCompressedData();
                    rRow.CalculationParameters = resultRow.CalculationParameters;
                    rRow.ExpertSystemParameters = resultRow.ExpertSystemParameters;
                    rRow.ReportSettings = "";
                    rRow.CreationDate = DateTime.UtcNow;
                    rRow.ModificationDate = DateTime.UtcNow;
                    var appState = ServiceLocator.ObjectFactory.Create<IUserState>();
                    rRow.ColibriUser = appState.GetUserId();
                    rRow.RecipeType = (int)RECIPE_TYPE.Corrected;
                    // default is STANDARD (0) in database, CORRECTION = 2, QUALITY_IND = 1                 

                    standardSample.CalculateLabAndColorPreview(true);
                    SaveNewSample(standardSample);
                    rRow.Standard_Sample_OID = standardSample.Sample[0].Sample_OID;

                    target.CalculateLabAndColorPreview(true);
                    SaveNewSample(target);
                    rRow.Target_Sample_OID = target.Sample[0].Sample_OID;
                    rRow.ColorPreview = target.Sample[0].ColorPreview;

                    // oldRecipe is null when the result had no physical sample.
                    if (oldRecipe != null)
                    {
                        oldRecipe.CalculateLabAndColorPreview(true);
                        SaveNewSample(oldRecipe);
                        rRow.Physical_Sample_OID = oldRecipe.Sample[0].Sample_OID;
                    }
                    else
                        rRow.SetPhysical_Sample_OIDNull();

                    // The predicted sample is left null when no correction was found or an
                    // UNCHANGED physical result was not recalculated.
                    if (newRecipe != null && newRecipe.Sample.Count > 0)
                    {
                        newRecipe.CalculateLabAndColorPreview(true);
                        SaveNewSample(newRecipe);
                        rRow.Predicted_Sample_OID = newRecipe.Sample[0].Sample_OID;
                    }
                    else
                        rRow.SetPredicted_Sample_OIDNull();

                    newResultDs.Result.AddResultRow(rRow);
                    Results.SaveResults(newResultDs);

                    //Copy the custom properties from the original to the new recipe.
                    var propertyDs = new PropertiesDS();
                    propertyDs.RetrieveCriteria.AddRetrieveCriteriaRow(1, CustomPropertiesType.RESULT.Name, resultRow.Result_OID);

                    using (var customPropertiesDO = new CustomPropertiesDO())
                        customPropertiesDO.GetProperty(propertyDs);

                    foreach (var propertRow in propertyDs.Property)
                    {
                        propertRow.SetAdded();
                        propertRow.Property_OID = SequentialGuidCreator.NewGuid();
                        propertRow.Record_OID = result_OID;
                        propertRow.Record_Sequence = CustomPropertyConstants.DEFAULT_SEQUENCE;
                    }
                    using (var customPropertiesDO = new CustomPropertiesDO())
                        customPropertiesDO.SaveProperty(propertyDs);
                }
            }
            // Reached for every row that did not throw, whether or not anything was saved.
            FireRecipeUpdated(upStat);
            IncUpdatedCount();
        }

        /// <summary>
        /// Runs on the calling worker thread; with no subscribers nothing is raised.
        /// </summary>
        private void FireRecipeUpdated(UpdateResult updateResult)
        {
            if (RecipeUpdated != null)
            {
                var e = new RecipeUpdatedEventArgs(updateResult);
                RecipeUpdated(this, e);
            }
        }

        /// <summary>
        /// Returns at once and runs SynchronCalculation on a new BackgroundWorker. A new mutex
        /// replaces any previous one, so a SuspendMutex reference taken before this call is a
        /// different object. Cancelling through AsynchBackgroundWorker.CancelAsync is polled
        /// between enqueued rows.
        /// </summary>
        public void AsynchronCalculation()
        {
            asynchBackgroundWorker = new BackgroundWorker();
            suspendMutex = new Mutex();
            asynchBackgroundWorker.DoWork += AsynchronCalculation_DoWork;
            asynchBackgroundWorker.RunWorkerCompleted += AsynchronCalculation_RunWorkerCompleted;
            asynchBackgroundWorker.WorkerSupportsCancellation = true;
            asynchBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Exceptions from the run are logged as fatal and swallowed; RecipeUpdateFinished has
        /// already fired from the finally block of SynchronCalculation.
        /// </summary>
        protected void AsynchronCalculation_DoWork(object sender, DoWorkEventArgs evtArgs)
        {
            if (Thread.CurrentThread.Name == null) Thread.CurrentThread.Name = "BatchRecipeUpdater " + DateTime.Now;
            Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
            try
            {
                SynchronCalculation();
            }
            catch (Exception e)
            {
                Log.Fatal(e.Message, e);
            }
        }

        /// <summary>
        /// Resetting both makes CalculationCancelled return false afterwards and makes a later
        /// direct SynchronCalculation create its own mutex.
        /// </summary>
        protected void AsynchronCalculation_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs evtArgs)
        {
            asynchBackgroundWorker = null;
            suspendMutex = null;
        }

        /// <summary>
        /// Reloads all result folders and resolves the three root folders. Roots configured with
        /// the same id share one Folder instance instead of resolving the tree twice. The unchanged
        /// root is matched against the updated root and then the obsolete root, and is resolved on
        /// its own only when it matches neither.
        /// </summary>
        private void BuildFolderTrees()
        {
                allFoldersBo.Clear();

            using (var folderDO = new FolderDO())
            {
                folderDO.GetFolders(allFoldersBo, FolderType.Result);
            }

            updatedRootFolder = GetFolder(allFoldersBo, updatedRecipesRootId);

                if (updatedRecipesRootId != null && obsoleteRecipesRootId != null && updatedRecipesRootId.Value == obsoleteRecipesRootId.Value)
                {
                    obsoleteRootFolder = updatedRootFolder;
                }
                else
                {
                    obsoleteRootFolder = GetFolder(allFoldersBo, obsoleteRecipesRootId);
                }

                unchangedRootFolder = null;
                if (updatedRecipesRootId != null && unchangedRecipesRootId != null && updatedRecipesRootId.Value == unchangedRecipesRootId.Value)
                {
                    unchangedRootFolder = updatedRootFolder;
                }

                if (obsoleteRecipesRootId != null && unchangedRecipesRootId != null && obsoleteRecipesRootId.Value == unchangedRecipesRootId.Value)
                {
                    unchangedRootFolder = obsoleteRootFolder;
                }

                if (unchangedRootFolder == null)
                {
                    unchangedRootFolder = GetFolder(allFoldersBo, unchangedRecipesRootId);
                }
            }

        /// <summary>
        /// A null id gives a null folder, which disables writing for that update type in copy mode.
        /// Otherwise the folder and its children are selected and the top row is wrapped in a
        /// Folder with no parent.
        /// </summary>
        private static Selratia.Data.DataBrowser.Folder GetFolder(FolderBO folderBo, Guid? folderOid)
        {
            if (folderOid == null)
                return null;

            var selectFolderWithChildFolder = folderBo.SelectFolderWithChildFolder((Guid)folderOid);
            var topFolderRow = selectFolderWithChildFolder.Folder.FindByFolder_OID((Guid)folderOid);
            return new Selratia.Data.DataBrowser.Folder(null, topFolderRow);
        }

        /// <summary>
        /// Only called in copy mode, where the caller has already checked that rootFolder is not
        /// null. An empty path returns the root itself; otherwise it returns the id of the folder
        /// that CreateFolderPath gives for the path under the root.
        /// </summary>
        private Guid GetFolder(Selratia.Data.DataBrowser.Folder rootFolder, String path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return rootFolder.FolderRow.Folder_OID;
            }

            var resultFolder = rootFolder.CreateFolderPath(path);

            return resultFolder.FolderRow.Folder_OID;
        }

        private void SaveNewSample(SampleBO sample)
        {
            Samples.SaveNewSample(sample);
        }

        #region Properites

        /// <summary>
        /// Configuration for the next run, to be set before starting it; workers read these fields
        /// while the run is in progress.
        /// </summary>
        public Guid? UpdatedRecipesRootId { get => updatedRecipesRootId; set => updatedRecipesRootId = value; }
        public Guid? ObsoleteRecipesRootId { get => obsoleteRecipesRootId; set => obsoleteRecipesRootId = value; }
        public Guid? UnchangedRecipesRootId { get => unchangedRecipesRootId; set => unchangedRecipesRootId = value; }
        public bool UpdateExistingRecipes { get => updateExistingRecipes; set => updateExistingRecipes = value; }
        public bool ApplyColorantsetChanges { get => applyColorantsetChanges; set => applyColorantsetChanges = value; }
        public Guid? ReplacedIngredientOID { get => replacedIngredientOid; set => replacedIngredientOid = value; }
        public Guid? ReplacementIngredientOID { get => replacementIngredientOid; set => replacementIngredientOid = value; }
        public TemplateListDS TemplateListDS { get => templateListDs; set => templateListDs = value; }
        public bool KeepPigmentLoadFromInitialRecipeFixed { get => keepPigmentLoadFromInitialRecipeFixed; set => keepPigmentLoadFromInitialRecipeFixed = value; }

        public IList<Guid> ResultOIDList => resultOidList;

        public int RecipeCount
        {
            get
            {
                if (resultOidList != null)
                {
                    return resultOidList.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// Used with TotalRecipeCount for progress: for example 25 processed out of 100 loaded is
        /// 25 %.
        /// </summary>
        public int UpdatedCount => updatedCount;

        /// <summary>
        /// Interlocked keeps increments from several workers from being lost.
        /// </summary>
        internal void IncUpdatedCount()
        {
            Interlocked.Increment(ref updatedCount);
        }

        /// <summary>
        /// Size of the loaded row set, or 0 before the first load.
        /// </summary>
        public int TotalRecipeCount
        {
            get
            {
                if (allResults != null)
                {
                    return allResults.Result.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// Exposed so a caller can cancel an asynchronous run; null when none is running.
        /// </summary>
        public BackgroundWorker AsynchBackgroundWorker => asynchBackgroundWorker;

        /// <summary>
        /// A caller pauses the run by holding this mutex and resumes it by releasing it, which must
        /// happen on the same thread that acquired it, because a Mutex is owned by its acquiring
        /// thread.
        /// </summary>
        public Mutex SuspendMutex => suspendMutex;


        public string ErrorReport
        {
            get => errorReportRecipes;
            // Each assignment raises OnErrorReportChanged on the assigning thread, which for the
            // retry handler is a worker thread.
            set
            {
                errorReportRecipes = value;
                OnErrorReportChanged(this, new EventArgs());                
            }
        }

        #endregion
    }
}
