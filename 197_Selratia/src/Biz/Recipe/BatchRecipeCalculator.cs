/*
 * Finds and saves one best-fitting recipe for each target colour in a batch, trying every
 * configured template against each target. Targets come from stored samples or sample folders
 * (Standard) and from Lab or LCh grids that are turned into artificial spectra. The calling thread
 * acts as producer: SynchronCalculation fills a shared queue that numberOfCpus + 1
 * BackgroundCalculator workers drain, each running CalcOneRecipe with its own matcher and scratch
 * objects. Good recipes go through SaveRecipe into a result folder under the root folder; other
 * targets are collected in NotMatchedStandards and ErrorReport. The caller sets Templates,
 * RootFolderID, Naming and targets, calls InitNotMatchedStandards, then runs SynchronCalculation
 * directly or AsynchronCalculation for cancel and pause support.
 */
using System.Threading;
using Selratia.BusinessLayer;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Exceptions;
using Selratia.Framework;
using Selratia.Framework.SequentialGuids;
using Selratia.Framework.Synchronization;
using Selratia.Spectrometer.Abstractions.Constants;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.Biz.Temporary;
using Selratia.Colorimetry;
using Selratia.Computation;
using Selratia.Computation.Matching;
using Selratia.Data.ColorantSet;
using Selratia.Data.DataBrowser;
using Selratia.Data.Sample;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DomainMethods.JobAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Persistence.SqlServer.Legacy;
using Selratia.Ui.Message;
using log4net;

namespace Selratia.Biz.Recipe
{
    /// <summary>
    /// Holds both the caller's settings (standards, templates, ranges, naming, root folder) and the
    /// state of one run. SynchronCalculation resets the run state (result list, counter, queue) at
    /// the start, while settings persist between runs of the same instance.
    /// </summary>
    public class BatchRecipeCalculator
    {
        #region BatchRecipeCalculator private constants and data field declarations

        /// <summary>
        /// Each entry is one sample or one folder of samples; a null collection skips this source
        /// of targets.
        /// </summary>
        private ICollection<Standard> standards;
        private IList<Template> templates;
        /// <summary>
        /// Counts every target whose CalcOneRecipe finished, good or not; workers raise it
        /// concurrently through IncCalculatedCount.
        /// </summary>
        private int calculatedCount;

        #region JaldeLia-specific properties

        /// <summary>
        /// The L range pairs with aRange and bRange for the Lab grid, and lchRange pairs with
        /// cRange and hRange for the LCh grid; a grid is only produced when all three of its ranges
        /// are set.
        /// </summary>
        private LabRange labRange;
        private LabRange lchRange;
        private LabRange aRange;
        private LabRange bRange;
        private LabRange cRange;
        private LabRange hRange;

        #endregion JaldeLia-specific properties

        /// <summary>
        /// When true, CalcOneRecipe stops trying templates for a target after the first template
        /// that yields a good recipe, so template order then decides the result.
        /// </summary>
        private bool stopAtFirstGoodRecipe;
        /// <summary>
        /// Weight from 0 to 100 used by CalculationResult.GetResultQualityIndex: 0 ranks good
        /// recipes by cost only, 100 by delta E only.
        /// </summary>
        private int costVsQuality;
        /// <summary>
        /// Must be set before a run; BuildOutputFolderTree throws when it is null.
        /// </summary>
        private Guid? rootFolderId;
        private string naming;
        /// <summary>
        /// Replaced with a new list at the start of each run; workers add saved result OIDs while
        /// locking on the list itself, and RecipeCount reads its size.
        /// </summary>
        private IList<Guid> resultOidList;
        private Folder rootFolder;
        /// <summary>
        /// Folder tree of catalog, standard and result folders that RecipePathBuilder uses to build
        /// recipe names.
        /// </summary>
        private FolderBO samplesFolder;
        /// <summary>
        /// Queue shared between the producer and all workers; every Enqueue, Dequeue and Clear
        /// locks on the queue object, while the Count checks used for throttling and waiting are
        /// plain polls.
        /// </summary>
        private Queue<SampleBO> workSampleQueue;
        /// <summary>
        /// Remembers error messages already shown, so each distinct RecipeCalculationErrorException
        /// message opens one warning box until InitNotMatchedStandards clears the list.
        /// </summary>
        private readonly List<RecipeCalculationErrorException> alreadyReportedErrors = new List<RecipeCalculationErrorException>();
        private readonly LockObject alreadyReportedErrorsLockObject = new LockObject();
        /// <summary>
        /// Set by LoadTemplates from the templates' geometry and used when building artificial
        /// spectra for the Lab and LCh grids.
        /// </summary>
        private GeometryType geometryType = GeometryType.Wildcard;
        private readonly int numberOfCpus;
        /// <summary>
        /// Failure count per sample OID shared with every worker; workers read and update it only
        /// inside errorReportLock. It is created once per instance.
        /// </summary>
        private volatile Dictionary<Guid, int> numberOfRetriesPerSample = new Dictionary<Guid, int>();
        /// <summary>
        /// Counts every worker created during the run, restarts included; the value also becomes
        /// the thread number of the next worker and is compared against the restart budget.
        /// </summary>
        int numberOfStartedCalculators;
        int numberOfBackgroundCalculators;
        /// <summary>
        /// Guards NotMatchedStandards, ErrorReport, the memory check counter and the retry
        /// dictionary, which workers touch concurrently.
        /// </summary>
        LockObject errorReportLock = new LockObject();
        /// <summary>
        /// Newest entry first; AddNotMatchedStandard prepends one line per unmatched target.
        /// </summary>
        volatile string errorReportSamples = string.Empty;

        #region Background calculation properties

        private readonly IList<BackgroundCalculator> backgroundCalculators = new List<BackgroundCalculator>();
        /// <summary>
        /// Only set while an asynchronous run is active; when null, CalculationCancelled always
        /// reports false.
        /// </summary>
        private BackgroundWorker asynchBackgroundWorker;
        /// <summary>
        /// Pause gate: a holder of this mutex blocks the producer and every worker, because each of
        /// them waits on it and immediately releases it before doing more work.
        /// </summary>
        private Mutex suspendMutex;

        #endregion Background calculation properties

        /// <summary>
        /// Maps the column values of a spectrum conditions row to the first OID saved with those
        /// values, so later saved samples with identical conditions reuse that OID.
        /// </summary>
        private readonly IDictionary<SpectrumConditionsCacheEntry, Guid> spectrumConditionsCache;
        private static readonly ILog Log = LogManager.GetLogger(typeof(BatchRecipeCalculator));
        /// <summary>
        /// Lock object that serialises SaveRecipe across workers.
        /// </summary>
        private const string ResultLock = "R";
        private const string LogfileLock = "L";
        private static readonly IMemoryInfoService MemoryInfoService = ServiceLocator.ObjectFactory.Create<IMemoryInfoService>();
        private int memoryConditionCheckCounter = 0;

        #endregion BatchRecipeCalculator private constants and data field declarations

        #region BatchRecipeCalculator public methods

        /// <summary>
        /// Raised once per processed target from CalcOneRecipe on a worker thread, so handlers run
        /// concurrently and off the UI thread.
        /// </summary>
        public event RecipeCalculatedEventHandler RecipeCalculated;
        /// <summary>
        /// Raised from the finally block of SynchronCalculation, so it fires after normal
        /// completion, cancellation and exceptions alike.
        /// </summary>
        public event EventHandler RecipeCalculationFinished;

        /// <summary>
        /// Only captures the processor count, which later fixes the number of workers, and creates
        /// empty lists; everything else is supplied through the properties.
        /// </summary>
        public BatchRecipeCalculator()
        {
            standards = new List<Standard>();
            templates = new List<Template>();

            labRange = null;
            lchRange = null;
            aRange = null;
            bRange = null;

            stopAtFirstGoodRecipe = false;
            costVsQuality = 0;
            rootFolderId = null;
            naming = null;
            resultOidList = null;
            rootFolder = null;
            calculatedCount = 0;

            workSampleQueue = null;
            asynchBackgroundWorker = null;

            numberOfCpus = Environment.ProcessorCount;

            spectrumConditionsCache = new Dictionary<SpectrumConditionsCacheEntry, Guid>();
        }

        /// <summary>
        /// Reports true only in an asynchronous run with cancellation requested; as a side effect
        /// it empties the work queue, so workers find nothing left and WaitUntilQueueIsEmpty
        /// returns.
        /// </summary>
        protected bool CalculationCancelled()
        {
            bool result = false;
            if (asynchBackgroundWorker != null && asynchBackgroundWorker.CancellationPending)
            {
                lock(workSampleQueue)
                    workSampleQueue.Clear();
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Runs one whole batch on the calling thread and returns only after the queue drains and
        /// all workers have stopped. The steps depend on order: the queue must exist before workers
        /// are created because each worker keeps the queue instance, and templates must be loaded
        /// before the grids because LoadTemplates sets geometryType. Cancellation is checked after
        /// every enqueued target, and a set cancelled flag skips every later source.
        /// </summary>
        public void SynchronCalculation()
        {
            try
            {
                #region Init Color Change Calculator

                IArtificialSpectrumBo artificialSpectrumBo = ServiceLocator.ObjectFactory.Create<ArtificialSpectrumBo>();
                resultOidList = new List<Guid>();
                // Reset per run so CalculatedCount starts from zero for this batch.
                calculatedCount = 0;

                workSampleQueue = new Queue<SampleBO>();

                #endregion Init Color Change Calculator

                // Throws when no root folder is set; the finally block still stops workers and
                // raises RecipeCalculationFinished.
                BuildOutputFolderTree();
                BuildSamplesFolderTree();
                LoadTemplates();
                CreateBackgroundCalculators();

                bool cancelled = false;

                #region Calculate from standards

                if (standards != null)
                {
                    if (!CalculationCancelled())
                    {
                        foreach (Standard standard in standards)
                        {
                            // Loads every sample of this standard (one sample, or all samples of a
                            // folder tree) before indexing into it.
                            standard.LoadSample();
                            // NumberOfSamples is the count given to the Standard constructor;
                            // GetSample throws if that count exceeds the samples left after
                            // archived and historised ones are dropped.
                            for (int sampleIndex = 0; sampleIndex < standard.NumberOfSamples; sampleIndex++)
                            {
                                SampleBO sampleBo = standard.GetSample(sampleIndex);

                                // The calculation over archived samples is skipped.
                                if (!(sampleBo.Sample.First().GetLifecycleStatusOrNull()?.IsArchivedOrDefault() ?? false))
                                {
                                    // May block the producer while the queue is full or while the
                                    // pause mutex is held.
                                    EnqueueOneCalculation(sampleBo);

                                    if (CalculationCancelled())
                                    {
                                        cancelled = true;
                                        break;
                                    }
                                }
                            }

                            if (cancelled) break;
                        }
                    }
                }

                #endregion Calculate from standards

                #region Calculate from Lab or LCh ranges

                // Builds one artificial target per grid point; for example 3 L steps, 2 a steps
                // and 2 b steps give 12 targets, each named with its three coordinates to two
                // decimals.
                if (!cancelled && labRange != null && aRange != null && bRange != null)
                {
                    // Calculate from Lab ranges parallel to the Lab axes
                    if (!CalculationCancelled())
                    {
                        foreach (double lStart in labRange)
                        {
                            foreach (double aStart in aRange)
                            {
                                foreach (double bStart in bRange)
                                {
                                    // The spectrum is built for the geometry chosen in
                                    // LoadTemplates, so all grid targets share one geometry.
                                    SampleDS tmpSampleDs = artificialSpectrumBo.CalcSampleFromLab(lStart, aStart, bStart, geometryType);
                                    tmpSampleDs.Sample[0].Name = "Lab(" + lStart.ToString("f2") + "," + aStart.ToString("f2") + "," + bStart.ToString("f2") + ")";
                                    SampleBO sampleBo = new SampleBO(tmpSampleDs);
                                    EnqueueOneCalculation(sampleBo);

                                    if (CalculationCancelled())
                                    {
                                        cancelled = true;
                                        break;
                                    }
                                }

                                if (cancelled) break;
                            }

                            if (cancelled) break;
                        }
                    }
                }

                // Runs independently of the Lab grid, so one batch can contain both grids plus the
                // standards.
                if (!cancelled && lchRange != null && cRange != null && hRange != null)
                {
                    // Calculate from LCh ranges parallel to the LCh axes
                    if (!CalculationCancelled())
                    {
                        foreach (double lStart in lchRange)
                        {
                            foreach (double cStart in cRange)
                            {
                                foreach (double hStart in hRange)
                                {
                                    SampleDS tmpSampleDs =
                                        artificialSpectrumBo.CalcSampleFromLCh(lStart, cStart, hStart, geometryType);
                                    tmpSampleDs.Sample[0].Name = "LCh(" + lStart.ToString("f2") + "," + cStart.ToString("f2") + "," + hStart.ToString("f2") + ")";
                                    SampleBO sampleBo = new SampleBO(tmpSampleDs);
                                    EnqueueOneCalculation(sampleBo);

                                    if (CalculationCancelled())
                                    {
                                        cancelled = true;
                                        break;
                                    }
                                }

                                if (cancelled) break;
                            }

                            if (cancelled) break;
                        }
                    }
                }

                #endregion Calculate from labRange/lchRange

                #region Wait for unfinished Threads

                // The queue being empty only means every target has been taken; passing true below
                // also waits for workers still busy with their last target.
                WaitUntilQueueIsEmpty();
                DestroyBackgroundCalculators(true);

                #endregion Wait for unfinished Threads
            }
            finally
            {
                // After a normal run the list is already empty, so this only acts when an
                // exception skipped the waiting shutdown above.
                DestroyBackgroundCalculators(false);
                if (RecipeCalculationFinished != null)
                {
                    RecipeCalculationFinished(this, new EventArgs());
                }
            }
        }

        #region BackgroundCalculators management

        /// <summary>
        /// One more worker than processors, for example 9 workers on an 8-core machine; each worker
        /// starts its loop as soon as it is constructed.
        /// </summary>
        private void CreateBackgroundCalculators()
        {
            numberOfBackgroundCalculators = numberOfCpus + 1;
            backgroundCalculators.Clear();
            numberOfStartedCalculators = 0;
            for (int n = 0; n < numberOfBackgroundCalculators; n++)
            {
                AddBackgroundCalculator();
            }
        }

        private void AddBackgroundCalculator()
        {
            // The current started count becomes this worker's number in its thread name.
            BackgroundCalculator backgroundCalculator = new BackgroundCalculator(this, workSampleQueue, numberOfRetriesPerSample, numberOfStartedCalculators);
            backgroundCalculator.RunWorkerCompleted += BackgroundCalculator_RunWorkerCompleted;
            backgroundCalculators.Add(backgroundCalculator);
            ++numberOfStartedCalculators;
        }

        /// <summary>
        /// A worker ends with a non-null Result only when its loop caught an exception, since a
        /// normal exit sets Cancel and a null Result. Crashed workers are replaced until the total
        /// number started exceeds 3 * (workers + 1); with 9 workers that limit is 30, so 22
        /// replacements are made and the next crash empties the queue and cancels an asynchronous
        /// run instead.
        /// </summary>
        protected void BackgroundCalculator_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs evtArgs)
        {
            if (!evtArgs.Cancelled && evtArgs.Result != null)
            {
                // error
                if (numberOfStartedCalculators > 3 * (numberOfBackgroundCalculators + 1))
                {
                    // Clearing the queue lets WaitUntilQueueIsEmpty return even in a synchronous
                    // run, where there is no BackgroundWorker to cancel.
                    lock (workSampleQueue)
                    {
                        workSampleQueue.Clear();
                    }
                    if (asynchBackgroundWorker != null && !asynchBackgroundWorker.CancellationPending)
                    {
                        asynchBackgroundWorker.CancelAsync();
                    }
                }
                else
                {
                    Log.Warn("*** Restarting BackgroundCalculator after crash! ***");
                    if (backgroundCalculators != null)
                    {
                        // The crashed worker is removed so the shutdown and the queue-length
                        // throttle count only live workers.
                        backgroundCalculators.Remove(sender as BackgroundCalculator);
                    }
                    AddBackgroundCalculator();
                }
            }
        }

        /// <summary>
        /// Stops all workers in two passes so they can all wind down in parallel: first request
        /// cancellation from each, then optionally poll until none is busy. Both passes iterate
        /// over a copy because the completion handler may add or remove workers meanwhile.
        /// </summary>
        private void DestroyBackgroundCalculators(bool waitForCompletion)
        {
            try
            {
                foreach (BackgroundCalculator backgroundCalculator in new List<BackgroundCalculator>(backgroundCalculators))
                {
                    backgroundCalculator.CancelAsync();
                    // A worker asleep or blocked in a wait would only see the cancellation after
                    // its wait ends; Interrupt wakes it at once.
                    if (backgroundCalculator.WorkerThread != null && backgroundCalculator.WorkerThread.ThreadState == ThreadState.WaitSleepJoin)
                    {
                        backgroundCalculator.WorkerThread.Interrupt();
                    }
                    // Yields the time slice so the signalled worker can react before the next one
                    // is processed.
                    Thread.Sleep(0);
                }

                if (waitForCompletion)
                {
                    foreach (BackgroundCalculator backgroundCalculator in new List<BackgroundCalculator>(backgroundCalculators))
                    {
                        while (backgroundCalculator.IsBusy)
                        {
                            // Polls every 200 ms; a worker stays busy until its current
                            // CalcOneRecipe finishes.
                            Thread.Sleep(200);
                        }
                    }
                }
            }
            finally
            {
                // Runs even if stopping a worker throws, so no stale worker is left in the list
                // for the next run.
                backgroundCalculators.Clear();
            }
        }

        #endregion BackgroundCalculators management

        /// <summary>
        /// Hands one target to the workers. Lab values and the colour preview are computed first so
        /// they are present when the target is later reported or saved. Producer throttling: while
        /// the queue holds more than twice the worker count plus one (19 items with 9 workers), the
        /// producer polls every 100 ms. Without a queue the target is reported at once as an error
        /// in NotMatchedStandards.
        /// </summary>
        private void EnqueueOneCalculation(SampleBO sampleBo)
        {
            if (sampleBo == null)
            {
                return;
            }

            #region recalculate L ab cLCh and color for spectrum

            sampleBo.CalculateLabAndColorPreview(false, 0);

            #endregion recalculate L ab cLCh and color for spectrum

            // check if execution is suspended
            if (suspendMutex != null)
            {
                // Blocks while another thread holds the pause mutex and releases it at once, so
                // the producer never keeps the mutex itself.
                suspendMutex.WaitOne();
                suspendMutex.ReleaseMutex();
            }

            if (workSampleQueue != null && backgroundCalculators != null)
            {
                while (workSampleQueue.Count > backgroundCalculators.Count * 2 + 1)
                {
                    Thread.Sleep(100);
                }
                lock (workSampleQueue)
                    workSampleQueue.Enqueue(sampleBo);
            }
            else
            {
                AddNotMatchedStandard(sampleBo, true);
            }
        }

        /// <summary>
        /// Polls every 200 ms without locking; it also returns when a cancellation or the crash
        /// limit has cleared the queue.
        /// </summary>
        private void WaitUntilQueueIsEmpty()
        {
            while (workSampleQueue.Count > 0)
            {
                Thread.Sleep(200);
            }
        }

        /// <summary>
        /// Processes one target on a worker thread. For each template it copies the template's
        /// physical target attributes into the worker's scratch target, corrects the target, then
        /// for each sub-template computes recipes, drops out-of-range ones and merges the rest. The
        /// merged list is ranked and cut, costed and checked against the template limits. The best
        /// good recipe over all templates is saved and announced; otherwise the target is reported
        /// as not matched and announced with an empty result. moreMultiflux is passed unchanged to
        /// the matcher.
        /// </summary>
        private void CalcOneRecipe(SampleBO targetSampleBo, BackgroundCalculator bgCalculator, bool? moreMultiflux)
        {
            bool isError = false;

            #region recalculate L ab cLCh and color for spectrum

            targetSampleBo.CalculateLabAndColorPreview(false, 0);
            SampleDS.SampleRow sampleRow = targetSampleBo.Sample[0];

            // An empty preview after the first calculation triggers the full recalculation with
            // true.
            if (sampleRow.ColorPreview.Length == 0)
            {
                targetSampleBo.CalculateLabAndColorPreview(true);
            }

            Log.Debug(DateTime.Now + " <" + Thread.CurrentThread.Name + ">: Starting LabCh = " + Math.Round(sampleRow.L, 1) + ", " + Math.Round(sampleRow.a, 1) + ", " + Math.Round(sampleRow.b, 1) + ", " + Math.Round(sampleRow.C, 1) + ", " + Math.Round(sampleRow.h, 1) + ", Sample=" + sampleRow.Name);

            #endregion recalculate L ab cLCh and color for spectrum

            foreach (Template template in templates)
            {
                Log.Debug("Template: " + template.Name);

                // The worker's scratch colorant set and target are overwritten for every template,
                // so each worker needs its own instances and none may be shared.
                bgCalculator.TempColorantSetBO.Set(template.ColorantSetBO);

                bgCalculator.TempTargetBO.Set(targetSampleBo, false);

                SampleDS.SampleRow bgTargetRow = bgCalculator.TempTargetBO.Sample[0];
                var templateTargetRow = template.TargetSampleDS.Sample[0];

                // A null contrast is written as 1 into the template's own target row, so the
                // template object is changed and later reads on any worker see 1.
                if (templateTargetRow.IsContrastNull()) templateTargetRow.Contrast = 1;
                bgTargetRow.Contrast = templateTargetRow.Contrast;
                // Missing template values fall back to 1 for thickness and 0 for every other
                // attribute; the backing sample OID is copied as it is, null included.
                bgTargetRow.Thickness = templateTargetRow.IsThicknessNull() ? 1 : templateTargetRow.Thickness;
                bgTargetRow.Viscosity = templateTargetRow.IsViscosityNull() ? 0 : templateTargetRow.Viscosity;
                bgTargetRow.Topcoat = templateTargetRow.IsTopcoatNull() ? 0 : templateTargetRow.Topcoat;
                bgTargetRow.Titer = templateTargetRow.IsTiterNull() ? 0 : templateTargetRow.Titer;
                bgTargetRow.Technology = templateTargetRow.IsTechnologyNull() ? 0 : templateTargetRow.Technology;
                bgTargetRow.Offset_a = templateTargetRow.IsOffset_aNull() ? 0 : templateTargetRow.Offset_a;
                bgTargetRow.Offset_b = templateTargetRow.IsOffset_bNull() ? 0 : templateTargetRow.Offset_b;
                bgTargetRow.Offset_C = templateTargetRow.IsOffset_CNull() ? 0 : templateTargetRow.Offset_C;
                bgTargetRow.Offset_h = templateTargetRow.IsOffset_hNull() ? 0 : templateTargetRow.Offset_h;
                bgTargetRow.Offset_L = templateTargetRow.IsOffset_LNull() ? 0 : templateTargetRow.Offset_L;
                bgTargetRow.Offset_Gloss = templateTargetRow.IsOffset_GlossNull() ? 0 : templateTargetRow.Offset_Gloss;
                bgTargetRow.Backing_Sample_OID = templateTargetRow.Backing_Sample_OID;

                // recipe and recipeSummary collect the merged results of all sub-templates;
                // subTemplateIndexBySampleOid records which sub-template produced each recipe
                // sample so the right parameters are used when saving.
                SampleBO recipe = new SampleBO();
                RecipeSummaryDS recipeSummary = new RecipeSummaryDS();
                Dictionary<Guid, int> subTemplateIndexBySampleOid = new Dictionary<Guid, int>();

                SampleBO targetSampleBoCorrected = null;

                // Only RecipeCalculationErrorException is handled here; any other exception leaves
                // CalcOneRecipe and triggers the retry logic in the worker.
                try
                {
                    #region Prepare Target

                    targetSampleBoCorrected = GetTargetCorrected(bgCalculator, template, templateTargetRow,targetSampleBo);

                    #endregion Prepare Target

                    // Each limit comes from the template property if it is not NaN, else from the
                    // main calculation parameter row, else from these defaults. For example, a NaN
                    // ContrastLowerLimit with a null row value gives 0.
                    double contrastLowerLimit = 0;
                    double contrastUpperLimit = 100;
                    double mi1Limit = 100;
                    double mi2Limit = 100;

                    // Index 0 always holds the main template's parameters; it is used for the
                    // limits here and for ranking below.
                    var templateParametersBO = template.CalculationParametersBOs[0];
                    var templateRow = templateParametersBO.CalculationParameters[0];

                    if (!double.IsNaN(template.ContrastLowerLimit))
                    {
                        contrastLowerLimit = template.ContrastLowerLimit;
                    }
                    else if (!templateRow.IsContrastLowerLimitNull())
                    {
                        contrastLowerLimit = templateRow.ContrastLowerLimit;
                    }

                    if (!double.IsNaN(template.ContrastUpperLimit))
                    {
                        contrastUpperLimit = template.ContrastUpperLimit;
                    }
                    else if (!templateRow.IsContrastUpperLimitNull())
                    {
                        contrastUpperLimit = templateRow.ContrastUpperLimit;
                    }

                    if (!double.IsNaN(template.Mi1Limit))
                    {
                        mi1Limit = template.Mi1Limit;
                    }
                    else if (!templateRow.IsMaxMI1Null())
                    {
                        mi1Limit = templateRow.MaxMI1;
                    }

                    if (!double.IsNaN(template.Mi2Limit))
                    {
                        mi2Limit = template.Mi2Limit;
                    }
                    else if (!templateRow.IsMaxMI2Null())
                    {
                        mi2Limit = templateRow.MaxMI2;
                    }

                    // Index 0 is the main template and every later index a sub-template;
                    // LoadTemplate fills the combinatorics and calculation parameter lists in the
                    // same order, so the same n addresses matching entries.
                    for (int n = 0; n < template.CombinatoricsParamsBOs.Count; n++)
                    {
                        var combinatoricsParametersBO = template.CombinatoricsParamsBOs[n];
                        var calculationParametersBO = template.CalculationParametersBOs[n];
                        var calculationParametersRow = calculationParametersBO.CalculationParameters[0];
                      
                        SampleBO tempRecipe = new SampleBO();
                        RecipeSummaryDS tempRecipeSummary = new RecipeSummaryDS();

                        #region Calculate recipe(s)

                        // Every argument is a new instance constructed from its source, so the
                        // matcher is not handed the template's shared business objects or the
                        // worker's scratch objects directly.
                        CalculateRecipesParameters calculateRecipesParameters = new CalculateRecipesParameters(
                            new SampleBO(targetSampleBo), 
                            new SampleBO(targetSampleBoCorrected),
                            new ColorantSetBO(bgCalculator.TempColorantSetBO),
                            new SampleBO(template.BackingBO),
                            new CalculationParametersBO(calculationParametersBO),
                            new ExpertSystemParametersBO(template.ExpertSystemParamsBO),
                            new FormulationParametersBO(template.FormulationParamsBO),
                            new CombinatoricsParametersBO(combinatoricsParametersBO),
                            template.Name);

                        bgCalculator.Colormatch.CalculateRecipesV3(
                            tempRecipe,
                            tempRecipeSummary,
                            calculateRecipesParameters,
                            moreMultiflux);

                        #endregion

                        #region Prepare for RecipeCut

                        // NaN pigment loads stay in place when the combinatorics parameters supply
                        // none.
                        double calculatedPigmentLoad = double.NaN;
                        double calculatedPigmentLoadMin = double.NaN;
                        double calculatedPigmentLoadMax = double.NaN;

                        if (template != null && template.CombinatoricsParamsBOs != null && template.CombinatoricsParamsBOs.Count > 0)
                        {
                            combinatoricsParametersBO.GetPigmentLoad(out calculatedPigmentLoad, out calculatedPigmentLoadMin, out calculatedPigmentLoadMax);
                        }

                        #endregion Prepare for RecipeCut

                        // Now clean the recipes from bad recipes
                        bool noIncinerationOnly =
                            template.ExpertSystemParamsBO?.ExpertApplication[0] != null &&
                            template.ExpertSystemParamsBO.IsExpertSystemSwitchedOn &&
                            !template.ExpertSystemParamsBO.ExpertApplication[0].IsKeepBadIngredientsNull() &&
                            !template.ExpertSystemParamsBO.ExpertApplication[0].KeepBadIngredientsOrDefault;

                        bool isContrastActive = !calculationParametersRow.DisableContrastOptimization;

                        // For n = 0 the MaxDeltaE read here is the template's DeltaELimit, written
                        // into that row by LoadTemplates; sub-templates use their own stored
                        // value.
                        bgCalculator.Colormatch.RemoveOutOfRangeRecipes(
                            tempRecipe, 
                            tempRecipeSummary,
                            calculationParametersRow.MaxDeltaE, 
                            isContrastActive,
                            contrastLowerLimit, 
                            contrastUpperLimit, 
                            mi1Limit, 
                            mi2Limit, 
                            calculatedPigmentLoad, 
                            calculatedPigmentLoadMin, 
                            calculatedPigmentLoadMax, 
                            null,
                            calculationParametersRow.NoDigitsColorimetry, 
                            template.CombinatoricsParamsBOs[n], 
                            calculationParametersRow.Volumetric, 
                            noIncinerationOnly);

                        foreach (SampleDS.SampleRow tempRecipeRow in tempRecipe.Sample)
                        {
                            // A recipe OID produced by several sub-templates keeps the index of
                            // the last one.
                            subTemplateIndexBySampleOid[tempRecipeRow.Sample_OID] = n;
                        }

                        recipe.Merge(tempRecipe);
                        recipeSummary.Merge(tempRecipeSummary);

                    }

                    #region Calculate ranking

                    // Ranking uses the main template's parameters for all merged recipes; the cut
                    // is then called with a count of 1, so the checks below read index 0 of the
                    // recipe and summary.
                    bgCalculator.Colormatch.CalculateRecipeRanking(recipeSummary, templateParametersBO, template.TargetSampleDS, 0.1m, null);
                    bgCalculator.Colormatch.CutRecipeList(recipe, recipeSummary, 1, false);

                    #endregion Calculate ranking
                }
                catch (RecipeCalculationErrorException recipeCalculationError)
                {
                    // Sets isError, which is never reset for this target, so if no template later
                    // yields a good recipe the target is reported as an error, not as a mere
                    // mismatch.
                    Log.Error(recipeCalculationError.Message, recipeCalculationError);
                    isError = true;
                    RecipeCalculationErrorException alreadyReportedError;
                    lock (alreadyReportedErrorsLockObject)
                    {
                        // Duplicate detection compares only the message text and runs under the
                        // lock because several workers can fail with the same message at once.
                        alreadyReportedError = alreadyReportedErrors.FirstOrDefault(i => i.Message == recipeCalculationError.Message);
                        if (alreadyReportedError == null)
                        {
                            alreadyReportedErrors.Add(recipeCalculationError);
                        }
                    }

                    // warn user of failure in the recipe creation
                    if (alreadyReportedError == null)
                    {
                        ServiceLocator.ObjectFactory.Create<IMessageBoxService>().Warning(recipeCalculationError.Message);
                    }
                }

                // Also runs after a caught error, using whatever sub-template results were merged
                // before the error occurred.
                if (recipe != null && recipe.Sample.Count > 0)
                {
                    // Prepare for CorrectAndSort
                    var calculationParametersBO = template.CalculationParametersBOs[0];
                    
                    // copy of bgCalculator.TempTargetBO possibly corrected due to spectrophotometer and its render correction

                    if (targetSampleBoCorrected != null && targetSampleBoCorrected.HasChanges())
                    {
                        // When correction changed the copy, its Lab values are recomputed and the
                        // corrected data copied back into TempTargetBO, which is what SaveRecipe
                        // stores as the target.
                        targetSampleBoCorrected.ClearCache();
                        targetSampleBoCorrected.CalculateLabAndColorPreview(true);
                        targetSampleBoCorrected.CopyCorrectedToSample(bgCalculator.TempTargetBO, calculationParametersBO.GetRenderCorrectionType());
                    }
                    bool showAbsoluteCost = calculationParametersBO.CalculationParameters[0].ShowAbsoluteCost;
                    // Cost is calculated with the main template's ShowAbsoluteCost and Volumetric
                    // settings after the content has been converted to volumetric.
                    Selratia.BusinessLayer.Formulation.FromSolidsToVolumetricContent(recipe);
                    Selratia.BusinessLayer.Formulation.CalculateCost(template.ColorantSetBO, template.FormulationParamsBO, recipe, recipeSummary, showAbsoluteCost, template.CalculationParametersBOs[0].CalculationParameters[0].Volumetric);

                    double deltaE = recipeSummary.RecipeSummary[0].DeltaEWithOffset;
                    double cost = (double)recipeSummary.RecipeSummary[0].CostPerUnit;
                    double contrast = recipeSummary.RecipeSummary[0].Contrast;
                    // The MI1 and MI2 limits are compared against the summary's MetamericIndex2
                    // and MetamericIndex3 columns.
                    double mi1 = recipeSummary.RecipeSummary[0].MetamericIndex2;
                    double mi2 = recipeSummary.RecipeSummary[0].MetamericIndex3;
                    Log.Debug("Delta E=" + deltaE + ", Cost=" + cost + ", Contrast=" + contrast + ", MI1=" + mi1 + ", MI2=" + mi2);

                    if (IsRecipeGoodEnough(deltaE, cost, contrast, mi1, mi2, template))
                    {
                        int subTemplateIndex;
                        // Falls back to sub-template 0 when the top recipe's OID is not in the
                        // map.
                        subTemplateIndexBySampleOid.TryGetValue(recipe.Sample[0].Sample_OID, out subTemplateIndex);
                        // The result keeps the original, uncorrected target as its Standard,
                        // together with this template's index and delta E.
                        bgCalculator.GoodRecipes.Add(new CalculationResult(recipe, targetSampleBo, recipeSummary, template, subTemplateIndex, deltaE));
                        if (stopAtFirstGoodRecipe) break;
                    }
                }
            }

            // GoodRecipes belongs to this worker and is cleared before each target, so it only
            // holds this target's good recipes, at most one per template.
            if (bgCalculator.GoodRecipes.Count > 0)
            {
                CalculationResult theRecipe = (bgCalculator.GoodRecipes.Count > 1) ? SearchTheBestRecipe(bgCalculator.GoodRecipes) : bgCalculator.GoodRecipes[0];
                // A target without a backing sample takes the backing of the winning template's
                // target.
                if (bgCalculator.TempTargetBO.Sample[0].IsBacking_Sample_OIDNull())
                {
                    bgCalculator.TempTargetBO.Sample[0].Backing_Sample_OID = theRecipe.Template.TargetSampleDS.Sample[0].Backing_Sample_OID;
                }
                theRecipe.TheRecipe.CalculateLabAndColorPreview(true);
                // Saves the worker's scratch target, which now carries the template's attributes
                // and corrections, instead of the raw queued sample.
                Guid resultGuid = SaveRecipe(bgCalculator.TempTargetBO, theRecipe);
                lock (resultOidList)
                {
                    resultOidList.Add(resultGuid);
                }
                FireRecipeCalculated(theRecipe);
            }
            else
            {
                Log.Debug("No good enough recipe found!");
                // Failed targets are reported and still announced through RecipeCalculated with a
                // result that has no recipe.
                AddNotMatchedStandard(targetSampleBo, isError);
                CalculationResult theFaultyRecipe = new CalculationResult(targetSampleBo);
                FireRecipeCalculated(theFaultyRecipe);
            }


            // Reached for both outcomes; when an exception escapes above, the target is not
            // counted and is handed to the worker's retry logic.
            IncCalculatedCount();

            Log.Debug(DateTime.Now + " <" + Thread.CurrentThread.Name + ">: Done/Good/Total/Queue: " + CalculatedCount + " / " + RecipeCount + " / " + TotalRecipeCount + " / " + workSampleQueue.Count);
        }

        /// <summary>
        /// Prepares the target for matching with the main template's instrument correction and
        /// offset. For FILTERED or BESTFIT render correction it returns a separate corrected copy;
        /// for any other type it returns TempTargetBO itself, so the changes below then land in the
        /// worker's scratch target. Contrast comes from the spectra when more than one spectrum
        /// exists, otherwise from the template target or 1.
        /// </summary>
        private SampleBO GetTargetCorrected(
            BackgroundCalculator bgCalculator, 
            Template template,
            SampleDS.SampleRow templateSampleRow,
            SampleBO targetSampleBo)
        {
            #region copy target to background and possibly correct it due to spectrophotometer and its render correction

            bgCalculator.TempTargetBO.SetRenderCorrection(template.CalculationParametersBOs[0].CalculationParameters[0].DefaultInstrumentCorrection, template.CalculationParametersBOs[0].CalculationParameters[0].DefaultInstrumentOffset);
            SampleBO tempTargetBoCorrected = bgCalculator.TempTargetBO;
            RENDER_CORRECTION_TYPE targetRenderCorrectionType = template.CalculationParametersBOs[0].GetRenderCorrectionType();
            if (targetRenderCorrectionType == RENDER_CORRECTION_TYPE.FILTERED || targetRenderCorrectionType == RENDER_CORRECTION_TYPE.BESTFIT)
            {
                tempTargetBoCorrected = new SampleBO();
                bgCalculator.TempTargetBO.CopySampleToCorrected(tempTargetBoCorrected, targetRenderCorrectionType);
            }

            if (tempTargetBoCorrected.Spectrum.Count > 1)
            {
                // We always want to take into account the contrast value we really have, although then obviously the actual spectrum will not be taken into account.
                tempTargetBoCorrected.Sample[0].Contrast = tempTargetBoCorrected.CalculatedContrast;
            }
            else
            {
                tempTargetBoCorrected.Sample[0].Contrast =
                    templateSampleRow.IsContrastNull()
                        ? 1
                        : templateSampleRow.Contrast;
            }

            // Values and offsets are applied after the contrast is set, using the main template's
            // calculation parameters.
            bgCalculator.Colormatch.CopyValuesToTarget(
                tempTargetBoCorrected,
                targetSampleBo,
                template.CalculationParametersBOs[0]);

            bgCalculator.Colormatch.ApplyOffsetToTarget(
                tempTargetBoCorrected,
                template.CalculationParametersBOs[0]);

            #endregion copy target to background and possibly correct it due to spectrophotometer and its render correction

            return tempTargetBoCorrected;
        }

        /// <summary>
        /// Picks the result with the lowest quality index for the current costVsQuality. Indices
        /// closer than 1e-7 count as equal and are decided by the smaller delta E; with equal delta
        /// E the earlier result stays. For example indices 42.0 and 42.00000005 with delta E 0.6
        /// and 0.4 select the second.
        /// </summary>
        private CalculationResult SearchTheBestRecipe(IEnumerable<CalculationResult> recipes)
        {
            CalculationResult theBestRecipe = null;
            double bestFactor = double.MaxValue;

            foreach (CalculationResult calculationResult in recipes)
            {
                double tmpFactor = calculationResult.GetResultQualityIndex(costVsQuality);

                if (tmpFactor < bestFactor)
                {
                    theBestRecipe = calculationResult;
                    bestFactor = tmpFactor;
                }
                else if (Math.Abs(tmpFactor - bestFactor) < 1e-07)
                {
                    if (theBestRecipe != null && calculationResult.DeltaE < theBestRecipe.DeltaE)
                    {
                        theBestRecipe = calculationResult;
                    }
                }
            }

            if (theBestRecipe != null)
            {
                Log.Debug("Found the best recipe to be the one from Template " + theBestRecipe.Template.Name);
            }
            else
            {
                Log.Debug("This is an impossible error!");
            }

            return theBestRecipe;
        }

        /// <summary>
        /// Delta E values under 1e-5 are treated as 0, so an exact match still passes a zero limit.
        /// A NaN cost, contrast or MI limit means unlimited, but a NaN DeltaELimit fails every
        /// recipe because comparisons with NaN are false. For example delta E 0.8 with limit 1.0,
        /// cost 12 and a NaN cost limit passes if the other checks pass.
        /// </summary>
        private static bool IsRecipeGoodEnough(double deltaE, double cost, double contrast, double mi1, double mi2, Template template)
        {
            if (deltaE < 0.00001)
                deltaE = 0;

            bool costWithinLimits = ((double.IsNaN(template.CostLimit)) || (cost <= template.CostLimit));
            bool contrastWithinLowerLimits = (double.IsNaN(template.ContrastLowerLimit)) || (contrast >= template.ContrastLowerLimit);
            bool contrastWithinUpperLimits = (double.IsNaN(template.ContrastUpperLimit)) || (contrast <= template.ContrastUpperLimit);
            bool mi1WithinLimits = ((double.IsNaN(template.Mi1Limit)) || (mi1 <= template.Mi1Limit));
            bool mi2WithinLimits = ((double.IsNaN(template.Mi2Limit)) || (mi2 <= template.Mi2Limit));

            return ((deltaE <= template.DeltaELimit) && costWithinLimits && contrastWithinLowerLimits && contrastWithinUpperLimits && mi1WithinLimits && mi2WithinLimits);
        }

        /// <summary>
        /// Stores the target, the recipe and, if it still has changes, the original sample as a new
        /// sample set, then adds a result row in the folder given by the naming pattern and copies
        /// the template's custom properties. Returns the new result OID; the part that writes to
        /// the database runs under ResultLock, so only one worker saves at a time.
        /// </summary>
        private Guid SaveRecipe(SampleBO targetSample, CalculationResult theRecipe)
        {
            #region Calculate the path and the name of the recipe

            // The recipe number is the count of results saved so far in this run.
            RecipePathBuilder recipePathBuilder = new RecipePathBuilder { Number = this.RecipeCount, SamplesFolder = this.samplesFolder };
            string recipePathAndName = recipePathBuilder.GetRecipePathAndName(naming, targetSample, theRecipe, null);

            #endregion Calculate the path and the name of the recipe

            #region To speed up DB requests

            // Each sample gets the shared spectrum conditions OIDs before receiving new
            // identifiers.
            ApplySpectrumConditionsCache(targetSample);
            targetSample.CreateNewGuids();
            ApplySpectrumConditionsCache(theRecipe.TheRecipe);
            theRecipe.TheRecipe.CreateNewGuids();

            #endregion

            #region Calculate absolute offset values

            // Copies the template's offsets onto the saved target, either the L, a, b set or the
            // L, C, h set depending on the target row; Single() throws unless the target has
            // exactly one sample row.
            SampleDS.SampleRow offsetRow = theRecipe.Template.TargetSampleDS.Sample[0];
            if (offsetRow.HasOffset())
            {
                SampleDS.SampleRow sampleRow = targetSample.Sample.Single();
                if (sampleRow.OffsetWithLabInsteadOfLCh())
                {
                    sampleRow.Offset_L = offsetRow.GetOffsetLOrDefault();
                    sampleRow.Offset_a = offsetRow.GetOffsetAOrDefault();
                    sampleRow.Offset_b = offsetRow.GetOffsetBOrDefault();
                }
                else
                {
                    sampleRow.Offset_L = offsetRow.GetOffsetLOrDefault();
                    sampleRow.Offset_C = offsetRow.GetOffsetCOrDefault();
                    sampleRow.Offset_h = offsetRow.GetOffsetHOrDefault();
                }
            }

            #endregion

            lock (ResultLock)
            {
                #region Prepare a results dataset to save a recipe

                // The saved data set combines the target, marked as Target type, with the recipe
                // and optionally the original sample.
                targetSample.Sample[0].SampleType = (int)SAMPLE_TYPE.Target;
                SampleBO recipeCopy = new SampleBO();
                recipeCopy.Merge(targetSample);

                Formulation formulation = new Formulation(theRecipe.Template.ColorantSetBO);
                // The batch is computed with the Volumetric setting of the sub-template that
                // produced the recipe.
                formulation.CalculateBatch(theRecipe.TheRecipe, theRecipe.Template.FormulationParamsBO, theRecipe.Template.CalculationParametersBOs[theRecipe.SubTemplateIndex].CalculationParameters[0].Volumetric);

                recipeCopy.Merge(theRecipe.TheRecipe);
                // The original sample is stored as RECALL_INPUT only if it still has changes after
                // UnchangeChanges.
                UpdatePreparation.UnchangeChanges(theRecipe.Standard);
                if (theRecipe.Standard.HasChanges())
                {
                    theRecipe.Standard.Sample[0].SampleType = (int)SAMPLE_TYPE.RECALL_INPUT;
                    ApplySpectrumConditionsCache(theRecipe.Standard);
                    theRecipe.Standard.CreateNewGuids();
                    recipeCopy.Merge(theRecipe.Standard);
                }

                #endregion Prepare a results dataset to save a recipe

                #region Save results

                SaveNewSample(recipeCopy);

                string folderPath;
                string resultName;
                RecipePathBuilder.SplitPathAndName(recipePathAndName, out folderPath, out resultName);

                // save recipe path and name to be able to select this as last recipe again after recalculation
                theRecipe.RecipePathAndName = recipePathAndName;

                // An empty folder path resolves to the root folder; otherwise the path is created
                // below the root when missing.
                Guid folderGuid = this.GetFolder(folderPath);

                ResultDS resultDs = new ResultDS();
                int templateIndex = theRecipe.SubTemplateIndex;

                // The last 12 characters of the new OID's standard text form are later used in
                // upper case as a short code, for example a final group 0123456789ab gives
                // 0123456789AB.
                Guid resultGuid = SequentialGuidCreator.NewGuid();
                string recipeComment = string.Empty;
                if (theRecipe.Template != null && theRecipe.Template.ResultRow != null &&
                    !theRecipe.Template.ResultRow.IsMemoNull() && !string.IsNullOrEmpty(theRecipe.Template.ResultRow.Memo))
                {
                    recipeComment = theRecipe.Template.ResultRow.Memo + Environment.NewLine;
                }

                // These checks come after the memo lookup, which already tolerates a null template
                // or result row.
                if (theRecipe.Template == null)
                    throw new Exception("Template is null!");

                if (theRecipe.Template.ResultRow == null)
                    throw new Exception("ResultRow is null!");

                IUserState userState = ServiceLocator.ObjectFactory.Create<IUserState>();

                // Positional row creation: colorant set, industry and sub-industry come from the
                // template; the illuminant from the main parameters; the standard, target and
                // recipe OIDs from the saved samples. Combinatorics and calculation parameter
                // blobs come from the producing sub-template, expert and formulation blobs from
                // the template; both timestamps are UTC; the Lab and LCh values and preview are
                // the recipe's.
                resultDs.Result.AddResultRow(
                    resultGuid,
                    1,
                    (int)RESULT_TYPE.RECIPE,
                    resultName,
                    recipeComment + "Batch Calculated",
                    folderGuid,
                    theRecipe.Template.ColorantSetBO.Industry_OID,
                    theRecipe.Template.ColorantSetBO.SubIndustry_OID,
                    theRecipe.Template.ColorantSetBO.ColorantSet_OID,
                    theRecipe.Template.CalculationParametersBOs[0].Light[0].Illuminant,
                    theRecipe.Standard.Sample[0].Sample_OID,
                    targetSample.Sample[0].Sample_OID,
                    theRecipe.TheRecipe.Sample[0].Sample_OID,
                    System.Guid.Empty,
                    (int)SampleLifeCycleStatusEnum.Undefined,
                    theRecipe.Template.ResultRow.TemplateData,
                    theRecipe.Template.CombinatoricsParamsBOs[templateIndex].GetCompressedData(),
                    theRecipe.Template.FormulationParamsBO.GetCompressedData(),
                    theRecipe.Template.CalculationParametersBOs[templateIndex].GetCompressedData(),
                    theRecipe.Template.ExpertSystemParamsBO.GetCompressedData(),
                    string.Empty,
                    DateTime.UtcNow,
                    DateTime.UtcNow,
                    userState.GetUserId(),
                    theRecipe.TheRecipe.Sample[0].L,
                    theRecipe.TheRecipe.Sample[0].a,
                    theRecipe.TheRecipe.Sample[0].b,
                    theRecipe.TheRecipe.Sample[0].C,
                    theRecipe.TheRecipe.Sample[0].h,
                    0,
                    theRecipe.TheRecipe.Sample[0].ColorPreview,
                    false,
                    false,
                    false,
                    0,
                    0,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    0,
                    0,
                    string.Empty,
                    0,
                    System.Guid.Empty,
                    0,
                    string.Empty,
                    resultGuid.ToString().Substring(24, 12).ToUpper(),
                    0, 
                    0,
                    0,
                    0, 
                    0,
                    string.Empty,
                    0, 
                    true,
                    (int)RECIPE_TYPE.Corrected);

                resultDs.Result[0].SetPhysical_Sample_OIDNull();
                BusinessLayer.Results.SaveResults(resultDs);
                    
                // The custom properties are read from the template result and written against the
                // new result.
                SaveCustomProperties(resultGuid, theRecipe.Template.ResultRow.Result_OID);

                return resultDs.Result[0].Result_OID;

                #endregion
            }
        }

        /// <summary>
        /// Copies the template's custom property values to a new result. AcceptChanges followed by
        /// SetAdded turns each copied row into a fresh insert with a new Property_OID pointing at
        /// the recipe. Any failure is logged at Info level and swallowed, so the recipe stays saved
        /// without properties.
        /// </summary>
        private void SaveCustomProperties(Guid recipeGuid, Guid templateGuid)
        {
            try
            {
                PropertiesBO templatePropertiesBo = PropertiesBO.LoadPropertiesFromDatabase("Result", templateGuid);

                // No properties or no custom properties defined.
                if (templatePropertiesBo?.DataSet == null)
                {
                    return;
                }

                // Create missing properties.
                templatePropertiesBo.CreateMissingProperties(Guid.Empty);

                // Prepare data set for insert/save.
                var propertiesDs = (PropertiesDS)templatePropertiesBo.DataSet.Copy();
                propertiesDs.AcceptChanges();
                foreach (PropertiesDS.PropertyRow templatePropertyRow in propertiesDs.Property.Rows)
                {
                    templatePropertyRow.SetAdded();
                    templatePropertyRow.Property_OID = SequentialGuidCreator.NewGuid();
                    templatePropertyRow.Record_OID = recipeGuid;
                }

                // Save the properties.
                using (CustomPropertiesDO customPropertiesDo = new CustomPropertiesDO())
                {
                    customPropertiesDo.SaveProperty(propertiesDs);
                }
            }
            catch (Exception ex)
            {
                Log.Info($"Could not save custom properties for recipe with oid {recipeGuid}", ex);
            }
        }

        /// <summary>
        /// Invokes the handlers synchronously on the calling worker thread.
        /// </summary>
        private void FireRecipeCalculated(CalculationResult calculationResult)
        {
            if (RecipeCalculated != null)
            {
                RecipeCalculatedEventArgs args = new RecipeCalculatedEventArgs(calculationResult);
                RecipeCalculated(this, args);
            }
        }

        /// <summary>
        /// Loads all result folders and builds the output tree from the root folder's subtree;
        /// every saved recipe is placed below this root.
        /// </summary>
        private void BuildOutputFolderTree()
        {
            FolderBO completeFolderBo = new FolderBO();
            using (FolderDO folderDO = new FolderDO())
            {
                folderDO.GetFolders(completeFolderBo, FolderType.Result);
            }

            if (!rootFolderId.HasValue)
            {
                throw new Exception("Root folder id is null!");
            }
            FolderDS.FolderRow rootFolderRow = completeFolderBo.SelectFolderWithChildFolder(rootFolderId.Value).Folder.FindByFolder_OID(rootFolderId.Value);
            this.rootFolder = new Folder(null, rootFolderRow);
        }

        /// <summary>
        /// Catalog, standard and result folders are loaded into one tree so RecipePathBuilder can
        /// resolve paths of any of these kinds.
        /// </summary>
        private void BuildSamplesFolderTree()
        {
            this.samplesFolder = new FolderBO();
            using (FolderDO folderDO = new FolderDO())
            {
                folderDO.GetFolders(samplesFolder, FolderType.Catalog);
                folderDO.GetFolders(samplesFolder, FolderType.Standard);
                folderDO.GetFolders(samplesFolder, FolderType.Result);
            }
        }

        /// <summary>
        /// Loads each template, then writes the template's own limits into its main calculation
        /// parameter row so the matcher uses them. MaxDeltaE is written unconditionally, the other
        /// limits only when not NaN. The geometry of the first set entry is used for artificial
        /// spectra, with a warning when templates differ; with no templates it stays Wildcard.
        /// </summary>
        private void LoadTemplates()
        {
            HashSet<GeometryType> geometryTypeSet = new HashSet<GeometryType>();

            foreach (Template template in templates)
            {
                template.LoadTemplate();

                var geometryType = GeometryType.GetGeometryType(template.CalculationParametersBOs[0].CalculationParameters[0].Geometry);
                geometryTypeSet.Add(geometryType);

                template.CalculationParametersBOs[0].CalculationParameters[0].MaxDeltaE = template.DeltaELimit;
                if (!double.IsNaN(template.ContrastLowerLimit))
                {
                    template.CalculationParametersBOs[0].CalculationParameters[0].ContrastLowerLimit = template.ContrastLowerLimit;
                }
                if (!double.IsNaN(template.ContrastUpperLimit))
                {
                    template.CalculationParametersBOs[0].CalculationParameters[0].ContrastUpperLimit = template.ContrastUpperLimit;
                }
                if (!double.IsNaN(template.Mi1Limit))
                {
                    template.CalculationParametersBOs[0].CalculationParameters[0].MaxMI1 = template.Mi1Limit;
                }
                if (!double.IsNaN(template.Mi2Limit))
                {
                    template.CalculationParametersBOs[0].CalculationParameters[0].MaxMI2 = template.Mi2Limit;
                }
            }

            if (geometryTypeSet.Count > 1)
            {
                Log.Warn("We found more than one GeometryType in batch recipe calculation.");
            }

            var recipeGeometryType = geometryTypeSet.FirstOrDefault() ?? GeometryType.Wildcard;
            geometryType = recipeGeometryType;
        }

        /// <summary>
        /// Runs SynchronCalculation on a BackgroundWorker that supports cancellation and creates
        /// the pause mutex the caller reads through SuspendMutex. The mutex is created unowned, so
        /// nothing is paused until some thread acquires it.
        /// </summary>
        public void AsynchronCalculation()
        {
            asynchBackgroundWorker = new BackgroundWorker();
            suspendMutex = new Mutex();
            asynchBackgroundWorker.DoWork += new DoWorkEventHandler(AsynchronCalculation_DoWork);
            asynchBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(AsynchronCalculation_RunWorkerCompleted);
            asynchBackgroundWorker.WorkerSupportsCancellation = true;
            asynchBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Names the thread and lowers its priority; exceptions are shown as a fatal error message
        /// and do not reach RunWorkerCompleted.
        /// </summary>
        protected void AsynchronCalculation_DoWork(object sender, DoWorkEventArgs evtArgs)
        {
            if (Thread.CurrentThread.Name == null) Thread.CurrentThread.Name = "BatchRecipeCalculator " + DateTime.Now;
            Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;

            try
            {
                this.SynchronCalculation();
            }
            catch (Exception exception)
            {
                ServiceLocator.ObjectFactory.Create<IMessageBoxService>().FatalError(exception);
            }
        }

        /// <summary>
        /// Dropping both references makes CalculationCancelled return false and skips all pause
        /// checks after the run.
        /// </summary>
        protected void AsynchronCalculation_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs evtArgs)
        {
            asynchBackgroundWorker = null;
            suspendMutex = null;
        }

        #endregion BatchRecipeCalculator public methods

        /// <summary>
        /// Requires BuildOutputFolderTree to have run, since both branches read rootFolder.
        /// </summary>
        private Guid GetFolder(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return rootFolder.FolderRow.Folder_OID;
            }
            return rootFolder.CreateFolderPath(path).FolderRow.Folder_OID;
        }

        private static void SaveNewSample(SampleBO sample)
        {
            BusinessLayer.Samples.SaveNewSample(sample, false);
        }

        public ICollection<Standard> Standards
        {
            get { return standards; }
            set { standards = value; }
        }

        public IList<Template> Templates
        {
            get { return templates; }
            set { templates = value; }
        }

        public LabRange LABRange
        {
            get { return labRange; }
            set { labRange = value; }
        }

        public LabRange LCHRange
        {
            get { return lchRange; }
            set { lchRange = value; }
        }

        public LabRange ARange
        {
            get { return aRange; }
            set { aRange = value; }
        }

        public LabRange BRange
        {
            get { return bRange; }
            set { bRange = value; }
        }

        public LabRange CRange
        {
            get { return cRange; }
            set { cRange = value; }
        }

        public LabRange HRange
        {
            get { return hRange; }
            set { hRange = value; }
        }

        public bool StopAtFirstGoodRecipe
        {
            get { return stopAtFirstGoodRecipe; }
            set { stopAtFirstGoodRecipe = value; }
        }

        public int CostVsQuality
        {
            get { return costVsQuality; }
            set { costVsQuality = value; }
        }

        public Guid? RootFolderID
        {
            get { return rootFolderId; }
            set { rootFolderId = value; }
        }

        public string Naming
        {
            get { return naming; }
            set { naming = value; }
        }

        /// <summary>
        /// Null before the first run and replaced by a new list at the start of each run.
        /// </summary>
        public IList<Guid> ResultOIDList
        {
            get { return resultOidList; }
        }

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

        public int CalculatedCount
        {
            get { return calculatedCount; }
        }

        internal void IncCalculatedCount()
        {
            Interlocked.Increment(ref calculatedCount);
        }

        /// <summary>
        /// Expected number of targets: declared sample counts of all standards plus the product of
        /// the step counts of each complete grid. For example 10 samples, a 3 x 2 x 2 Lab grid and
        /// a 2 x 2 x 4 LCh grid give 10 + 12 + 16 = 38; archived samples skipped during the run are
        /// still counted.
        /// </summary>
        public int TotalRecipeCount
        {
            get
            {
                int tmpRecipeCount = 0;

                if (standards != null)
                {
                    tmpRecipeCount = Standard.TotalNumberOfSamples(standards);
                }

                if ((labRange != null) && (aRange != null) && (bRange != null))
                {
                    tmpRecipeCount += labRange.Steps * aRange.Steps * bRange.Steps;
                }

                if ((lchRange != null) && (cRange != null) && (hRange != null))
                {
                    tmpRecipeCount += lchRange.Steps * cRange.Steps * hRange.Steps;
                }

                return tmpRecipeCount;
            }
        }

        public BackgroundWorker AsynchBackgroundWorker
        {
            get { return asynchBackgroundWorker; }
        }

        public Mutex SuspendMutex
        {
            get { return suspendMutex; }
        }

        /// <summary>
        /// Tab-separated lines of sample name and error or no-match text, newest first.
        /// </summary>
        public string ErrorReport
        {
            get { return errorReportSamples; }
            private set { errorReportSamples = value; }
        }

        public IList<NotMatchedStandard> NotMatchedStandards { get; private set; }

        /// <summary>
        /// Resets the report and the list of shown error messages, so the next run shows each
        /// distinct error once again.
        /// </summary>
        public void InitNotMatchedStandards()
        {
            ErrorReport = string.Empty;
            NotMatchedStandards = new List<NotMatchedStandard>();
            lock (alreadyReportedErrorsLockObject)
            {
                alreadyReportedErrors.Clear();
            }
        }

        /// <summary>
        /// Records one failed target under errorReportLock and prepends its line to ErrorReport. On
        /// every 100th call (the 100th, 200th and so on) memory is checked; when it is low a
        /// warning line is prepended and the list is emptied, while ErrorReport keeps its text.
        /// </summary>
        internal void AddNotMatchedStandard(SampleBO standard, bool isError)
        {
            lock (errorReportLock)
            {
                if (NotMatchedStandards == null)
                {
                    NotMatchedStandards = new List<NotMatchedStandard>();
                }

                NotMatchedStandards.Add(new NotMatchedStandard(standard.Sample[0].ColorPreview, standard.Sample[0].Name, standard.Sample[0].Sample_OID, standard.Sample[0].SampleType));
                string errorOrNoMatch = isError ? LiteralsResx.ERROR : LiteralsResx.NoMatch;
                ErrorReport = standard.Sample[0].Name + "\t" + errorOrNoMatch + Environment.NewLine + ErrorReport;

                if (++memoryConditionCheckCounter % 100 == 0)
                    if (MemoryInfoService.IsMemoryConditionBad())
                    {
                        Log.Error("Bad memory condition detected. Clearing list of not matched standards!");
                        ErrorReport = $"{LiteralsResx.WARNING} : {LiteralsResx.MEMORY}{Environment.NewLine}{ErrorReport}";
                        NotMatchedStandards.Clear();
                    }
            }
        }

        /// <summary>
        /// Gives a sample's spectrum conditions the OID of an earlier saved row with the same
        /// column values, or registers the sample's own OIDs as new cache entries.
        /// </summary>
        private void ApplySpectrumConditionsCache(SampleDS sample)
        {
            // calculated / standard samples have at least two spectra and they don't need cache handling, because any calculated sample is unique
            if (sample.SpectrumConditions.Count > 1)
                return;

            lock (spectrumConditionsCache)
            {
                foreach (SampleDS.SpectrumRow spectrumRow in sample.Spectrum)
                {
                    SampleDS.SpectrumConditionsRow scRow = spectrumRow.SpectrumConditionsRow;

                    var cus = new SpectrumConditionsCacheEntry(scRow);
                    Guid cachedGuid;
                    if (spectrumConditionsCache.TryGetValue(cus, out cachedGuid))
                    {
                        scRow.SpectrumConditions_OID = cachedGuid;
                    }
                    else
                    {
                        // The key is cloned into a standalone row because the entry wraps a live
                        // row of the sample, whose later changes would alter its hash and equality
                        // while it sits in the dictionary.
                        spectrumConditionsCache.Add(cus.DeepClone(), scRow.SpectrumConditions_OID);
                    }
                }
            }
        }

        #region Nested Types

        /// <summary>
        /// Template identified by a stored result OID. The limits stay NaN for "not given" until
        /// LoadTemplate fills them from the main calculation parameter row; all other members are
        /// null until LoadTemplate runs.
        /// </summary>
        public class Template
        {
            // not externally settable
            private Guid guid;
            private ResultDS resultDs = null;
            private ResultDS.ResultRow resultRow = null;
            private ColorantSetBO colorantSetBo = null;
            private SampleBO backingBo = null;
            private SampleDS targetSampleDs = null;
            private ExpertSystemParametersBO expertSystemParamsBo = null;
            private FormulationParametersBO formulationParamsBo = null;
            private IList<CombinatoricsParametersBO> combinatoricsParamsBOs = null;
            private IList<CalculationParametersBO> calculationParametersBOs = null;
            private IList<string> templateNames = null;
            private string folderPath;

            // externally settable
            private double deltaELimit = double.NaN;
            private double costLimit = double.NaN;
            private double contrastUpperLimit = double.NaN;
            private double contrastLowerLimit = double.NaN;
            private double mi1Limit = double.NaN;
            private double mi2Limit = double.NaN;

            public Template(Guid guid)
            {
                this.guid = guid;
            }

            /// <summary>
            /// Limits passed here take precedence, since LoadTemplate only fills those that are
            /// NaN.
            /// </summary>
            public Template(Guid guid, double deltaELimit, double costLimit, double contrastLowerLimit,
                            double contrastUpperLimit, double mi1Limit, double mi2Limit)
            {
                this.guid = guid;
                this.deltaELimit = deltaELimit;
                this.costLimit = costLimit;
                this.contrastLowerLimit = contrastLowerLimit;
                this.contrastUpperLimit = contrastUpperLimit;
                this.mi1Limit = mi1Limit;
                this.mi2Limit = mi2Limit;
            }

            public void LoadTemplate()
            {
                LoadTemplate(null);
            }

            /// <summary>
            /// Loads the result row with the highest Sequence for the template OID and throws if
            /// there is none. The colorant set is the one passed in, or else resolved from that row
            /// for the current user's folder and ingredient groups. Then it loads the target and
            /// its backing sample and the parameter blobs; each sub-template appends its
            /// combinatorics and calculation parameters and name to the parallel lists, so a
            /// template with two sub-templates gets three entries in each.
            /// </summary>
            public void LoadTemplate(ColorantSetBO colorantSet)
            {
                // results
                using var resultDo = new ResultDO();
                resultDs = new ResultDS();
                resultDo.GetResult(resultDs, guid);

                resultRow = null;
                // Starting from int.MinValue lets the first row always win; on equal sequences the
                // earlier row stays.
                int maxSequence = int.MinValue;
                foreach (ResultDS.ResultRow currentResultRow in resultDs.Result)
                {
                    if (currentResultRow.Sequence > maxSequence)
                    {
                        resultRow = currentResultRow;
                        maxSequence = currentResultRow.Sequence;
                    }
                }

                if (resultRow == null)
                {
                    throw new Exception("Result row is null!");
                }

                // colorant set
                if (colorantSet != null)
                {
                    colorantSetBo = colorantSet;
                }
                else
                {
                    IUserState userState = ServiceLocator.ObjectFactory.Create<IUserState>();
                    // Resolving a colorant set needs a logged-in user.
                    if (userState.Principal == null)
                        throw new Exception("Colibri Principal is null!");

                    Guid folderGroupOid = userState.GetFolderAccessDefaultGroupOid(ServiceLocator.ObjectFactory.Create<IColibriLogger>());
                    Guid ingredientGroupOid = userState.GetIngredientVisibilityGroupOid(CancellationToken.None);

                    colorantSetBo = ColorantSets.GetColorantSetBo(resultRow.ColorantSet, resultRow.Industry_OID, resultRow.SubIndustry_OID, Guid.Empty, folderGroupOid, ingredientGroupOid);
                }

                // target sample
                targetSampleDs = new SampleDS();
                backingBo = new SampleBO();
                using (SampleDO sampleDo = new SampleDO())
                {
                    sampleDo.GetSample(targetSampleDs, resultRow.Target_Sample_OID);

                    if (targetSampleDs.Sample.Count > 0 && !targetSampleDs.Sample[0].IsBacking_Sample_OIDNull())
                    {
                        sampleDo.GetSample(backingBo, targetSampleDs.Sample[0].Backing_Sample_OID);
                    }
                }

                // calculation parameters
                InplaceBlobber inplaceBlobber = InplaceBlobber.Instance;
                inplaceBlobber.PreloadAllBlobs(resultRow);
                inplaceBlobber.LoadBlob(resultRow, BlobType.ResultTemplateData);
                inplaceBlobber.LoadBlob(resultRow, BlobType.ResultCalculationParameters);

                CalculationParametersBO calculationParametersBo = new CalculationParametersBO(resultRow.CalculationParameters);
                calculationParametersBOs = new List<CalculationParametersBO>();
                calculationParametersBOs.Add(calculationParametersBo);
                if (calculationParametersBo.CalculationParameters.Count > 0)
                {
                    var rowCp = calculationParametersBo.CalculationParameters[0];
                    // Each limit is taken from the row only when no value was supplied to the
                    // constructor.
                    if (double.IsNaN(deltaELimit) && !rowCp.IsMaxDeltaENull())
                        deltaELimit = rowCp.MaxDeltaE;

                    if (double.IsNaN(mi1Limit) && !rowCp.IsMaxMI1Null())
                        mi1Limit = rowCp.MaxMI1;
                    if (double.IsNaN(mi2Limit) && !rowCp.IsMaxMI2Null())
                        mi2Limit = rowCp.MaxMI2;

                    if (double.IsNaN(contrastLowerLimit) && !rowCp.IsContrastLowerLimitNull())
                        contrastLowerLimit = rowCp.ContrastLowerLimit;
                    if (double.IsNaN(contrastUpperLimit) && !rowCp.IsContrastUpperLimitNull())
                        contrastUpperLimit = rowCp.ContrastUpperLimit;
                }

                // expert system parameters
                inplaceBlobber.LoadBlob(resultRow, BlobType.ResultExpertSystemParameters);
                expertSystemParamsBo = new ExpertSystemParametersBO(resultRow.ExpertSystemParameters);

                // formulation parameters
                inplaceBlobber.LoadBlob(resultRow, BlobType.ResultFormulationParameters);
                formulationParamsBo = new FormulationParametersBO(resultRow.FormulationParameters);

                // multiple combinatorics parameters
                combinatoricsParamsBOs = new List<CombinatoricsParametersBO>();
                templateNames = new List<string>();

                inplaceBlobber.LoadBlob(resultRow, BlobType.ResultCombinatoricsParameters);
                CombinatoricsParametersBO combinatoricsParametersBo = new CombinatoricsParametersBO(resultRow.CombinatoricsParameters);

                // Solve combinatoric's issue (158355)
                combinatoricsParametersBo.SolveColorantSetConflicts(colorantSetBo);
                combinatoricsParamsBOs.Add(combinatoricsParametersBo);
                templateNames.Add(resultRow.IsNameNull() ? "" : resultRow.Name);

                // sub templates will be available only in calculation parameters from template folder
                foreach (CalculationParametersDS.SubTemplateRow subTemplateRow in calculationParametersBo.SubTemplate)
                {
                    ResultDS subResultDs = new ResultDS();
                    resultDo.GetResult(subResultDs, subTemplateRow.Template_OID);
                    // A sub-template whose result is missing is skipped entirely, which keeps the
                    // parallel lists aligned.
                    if (subResultDs.Result.Count > 0)
                    {
                        ResultDS.ResultRow subResultRow = subResultDs.Result[0];
                        InplaceBlobber.Instance.LoadBlob(subResultRow, BlobType.ResultCombinatoricsParameters);
                        CombinatoricsParametersBO subCombinatoricsParametersBo = new CombinatoricsParametersBO(subResultRow.CombinatoricsParameters);
                        subCombinatoricsParametersBo.SolveColorantSetConflicts(colorantSetBo);
                        combinatoricsParamsBOs.Add(subCombinatoricsParametersBo);

                        InplaceBlobber.Instance.LoadBlob(subResultRow, BlobType.ResultCalculationParameters);
                        CalculationParametersBO subCalculationParametersBo = new CalculationParametersBO(subResultRow.CalculationParameters);
                        calculationParametersBOs.Add(subCalculationParametersBo);
                        templateNames.Add(subResultRow.IsNameNull() ? "" : subResultRow.Name);
                    }
                }

                folderPath = RetrieveFolderPath();
            }

            /// <summary>
            /// Returns "Default" when the template row has no folder; otherwise template and result
            /// folders are loaded to resolve the folder path.
            /// </summary>
            private string RetrieveFolderPath()
            {
                // From legacy code - this could be the case for a target without industry when the catalog contains the recipe (without template)
                if (this.resultRow.IsFolder_OIDNull())
                    return "Default";

                FolderBO folderBo = new FolderBO();

                using (FolderDO folderDo = new FolderDO())
                {
                    folderDo.GetFolders(folderBo, FolderType.Template);
                    folderDo.GetFolders(folderBo, FolderType.Result);
                }
                string path = folderBo.GetFolderPath(resultRow.Folder_OID);
                return path;
            }

            #region member props

            public Guid Guid
            {
                get { return guid; }
                set { guid = value; }
            }

            public double DeltaELimit
            {
                get { return deltaELimit; }
                set { deltaELimit = value; }
            }

            public double CostLimit
            {
                get { return costLimit; }
                set { costLimit = value; }
            }

            public double ContrastLowerLimit
            {
                get { return contrastLowerLimit; }
                set { contrastLowerLimit = value; }
            }

            public double ContrastUpperLimit
            {
                get { return contrastUpperLimit; }
                set { contrastUpperLimit = value; }
            }

            public double Mi1Limit
            {
                get { return mi1Limit; }
                set { mi1Limit = value; }
            }

            public double Mi2Limit
            {
                get { return mi2Limit; }
                set { mi2Limit = value; }
            }

            #endregion member props

            #region read-only props

            internal ResultDS ResultDS
            {
                get { return resultDs; }
            }

            internal ResultDS.ResultRow ResultRow
            {
                get { return resultRow; }
            }

            internal ColorantSetBO ColorantSetBO
            {
                get { return colorantSetBo; }
            }

            internal SampleBO BackingBO
            {
                get { return backingBo; }
            }

            public SampleDS TargetSampleDS
            {
                get { return targetSampleDs; }
            }

            internal ExpertSystemParametersBO ExpertSystemParamsBO
            {
                get { return expertSystemParamsBo; }
            }

            internal FormulationParametersBO FormulationParamsBO
            {
                get { return formulationParamsBo; }
            }

            public IList<CombinatoricsParametersBO> CombinatoricsParamsBOs
            {
                get { return combinatoricsParamsBOs; }
            }

            public IList<CalculationParametersBO> CalculationParametersBOs
            {
                get { return calculationParametersBOs; }
            }

            public IList<string> TemplateNames
            {
                get { return templateNames; }
            }

            /// <summary>
            /// Valid only after LoadTemplate; before that resultRow is null.
            /// </summary>
            public string Name
            {
                get { return resultRow.Name; }
            }

            public string FolderPath
            {
                get { return folderPath; }
            }

            #endregion read-only props
        }

        /// <summary>
        /// Describes one source of targets, a single sample or a whole folder, together with the
        /// number of samples the caller expects from it.
        /// </summary>
        public class Standard
        {
            // externally settable
            private Guid guid;
            private readonly int standardType;             // samples >= 0, folders < 0 (negated folder type)

            // internal use only
            private readonly int numberOfSamples;
            private SampleBoWithAllLifeCycles sampleBoWithAllLifeCycles;

            public Standard()
            {
                guid = Guid.Empty;
                standardType = 0;
                numberOfSamples = 0;
            }

            public Standard(Guid guid, int standardType, int numberOfSamples)
            {
                this.guid = guid;
                this.standardType = standardType;
                this.numberOfSamples = numberOfSamples;
            }

            /// <summary>
            /// A non-negative type loads the sample with this OID; a negative type loads a folder
            /// tree, and when it is the negated Result folder type the targets of every recipe in
            /// that folder tree are loaded.
            /// </summary>
            internal void LoadSample()
            {
                SampleDsWithAllLifeCycles sampleDs;
                if (standardType >= 0)
                {
                    sampleDs = new SampleDsWithAllLifeCycles();
                    using (SampleDO sampleDo = new SampleDO())
                    {
                        sampleDo.GetSample(sampleDs, guid);
                    }
                }
                else
                {
                    sampleDs = -standardType == (int)FolderType.Result ? LoadAllSamplesInRecipeFolder(guid) : LoadAllSamplesInSampleFolder(guid, FolderType.GetFolderType(-standardType));
                }

                sampleBoWithAllLifeCycles = new SampleBoWithAllLifeCycles(sampleDs);
            }

            private static SampleDsWithAllLifeCycles LoadAllSamplesInSampleFolder(Guid folderGuid, FolderType type)
            {
                // We need only the active life cycles here. No need to handle also inactive or retired life cycles.
                return BusinessLayer.Samples.GetSamplesByFoldersAndSubfolders(folderGuid, type);
            }

            /// <summary>
            /// Loads the target sample of every result in the folder tree into one data set and
            /// links each to its result's folder with a new Folder_Sample row. AcceptChanges marks
            /// all loaded rows as unchanged.
            /// </summary>
            private static SampleDsWithAllLifeCycles LoadAllSamplesInRecipeFolder(Guid folderGuid)
            {
                ResultDS resultDs = BusinessLayer.Results.GetResultsByFoldersAndSubfolders(folderGuid);
                SampleDsWithAllLifeCycles loadedSampleDs = new SampleDsWithAllLifeCycles();
                foreach (ResultDS.ResultRow resultRow in resultDs.Result)
                {
                    using (SampleDO sampleDo = new SampleDO())
                    {
                        sampleDo.GetSample(loadedSampleDs, resultRow.Target_Sample_OID);
                    }

                    SampleDS.SampleRow sampleRow = loadedSampleDs.Sample.FindBySample_OID(resultRow.Target_Sample_OID);
                    loadedSampleDs.Folder_Sample.AddFolder_SampleRow(SequentialGuidCreator.NewGuid(), resultRow.Folder_OID, sampleRow);
                }

                loadedSampleDs.AcceptChanges();
                return loadedSampleDs;
            }

            #region member props

            public Guid Guid
            {
                get { return guid; }
                set { guid = value; }
            }

            public int StandardType
            {
                get { return standardType; }
            }

            public int NumberOfSamples
            {
                get { return numberOfSamples; }
            }

            #endregion member props

            /// <summary>
            /// Sums the declared counts, not the samples actually loaded.
            /// </summary>
            static public int TotalNumberOfSamples(IEnumerable<Standard> standards)
            {
                return standards.Sum(standard => standard.numberOfSamples);
            }

            /// <summary>
            /// Returns the i-th sample when archived and historised ones are excluded, as its own
            /// SampleBO with Lab values and preview computed; throws when i is outside that set.
            /// </summary>
            public SampleBO GetSample(int i)
            {
                // Spectrally unique => First of multiple life cycles in any status considered. One sample with single life cycle can be considered.
                // ToArray(): Necessary as intermediate step to be able to apply ElementAtOrDefault later.
                Guid sampleOid = sampleBoWithAllLifeCycles.GetWithoutArchivedAndHistorized().ToArray().ElementAtOrDefault(i)?.Sample_OID ?? Guid.Empty;
                if (sampleOid == Guid.Empty)
                    throw new Exception($"Could not load sample at '{i}'.");

                var sampleDs = sampleBoWithAllLifeCycles.SelectSamples_BySample_OID(new[] { sampleOid });

                SampleBO result = new SampleBO(sampleDs);
                result.CalculateLabAndColorPreview(true);

                return result;
            }
        }

        /// <summary>
        /// Snapshot of a failed target's preview, name, OID and type for display.
        /// </summary>
        public class NotMatchedStandard
        {
            public NotMatchedStandard(string colorPreview, string name, Guid oid, int sampleType)
            {
                ColorPreview = colorPreview;
                Name = name;
                Oid = oid;
                SampleType = sampleType;
            }

            public string ColorPreview { get; }
            public string Name { get; }
            public Guid Oid { get; }
            public int SampleType { get; }
        }

        public class RecipeCalculatedEventArgs : EventArgs
        {
            private readonly CalculationResult calculationResult;

            public RecipeCalculatedEventArgs(CalculationResult calculationResult)
            {
                this.calculationResult = calculationResult;
            }

            public CalculationResult CalculationResult
            {
                get { return calculationResult; }
            }
        }

        /// <summary>
        /// Either a good recipe with its summary, template, sub-template index and delta E, or,
        /// through the one-argument constructor, a failure that only carries the target.
        /// </summary>
        public class CalculationResult
        {
            private SampleBO theRecipe;
            private SampleBO standard;
            private RecipeSummaryDS recipeSummary;
            private Template template;
            private int subTemplateIndex;
            private double deltaE;
            private string recipePathAndName;

            public CalculationResult()
            {
                theRecipe = null;
                recipeSummary = null;
                template = null;
                deltaE = 0;
                recipePathAndName = null;
            }

            public CalculationResult(SampleBO theRecipe, SampleBO standard, RecipeSummaryDS recipeSummary, Template template, int subTemplateIndex, double deltaE)
            {
                this.theRecipe = theRecipe;
                this.standard = standard;
                this.recipeSummary = recipeSummary;
                this.template = template;
                this.subTemplateIndex = subTemplateIndex;
                this.deltaE = deltaE;
            }

            public CalculationResult(SampleBO standard)
            {
                this.theRecipe = null;
                this.standard = standard;
                this.recipeSummary = null;
                this.template = null;
                this.subTemplateIndex = 0;
                this.deltaE = 0;
            }

            /// <summary>
            /// Lower is better; needs a successful result because it reads template and recipe. A
            /// cost limit that is NaN or below 1 becomes 1, and a NaN or near-zero delta E limit
            /// makes the delta E term a constant 1. For example costVsQuality 30, price 8, cost
            /// limit 20, delta E 0.5 and limit 1 give 0.7 * 40 + 0.3 * 50 = 43.
            /// </summary>
            public double GetResultQualityIndex(int costVsQuality)
            {
                double costLimit = ((double.IsNaN(template.CostLimit)) || (template.CostLimit < 1d)) ? 1.0d : template.CostLimit;
                double costFactor = ((double)theRecipe.Sample[0].Price / costLimit) * 100.0d;

                double deltaELimit = ((double.IsNaN(template.DeltaELimit)) || (template.DeltaELimit < 0.00001)) ? 1.0d : deltaE / template.DeltaELimit * 100.0d;
                return (((100 - costVsQuality) / 100.0d) * costFactor) + ((costVsQuality / 100.0d) * deltaELimit);
            }

            public SampleBO TheRecipe
            {
                get { return theRecipe; }
                set { theRecipe = value; }
            }

            public RecipeSummaryDS RecipeSummary
            {
                get { return recipeSummary; }
                set { recipeSummary = value; }
            }

            public Template Template
            {
                get { return template; }
                set { template = value; }
            }

            public int SubTemplateIndex
            {
                get { return subTemplateIndex; }
                set { subTemplateIndex = value; }
            }

            public double DeltaE
            {
                get { return deltaE; }
                set { deltaE = value; }
            }

            public string RecipePathAndName
            {
                get { return recipePathAndName; }
                set { recipePathAndName = value; }
            }

            public SampleBO Standard
            {
                get
                {
                    return standard;
                }
                set
                {
                    standard = value;
                }
            }
        }

        /// <summary>
        /// Worker with its own matcher, scratch target, scratch colorant set and good-recipe list,
        /// so templates can be applied without interfering with other workers. It starts running
        /// inside its constructor and loops until cancelled.
        /// </summary>
        public class BackgroundCalculator : BackgroundWorker
        {
            private readonly BatchRecipeCalculator batchRecipeCalculator;
            private readonly Queue<SampleBO> inputQueue;
            readonly Dictionary<Guid, int> numberOfRetriesPerSample;
            readonly int threadNumber;
            private Thread workerThread;

            private readonly IColormatch colormatch;
            private readonly TargetBO tempTargetBo;
            private readonly ColorantSetBO tempColorantSetBo;
            private readonly IList<CalculationResult> goodRecipes;

            /// <summary>
            /// RunWorkerAsync is called at the end of the constructor, so the completion handler is
            /// attached by the caller only after the loop has started.
            /// </summary>
            public BackgroundCalculator(BatchRecipeCalculator batchRecipeCalculator, Queue<SampleBO> inputQueue, Dictionary<Guid, int> numberOfRetriesPerSample, int threadNumber)
            {
                this.batchRecipeCalculator = batchRecipeCalculator;
                this.inputQueue = inputQueue;
                this.numberOfRetriesPerSample = numberOfRetriesPerSample;
                this.threadNumber = threadNumber;
                WorkerSupportsCancellation = true;
                colormatch = ServiceLocator.ObjectFactory.Create<IColormatch>();
                tempTargetBo = new TargetBO();
                tempColorantSetBo = new ColorantSetBO();
                goodRecipes = new List<CalculationResult>();
                DoWork += BackgroundCalculator_DoWork;
                RunWorkerAsync();
            }

            /// <summary>
            /// Loops until cancellation: waits at the pause gate, takes one target under the queue
            /// lock, clears the scratch state and runs CalcOneRecipe, or sleeps 200 ms when the
            /// queue is empty. A normal exit sets Cancel and a null Result; any escaped exception
            /// becomes the Result, which makes the completion handler start a replacement.
            /// </summary>
            protected void BackgroundCalculator_DoWork(object sender, DoWorkEventArgs evtArgs)
            {
                try
                {
                    // Stored so DestroyBackgroundCalculators can interrupt this thread while it
                    // sleeps or waits.
                    workerThread = Thread.CurrentThread;

                    workerThread.Priority = ThreadPriority.BelowNormal;
                    if (workerThread.Name == null) workerThread.Name = "Background Recipe Calculator #" + threadNumber + "-" + DateTime.Now;
                    Thread.Sleep(0);

                    while ((!CancellationPending) && (batchRecipeCalculator.backgroundCalculators != null))
                    {
                        // check if execution is suspended
                        Mutex suspendMutex = batchRecipeCalculator.SuspendMutex;
                        if (suspendMutex != null)
                        {
                            suspendMutex.WaitOne();
                            suspendMutex.ReleaseMutex();
                        }

                        SampleBO sampleBo = null;
                        lock (inputQueue)
                        {
                            if (inputQueue.Count > 0)
                            {
                                sampleBo = inputQueue.Dequeue();
                            }
                        }

                        if (batchRecipeCalculator.backgroundCalculators != null && sampleBo != null)
                        {
                            // Scratch target and good recipes are cleared per target so nothing
                            // carries over from the previous one.
                            tempTargetBo.Clear();
                            goodRecipes.Clear();                           
                            long startTicks = DateTime.Now.Ticks;

                            try
                            {
                                batchRecipeCalculator.CalcOneRecipe(sampleBo, this, false);
                            }
                            catch
                            {
                                // Retry rule: the first failure stores 1 and requeues, further
                                // failures requeue and increment while the stored count is at most
                                // 3, and once it exceeds 3 the target is reported as an error. A
                                // target is thus tried up to five times. The rethrow then ends
                                // this worker so it gets replaced.
                                lock (batchRecipeCalculator.errorReportLock)
                                {
                                    if (numberOfRetriesPerSample.ContainsKey(sampleBo.Sample[0].Sample_OID))
                                    {
                                        int retries = numberOfRetriesPerSample[sampleBo.Sample[0].Sample_OID];
                                        if (retries > 3)
                                        {
                                            batchRecipeCalculator.AddNotMatchedStandard(sampleBo, true);
                                        }
                                        else
                                        {
                                            // The requeue happens inside errorReportLock and
                                            // under the inputQueue lock that the producer and the
                                            // other workers use.
                                            lock (inputQueue)
                                                inputQueue.Enqueue(sampleBo);
                                            numberOfRetriesPerSample[sampleBo.Sample[0].Sample_OID] = ++retries;
                                        }
                                    }
                                    else
                                    {
                                        numberOfRetriesPerSample.Add(sampleBo.Sample[0].Sample_OID, 1);
                                        lock (inputQueue)
                                            inputQueue.Enqueue(sampleBo);
                                    }
                                }
                                throw;
                            }

                            long calcTicks = DateTime.Now.Ticks - startTicks;
                            Log.Debug("Time to calculate this recipe: " + (calcTicks / 10000) + "ms");
                        }
                        else
                        {
                            // Idle workers log and sleep 200 ms before looking at the queue again.
                            Log.Debug("I'm out of work: " + workerThread.Name);
                            Thread.Sleep(200);
                        }
                    }

                    // Setting Cancel marks the completion as cancelled, which the completion
                    // handler ignores.
                    evtArgs.Cancel = true;
                    evtArgs.Result = null;
                }
                catch (Exception exception)
                {
                    Log.Error(exception.Message);
                    Log.Error(exception.StackTrace);
                    evtArgs.Result = exception;
                }
            }

            /// <summary>
            /// Null until the worker's loop has started.
            /// </summary>
            public Thread WorkerThread
            {
                get { return workerThread; }
            }

            internal IColormatch Colormatch
            {
                get { return colormatch; }
            }

            internal TargetBO TempTargetBO
            {
                get { return tempTargetBo; }
            }

            public ColorantSetBO TempColorantSetBO
            {
                get { return tempColorantSetBo; }
            }

            internal IList<CalculationResult> GoodRecipes
            {
                get { return goodRecipes; }
            }
        }
		
        public delegate void RecipeCalculatedEventHandler(object sender, RecipeCalculatedEventArgs recipeCalculatedEventArgs);

        #endregion Nested Types

        /// <summary>
        /// Dictionary key that compares spectrum conditions rows by value over every column after
        /// the first, so rows with identical conditions map to one cached OID.
        /// </summary>
        private class SpectrumConditionsCacheEntry
        {
            /// <summary>
            /// Column count taken once from a fresh data set's schema and used for every comparison
            /// and hash.
            /// </summary>
            private static readonly int NumberOfScColumns = new SampleDS().SpectrumConditions.Columns.Count;

            private readonly SampleDS.SpectrumConditionsRow spectrumConditionsRow;

            public SpectrumConditionsCacheEntry(SampleDS.SpectrumConditionsRow spectrumConditionsRow)
            {
                this.spectrumConditionsRow = spectrumConditionsRow;
            }

            #region standards
            /// <summary>
            /// Equal only if every compared column is equal by Equals, with null matching only
            /// null.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (ReferenceEquals(this, obj))
                    return true;

                SpectrumConditionsCacheEntry right = obj as SpectrumConditionsCacheEntry;
                if (right == null)
                    return false;

                for (int c = 1; c < NumberOfScColumns; c++)
                {
                    if (spectrumConditionsRow[c] == null)
                    {
                        if (right.spectrumConditionsRow[c] != null)
                            return false;
                    }
                    else
                    {
                        if (!spectrumConditionsRow[c].Equals(right.spectrumConditionsRow[c]))
                            return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Sums the column hashes, using the column index for null columns, so entries equal
            /// under Equals always get equal hashes; the sum wraps on overflow in the default
            /// unchecked context.
            /// </summary>
            public override int GetHashCode()
            {
                int hash = 0;
                for (int c = 1; c < NumberOfScColumns; c++)
                {
                    if (spectrumConditionsRow[c] == null)
                    {
                        hash += c;
                    }
                    else
                    {
                        hash += spectrumConditionsRow[c].GetHashCode();
                    }
                }
                return hash;
            }

            /// <summary>
            /// Imports the row into a new standalone table so the key no longer depends on the
            /// sample data set it came from.
            /// </summary>
            public SpectrumConditionsCacheEntry DeepClone()
            {
                var sot = new SampleDS.SpectrumConditionsDataTable();
                sot.ImportRow(spectrumConditionsRow);
                return new SpectrumConditionsCacheEntry(sot[0]);
            }

            #endregion
        }
    }
}
