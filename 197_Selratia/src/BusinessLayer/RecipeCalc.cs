/*
 * Runs colour recipe calculations on background threads and holds their outcome for callers that
 * poll or get called back. A calculation either computes first-shot recipes from a template and a
 * standard, or, when a recipe OID for correction is given, computes a correction from the measured
 * physical samples of an existing result. Each constructor stores its settings, registers the
 * instance in the static RecipeCalculations registry and calls StartThread. StartThread launches a
 * worker only while fewer than maxRecipeCalc threads are registered and the instance is in the
 * Calculating state. When a worker ends, CalculationFinished raises the instance callback, frees
 * the thread slot and starts any registered instances still waiting in Calculating. Dispose
 * removes the instance from both registries and cancels its worker; CalculatedResult and
 * CalculatedResultList build result rows lazily from the template and the calculated summary.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Colorimetry;
using Selratia.Data.ColorantSet;
using Selratia.Data.Recipe;
using Selratia.Domain.Constants;
using Selratia.Domain.Exceptions;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using log4net;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.Biz.Recipe;
using Selratia.Biz.Temporary;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Localization.Abstractions;
using Selratia.Biz.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.BusinessLayer
{
    public class RecipeCalc : IDisposable
    {
        /// <summary>
        /// One logger shared by all instances and worker threads; every caught calculation error is
        /// written here before being turned into an Error state.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(RecipeCalc));

        /// <summary>
        /// Replaced in CalculateFirstShot by the Result_OID of the loaded template row, so after a
        /// first shot it always matches TemplateDs.
        /// </summary>
        private Guid templateOid;
        private SampleBO standard;
        /// <summary>
        /// A NaN or negative value means no override: SetUpCalculationParameters then writes the
        /// template's own MaxDeltaE back instead.
        /// </summary>
        private double limitdEMax;
        /// <summary>
        /// Upper bound on the best recipe's MetamericIndex1 for GoodRecipe; for example, a best
        /// score of 2.4 is at most 3 and counts as good.
        /// </summary>
        private const double MaxDeltaEGreen = 3;
        /// <summary>
        /// Upper bound for GreyRecipe; a best score of 4.2 is above 3 but at most 5 and becomes
        /// grey, while 5.1 becomes BadRecipe.
        /// </summary>
        private const double MaxDeltaEYellow = 5;
        /// <summary>
        /// Template result set; when null at the start of CalculateFirstShot it is loaded from the
        /// database by templateOid.
        /// </summary>
        private ResultDS templateDs;
        /// <summary>
        /// Result set of the recipe being corrected, filled by the correction constructor, which
        /// also appends a new row to it.
        /// </summary>
        private ResultBO resultBoToCorrect;
        /// <summary>
        /// A single-sample copy of the merged recipe whose summary row has the lowest Index; Passed
        /// compares it against the standard.
        /// </summary>
        private SampleBO bestCalculatedRecipe;
        /// <summary>
        /// The target the recipes are computed for; it is replaced by a corrected copy when the
        /// render correction type is Instrument or Concentrate.
        /// </summary>
        private SampleBO targetBo;
        /// <summary>
        /// Summary rows of all strips merged together; CreateResult and CreateResultList read the
        /// combinatorics XML of its first row.
        /// </summary>
        private RecipeSummaryDS calculatedRecipeSummary;
        /// <summary>
        /// Overwritten by every constructor, so the initial value only applies before construction
        /// finishes.
        /// </summary>
        private FeasibilityResult feasibilityResult = FeasibilityResult.Calculating;
        private FormulationParametersBO formulationParametersBo;
        private SampleBO correctedRecipe;
        private RecipeSummaryBO correctedRecipeSummary;
        /// <summary>
        /// Key of this instance in both static registries; created once so Dispose and
        /// CalculationFinished refer to the same entries.
        /// </summary>
        private readonly Guid recipeCalcOid = SequentialGuidCreator.NewGuid();
        /// <summary>
        /// When true, SetUpCalculationParameters copies the template's recipe count into
        /// NumberOfRecipes; when false the template is overwritten with NumberOfRecipes.
        /// </summary>
        private bool takeNumberOfRecipesFromTemplate = true;
        /// <summary>
        /// Zero is read through the NumberOfRecipes property as one recipe.
        /// </summary>
        private int numberOfRecipes = 0;
        /// <summary>
        /// A non-empty value replaces the illuminant of light slot 0 in the main calculation
        /// parameters; empty keeps the template's value.
        /// </summary>
        private string refIlluminant = string.Empty;
        /// <summary>
        /// A non-empty value goes into light slot 1 and switches on ShowMetamerism1.
        /// </summary>
        private string m1Illuminant = string.Empty;
        /// <summary>
        /// A non-empty value goes into light slot 2 and switches on ShowMetamerism2.
        /// </summary>
        private string m2Illuminant = string.Empty;
        /// <summary>
        /// A non-empty value goes into light slot 3 and switches on ShowMetamerism3.
        /// </summary>
        private string m3Illuminant = string.Empty;

        /// <summary>
        /// Null until a first shot completes; then either the merged and cut recipe list or an
        /// empty SampleBO when no recipe remained.
        /// </summary>
        private SampleBO recipes;
        /// <summary>
        /// Built on first access to CalculatedResult; Passed reports FAILED while it is still null.
        /// </summary>
        private IRecipeResult calculatedResult;
        private List<ResultBO> calculatedResultList;
        /// <summary>
        /// Worker threads in flight, keyed by RecipeCalcOid; its size is the concurrency count
        /// checked by AcceptCalculation, and all access locks on the dictionary itself.
        /// </summary>
        private static IDictionary<Guid, RecipeCalculationDataParams> RecipeCalculationThreads = new Dictionary<Guid, RecipeCalculationDataParams>();
        /// <summary>
        /// Every live instance, running or waiting; CalculationFinished scans it to start instances
        /// still in the Calculating state, and entries leave only through RemoveRecipeCalc.
        /// </summary>
        static IDictionary<Guid, RecipeCalc> RecipeCalculations = new Dictionary<Guid, RecipeCalc>();
        /// <summary>
        /// Cap on concurrently registered worker threads; with 10 entries AcceptCalculation turns
        /// false and new calculations wait.
        /// </summary>
        private static int maxRecipeCalc = 10;

        /// <summary>
        /// Set on failure; for most exceptions it carries the message followed by the full
        /// exception text.
        /// </summary>
        private string errorMessage;

        /// <summary>
        /// The value -2 acts as the marker for no override: SetUpCalculationParameters only writes
        /// DeltaType when the field holds something else.
        /// </summary>
        private DELTA_TYPE deltaType = (DELTA_TYPE)(-2);

        /// <summary>
        /// ScientificEngineModel.Na means the template's engine model is kept.
        /// </summary>
        private ScientificEngineModel scientificEngineModel;

        /// <summary>
        /// Per-instance callback raised by FireCalculationFinishedEvent on the worker thread after
        /// the calculation ends, whatever its outcome.
        /// </summary>
        private EventHandler onCalculationFinished;

        /// <summary>
        /// Each offset left at NaN keeps the value stored on the template's target; any other value
        /// replaces it in SetUpTarget.
        /// </summary>
        private double offsetL = double.NaN;
        private double offseta = double.NaN;
        private double offsetb = double.NaN;
        private double offsetC = double.NaN;
        private double offseth = double.NaN;
        private double offsetGloss = double.NaN;

        /// <summary>
        /// Each non-empty code makes the matching ingredient of the corresponding type the only
        /// mandatory one of that type in SetUpCombinatoricsParameters.
        /// </summary>
        private string mandatoryBinderProductCode = string.Empty;
        private string mandatoryBlackProductCode = string.Empty;
        private string mandatoryWhiteProductCode = string.Empty;
        private string mandatoryEffectPigProductCode = string.Empty;

        /// <summary>
        /// Unchanged leaves the pot flags of the template's ingredients untouched.
        /// </summary>
        private PotSelection colorantsPotSelection = PotSelection.Unchanged;

        /// <summary>
        /// A fixed pigment load takes precedence over the lower and upper limits; NaN means not
        /// set.
        /// </summary>
        private double pigmentLoadFixed = double.NaN;
        /// <summary>
        /// The range is only applied when both lower and upper limits are numbers.
        /// </summary>
        private double pigmentLoadLowerLimit = double.NaN;
        private double pigmentLoadUpperLimit = double.NaN;

        /// <summary>
        /// A non-empty OID sends Calculate down the correction path instead of the first shot.
        /// </summary>
        private readonly Guid recipeOidForCorrection = Guid.Empty;
        /// <summary>
        /// Expert group and option names as key/value pairs; when not null,
        /// ExpertSystemParametersBo builds its parameters from them instead of using the
        /// template's.
        /// </summary>
        private readonly KeyValuePair<string, string>[] expertSystem;
        /// <summary>
        /// When true, SetUpTarget does not take contrast from the standard's over-black
        /// measurement.
        /// </summary>
        private readonly bool ignoreOverBlackMeas;

        /// <summary>
        /// Class for backward compatibility
        /// </summary>
        /// <param name="templateOid"></param>
        /// <param name="standard"></param>
        /// <param name="templateDs"></param>
        public RecipeCalc(Guid templateOid, SampleBO standard, ResultDS templateDs)
            : this(templateOid, standard, templateDs, null)
        {
        }

        /// <summary>
        /// Class for backward compatibility
        /// </summary>
        /// <param name="templateOid"></param>
        /// <param name="standard"></param>
        /// <param name="templateDs"></param>
        public RecipeCalc(Guid templateOid, SampleBO standard, ResultDS templateDs, EventHandler onCalculationFinished)
            : this(templateOid, standard, templateDs, onCalculationFinished, true, null, double.NaN, double.NaN, double.NaN, double.NaN, Guid.Empty, false, null)
        {   
        }

        /// <summary>
        /// NaN or a value of zero or less means the thickness is derived in SetUpTarget from the
        /// standard or the previous target.
        /// </summary>
        private readonly double thickness;
        /// <summary>
        /// NaN or a negative value means contrast is derived from the standard's measurements in
        /// SetUpTarget.
        /// </summary>
        private readonly double contrast;
        /// <summary>
        /// Used only when it is a number of zero or more; otherwise the previous target's titer is
        /// kept.
        /// </summary>
        readonly double titer;

        /// <summary>
        /// Correction
        /// </summary>
        /// <param name="recipeOidForCorrection"></param>
        /// <param name="physicalSampleOid"></param>
        public RecipeCalc(Guid recipeOidForCorrection, Guid physicalSampleOid)
            : this(Guid.Empty, null, null, null, false, null, double.NaN, double.NaN, double.NaN, double.NaN, recipeOidForCorrection, false, null)
        {
            // read target OID from latest entry of target result set and physical OID if present
            ResultDS resultToCorrect = Results.GetResult(recipeOidForCorrection);
            // The newest row of the result set holds the target, physical and predicted samples of
            // the latest correction round.
            ResultDS.ResultRow lastRow = resultToCorrect.Result.LastOrDefault();

            SampleBO previousTargetBo = null;
            SampleBO previousPhysicalBo = null;
            SampleBO previousPredictedBo = null;
            // An empty result set cannot be corrected, so construction fails before anything is
            // saved.
            if (lastRow == null)
            {
                throw new Exception(@"Last row is null!");
            }
            // Each sample OID column may be null, so only the present ones are loaded.
            if (!lastRow.IsTarget_Sample_OIDNull())
            {
                previousTargetBo = Samples.GetSample(lastRow.Target_Sample_OID);
            }
            if (!lastRow.IsPhysical_Sample_OIDNull())
            {
                previousPhysicalBo = Samples.GetSample(lastRow.Physical_Sample_OID);
            }
            if (!lastRow.IsPredicted_Sample_OIDNull())
            {
                previousPredictedBo = Samples.GetSample(lastRow.Predicted_Sample_OID);
            }
            // The target is required because its backing sample and thickness are copied onto the
            // new physical sample.
            if (previousTargetBo == null)
            {
                throw new Exception(@"Target is null!");
            }
            SampleBO standardBo = Samples.GetSample(previousTargetBo.Sample[0].Backing_Sample_OID);

            // The chained constructor passes startCalculationImmediately as false, so the state is
            // NotYetStarted and StartThread has not launched a worker for this instance.
            ResultBoToCorrect = new ResultBO(resultToCorrect);
            PredictedBo = previousPredictedBo;
            PhysicalBo = previousPhysicalBo;
            TargetBo = previousTargetBo;
            // A new row is appended for this correction round; its physical and predicted sample
            // OIDs are filled below.
            ResultDS.ResultRow newRow = ResultBoToCorrect.AddNewRow();
            // The measured physical sample is cloned so the stored original is not changed, then
            // given the target's backing and thickness.
            ISample physicalSample = ColibriBusinessObjectFactory.GetSampleIfExists(physicalSampleOid).Clone();
            physicalSample.SampleRow.Backing_Sample_OID = TargetBo.Sample[0].Backing_Sample_OID;
            physicalSample.Thickness = previousTargetBo.Sample[0].Thickness;
            SampleBO previousBoSample = PredictedBo;

            // The new physical sample takes the solid recipe of the previous prediction, because
            // that is the recipe that was actually mixed and measured.
            PhysicalBo = new SampleBO(physicalSample.SampleDS);
            PhysicalBo.CopySolidRecipeFrom(previousBoSample);
            // Fresh GUIDs make the physical sample save as new rows instead of overwriting the
            // cloned one.
            PhysicalBo.CreateNewGuids();

            // The predicted sample starts as a copy of the physical one, with its own GUIDs, and
            // is marked as calculated.
            PredictedBo = new SampleBO(PhysicalBo);
            PredictedBo.CreateNewGuids();
            PredictedBo.Sample[0].SampleType = (int)SAMPLE_TYPE.Calculated;

            newRow.Physical_Sample_OID = PhysicalBo.Sample[0].Sample_OID;
            newRow.Predicted_Sample_OID = PredictedBo.Sample[0].Sample_OID;

            // Samples are saved before the result set, so the new row refers to samples that
            // already exist.
            Samples.SaveSamples(new SampleBO[] { PhysicalBo, PredictedBo });
            Results.SaveResults(ResultBoToCorrect);
        }

        /// <summary>
        /// Stores all settings, chooses the start state, registers the instance and tries to start
        /// its worker before returning; a NaN or empty argument means no override for the matching
        /// setting.
        /// </summary>
        public RecipeCalc(Guid templateOid, SampleBO standard, ResultDS templateDs, EventHandler onCalculationFinished, bool startCalculationImmediately, KeyValuePair<string, string>[] expertSystem,
            double thickness, double contrast, double limitdEMax, double titer, Guid recipeOidForCorrection, bool ignoreOverBlackMeasOfStandard, System.Guid? ingredientCombiExcludeListOid)
        {
            this.ingredientCombiExcludeListOid = ingredientCombiExcludeListOid;
            this.templateOid = templateOid;
            this.standard = standard;
            this.TemplateDs = templateDs;
            this.onCalculationFinished = onCalculationFinished;
            this.expertSystem = expertSystem;
            this.thickness = thickness;
            this.contrast = contrast;
            this.limitdEMax = limitdEMax;
            this.titer = titer;
            this.recipeOidForCorrection = recipeOidForCorrection;
            ignoreOverBlackMeas = ignoreOverBlackMeasOfStandard;

            // With startCalculationImmediately false the instance is registered but StartThread
            // skips it; it only starts later if FeasibilityResult is set to Calculating and
            // another calculation's CalculationFinished then finds it.
            feasibilityResult = startCalculationImmediately ? FeasibilityResult.Calculating : FeasibilityResult.NotYetStarted;

            // Registration happens before StartThread so CalculationFinished can find and restart
            // this instance if no thread slot is free now.
            lock (RecipeCalculations)
            {
                RecipeCalculations.Add(recipeCalcOid, this);
            }

            StartThread(this);
        }

        /// <summary>
        /// When set, its first four entries at most replace the illuminants of the template's light
        /// slots in CalculateFirstShot; extra entries are ignored.
        /// </summary>
        public string[] Illuminants { get; set; }

        /// <summary>
        /// Launches a worker only when the cap allows and the instance is in Calculating; an
        /// instance that fails the check stays waiting in RecipeCalculations and is retried by
        /// CalculationFinished.
        /// </summary>
        private static void StartThread(RecipeCalc recipeCalc)
        {
            if (AcceptCalculation && recipeCalc.FeasibilityResult == FeasibilityResult.Calculating)
            {
                lock (RecipeCalculationThreads)
                {
                    // prüfen ob Kalkulation mit GUID bereits läuft
                    if (!RecipeCalculationThreads.ContainsKey(recipeCalc.RecipeCalcOid))
                    {
                        // ansonsten neunen Kalk-Thread fertigmachen
                        Thread calulationThread =
                            new Thread(new ParameterizedThreadStart(recipeCalc.Calculate))
                            {
                                Name = "CalculateRecipe",
                                Priority = ThreadPriority.BelowNormal,
                                IsBackground = true
                            };

                        // und parameter inlusive CalculationFinsished-Callback initialisieren
                        var recipeCalculationDataParams = new RecipeCalculationDataParams()
                        {
                            CalculationFinished = new EventHandler(CalculationFinished)
                        };
                        // Start and Add happen under the same lock; a worker that ends at once
                        // blocks in RemoveRecipeCalcThread until the entry exists, so its removal
                        // finds it.
                        calulationThread.Start(recipeCalculationDataParams);

                        RecipeCalculationThreads.Add(recipeCalc.RecipeCalcOid, recipeCalculationDataParams);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the instance first, so CalculationFinished no longer restarts it, then cancels
        /// and unregisters any worker it still has.
        /// </summary>
        public static void RemoveRecipeCalc(Guid oid)
        {
            // instanzcontainer aus RecipeCalculations löschen
            lock (RecipeCalculations)
            {
                if (RecipeCalculations.ContainsKey(oid))
                {
                    RecipeCalculations.Remove(oid);
                }
            }

            // evtl. entsprechende kalkulation canceln (ist passiert wenn CalculationFinished beim client nicht mehr gerufen werden kann, weil dessen Instanz schon in den Untiefen des Servers den Tod gefunden hat
            RemoveRecipeCalcThread(oid);
        }

        /// <summary>
        /// Cancelling only sets the token; the worker checks it between steps and returns early,
        /// with the finally block in Calculate still raising the callback.
        /// </summary>
        private static void RemoveRecipeCalcThread(Guid oid)
        {
            lock (RecipeCalculationThreads)
            {
                if (RecipeCalculationThreads.ContainsKey(oid))
                {
                    RecipeCalculationDataParams calcParms = RecipeCalculationThreads[oid];

                    try
                    {
                        // Any exception from Cancel, such as one from a token source already
                        // disposed by Calculate, is ignored so the entry is still removed.
                        calcParms.CancellationTokenSource.Cancel();
                    }
                    catch { }

                    RecipeCalculationThreads.Remove(oid);
                }
            }

        }

        /// <summary>
        /// Called on the worker thread with the finished RecipeCalc as sender; it raises the
        /// instance callback, frees the slot and then offers free slots to waiting instances.
        /// </summary>
        public static void CalculationFinished(object sender, EventArgs args)
        {
            RecipeCalc finishedCalc = (RecipeCalc)sender;
            finishedCalc.FireCalculationFinishedEvent();
            RemoveRecipeCalcThread(finishedCalc.RecipeCalcOid);

            // wartende Kalkulationen starten
            lock (RecipeCalculations)
            {
                // Running instances are in Unknown, not Calculating, so only waiting ones are
                // started; StartThread rechecks the cap each time, so with 9 threads after removal
                // and three waiting, only the first waiting one starts.
                foreach (RecipeCalc waitingCalc in RecipeCalculations.Values)
                {
                    if (waitingCalc.FeasibilityResult == FeasibilityResult.Calculating)
                    {
                        // StartThread takes the thread lock while the instance lock is held, so
                        // both locks nest in this order here.
                        StartThread(waitingCalc);
                    }
                }
            }
        }

        /// <summary>
        /// The callback gets null event arguments, unlike the finished handler passed to the
        /// worker.
        /// </summary>
        private void FireCalculationFinishedEvent()
        {
            if (onCalculationFinished != null)
            {
                onCalculationFinished.Invoke(this, null);
            }
        }

        public Guid RecipeCalcOid
        {
            get { return recipeCalcOid; }
        }

        /// <summary>
        /// True while fewer than maxRecipeCalc workers are registered; for example 10 registered
        /// threads give false.
        /// </summary>
        public static bool AcceptCalculation
        {
            get { return RecipeCalcThreadsCount < maxRecipeCalc; }
        }

        public static int RecipeCalcThreadsCount
        {
            get { return RecipeCalculationThreads.Count; }
        }

        /// <summary>
        /// Hauptfunktion zur Kalkulation, die global an den CalcParamsDialog übergeben bzw. mit args aufgerufen wird
        /// 
        /// zum Lange-Warte-Terminator-Mechanismus (Abbrechen der Kalkulation, wenn wir nicht mehr interessiert sind.
        /// Nach Abbruch im Client hilft reines Timeout-Schließen nicht:
        /// http://stackoverflow.com/questions/4570889/got-timeoutexception-how-to-cancel-wcf-service-operations-executing-to-avoid-e
        /// wobei die Terminator-Lösung nicht möglich ist, da der Client den erfolglosen WCF-Aufruf nicht terminieren kann.
        /// 
        /// Die Timeout-Schließ-Lösung auf dem Client kann man vergessen, da das Problem auf dem Unterbrechen des WCF-Aufrufs
        /// beruht, der wiederum einen Lock auf dem Server-Objekt verursacht (WCF schützt Server-Objektinstanz vor zusätzlichen
        /// Aufrufen solange der aktuelle läuft)
        /// </summary>
        /// <param name="obj"></param>
        private void Calculate(object obj)
        {
            // The parameter object carries the static finished handler and this worker's own
            // cancellation source.
            RecipeCalculationDataParams calcParms = obj as RecipeCalculationDataParams;
            EventHandler callback = calcParms.CalculationFinished;
            CancellationTokenSource cancellationTokenSource = calcParms.CancellationTokenSource;
            // Unknown marks the instance as running, so IsCalculationFinished stays false and
            // CalculationFinished does not start it a second time.
            feasibilityResult = FeasibilityResult.Unknown;

            try
            {
                // The correction path catches its own exceptions inside Correct, so only the first
                // shot can pass exceptions on to the handlers below.
                if (recipeOidForCorrection != Guid.Empty)
                {
                    Correct(cancellationTokenSource.Token);
                }
                else
                {
                    CalculateFirstShot(cancellationTokenSource.Token);
                }
            }
            catch (ExpertSystemNotFoundException e)
            {
                // Expert system errors keep only their message, which already holds the list of
                // unknown group and option names.
                Log.Error(e.Message, e);
                errorMessage = e.Message;
                feasibilityResult = FeasibilityResult.Error;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                // Other failures store the message plus the full exception text.
                errorMessage = e.Message + Environment.NewLine + e;
                feasibilityResult = FeasibilityResult.Error;
            }
            finally
            {
                // The callback runs on success, failure and cancellation alike, so the thread slot
                // is always freed and waiting calculations can start.
                if (callback != null)
                {
                    callback.Invoke(this, EventArgs.Empty);
                }
                // The token source is disposed after the callback, which has already removed its
                // registry entry.
                cancellationTokenSource.Dispose();
            }
        }

        /// <summary>
        /// Clears earlier results, loads the template and its parameter blobs, prepares the target,
        /// computes recipes for the template and each sub-template, filters, ranks and cuts the
        /// merged list, then costs the recipes and grades the best one. A cancellation returns
        /// early and leaves the state unchanged, which is Unknown when run through Calculate.
        /// </summary>
        public void CalculateFirstShot(CancellationToken cancellationToken)
        {
            recipes = null;
            bestCalculatedRecipe = null;
            calculatedRecipeSummary = null;
            calculatedResult = null;

            // The template is loaded here only when the constructor got no data set.
            if (TemplateDs == null)
            {
                using (var templateDo = new Template())
                {
                    TemplateDs = templateDo.GetTemplate(templateOid);
                }
            }

            templateOid = TemplateDs.Result[0].Result_OID;
            InplaceBlobber ib = InplaceBlobber.Instance;
            ResultDS.ResultRow templateRow = TemplateDs.Result[0];
            // The parameter blobs must be loaded before their properties on the row can be read
            // below.
            ib.PreloadAllBlobs(templateRow);
            ib.LoadBlob(templateRow, BlobType.ResultCombinatoricsParameters);
            ib.LoadBlob(templateRow, BlobType.ResultCalculationParameters);
            ib.LoadBlob(templateRow, BlobType.ResultExpertSystemParameters);
            ib.LoadBlob(templateRow, BlobType.ResultFormulationParameters);

            // The template's target is loaded as the source of thickness, contrast, titer,
            // technology and offsets for the new target.
            SampleBO initialTargetSample = new SampleBO();
            using (SampleDO sampleDo = new SampleDO())
            {
                sampleDo.GetSample(initialTargetSample, templateRow.Target_Sample_OID);
            }
            initialTargetSample.CalculateLabAndColorPreview(false);
            // An empty color preview after the first computation triggers a second computation
            // with the other flag.
            if (initialTargetSample.Sample[0].ColorPreview.Length == 0)
            {
                initialTargetSample.CalculateLabAndColorPreview(true);
            }
            ColorantSetBO colorantSetBo = new ColorantSetBO();
            using (ColorantSetDO colorantSetDo = new ColorantSetDO())
            {
                colorantSetDo.GetColorantSet(colorantSetBo, templateRow.ColorantSet);
            }

            // The new target starts as a copy of the standard, so the standard itself is not
            // changed.
            SampleBO tmpTargetSampleBO = new SampleBO(standard);
            CalculationParametersBO templateCalculationParameters = new CalculationParametersBO(templateRow.CalculationParameters);

            // Illuminant overrides are compressed back into the template row, so the parameters
            // read again from that row further down include them.
            if (Illuminants != null)
            {
                for (int i = 0; i < Math.Min(Illuminants.Length, 4); i++)
                {
                    templateCalculationParameters.Light[i].Illuminant = Illuminants[i];
                }
                templateRow.CalculationParameters = templateCalculationParameters.GetCompressedData();
            }

            // The target's L, a, b, C and h are recomputed from its first default spectrum
            // measurement under the observer and illuminant of light slot 0; without a measurement
            // or a light slot they keep the standard's values.
            SampleImpl impl = new SampleImpl(tmpTargetSampleBO);
            IEnumerator<ISpectrumMeas> enumer = impl.SpectrumMeasCollection.DefaultSpectrumMeasEnum;
            if (enumer != null)
            {
                if (enumer.MoveNext())
                {
                    if (templateCalculationParameters.Light.Count > 0)
                    {
                        IColorCoordinateLegacy cc = enumer.Current.GetColorCoordinate(
                        new CoordCalcConditionImpl(templateCalculationParameters.Light[0].Observer, templateCalculationParameters.Light[0].Illuminant));

                        impl.SampleRow.L = cc.L;
                        impl.SampleRow.a = cc.a;
                        impl.SampleRow.b = cc.b;
                        impl.SampleRow.C = cc.C;
                        impl.SampleRow.h = cc.h;
                    }
                }
            }
            SetUpTarget(tmpTargetSampleBO, initialTargetSample, templateCalculationParameters);

            // The template target is loaded a second time to take its backing sample OID.
            SampleBO previousTargetSampleBO = new SampleBO();
            using (SampleDO sampleDo = new SampleDO())
            {
                sampleDo.GetSample(previousTargetSampleBO, templateRow.Target_Sample_OID);
            }

            tmpTargetSampleBO.Sample[0].Backing_Sample_OID = previousTargetSampleBO.Sample[0].Backing_Sample_OID;
            // Read again from the row so it reflects the illuminant overrides; calcParamsRow is
            // used later for ShowAbsoluteCost.
            CalculationParametersBO calculationParameters = new CalculationParametersBO(templateRow.CalculationParameters);
            CalculationParametersDS.CalculationParametersRow calcParamsRow = calculationParameters.CalculationParameters[0];
            tmpTargetSampleBO.SetRenderCorrection(calcParamsRow.DefaultInstrumentCorrection, calcParamsRow.DefaultInstrumentOffset);
            targetBo = tmpTargetSampleBO;

            // Three parallel lists with one entry per strip; index 0 is the template itself and
            // each found sub-template adds one entry to all three.
            List<CalculationParametersBO> calcParamList = new List<CalculationParametersBO>();
            List<CombinatoricsParametersBO> combiParamList = new List<CombinatoricsParametersBO>();
            List<string> nameList = new List<string>();

            CombinatoricsParametersBO combinatoricsParameters = new CombinatoricsParametersBO(templateRow.CombinatoricsParameters);
            combinatoricsParameters.SolveColorantSetConflicts(colorantSetBo);
            combiParamList.Add(combinatoricsParameters);
            nameList.Add(templateRow.Name);
            calcParamList.Add(calculationParameters);
            // Sub-templates with no result rows are skipped in all three lists together, so their
            // indices stay aligned.
            foreach (CalculationParametersDS.SubTemplateRow subRow in calculationParameters.SubTemplate)
            {
                if (cancellationToken.IsCancellationRequested) return;
                using (var parentTemplate = new Template())
                {
                    ResultDS t = parentTemplate.GetTemplate(subRow.Template_OID);
                    if (t.Result.Count > 0)
                    {
                        ResultDS.ResultRow parentRow = t.Result[0];
                        InplaceBlobber.Instance.LoadBlob(parentRow, BlobType.ResultCombinatoricsParameters);
                        CombinatoricsParametersBO cbo = new CombinatoricsParametersBO(parentRow.CombinatoricsParameters);
                        cbo.SolveColorantSetConflicts(colorantSetBo);
                        combiParamList.Add(cbo);
                        nameList.Add(parentRow.Name);

                        InplaceBlobber.Instance.LoadBlob(parentRow, BlobType.ResultCalculationParameters);
                        CalculationParametersBO cpbo = new CalculationParametersBO(parentRow.CalculationParameters);
                        calcParamList.Add(cpbo);
                    }
                }
            }
            // For Instrument or Concentrate render correction the calculation runs on a corrected
            // copy, while tmpTargetSampleBO keeps the uncorrected target.
            RENDER_CORRECTION_TYPE renderCorrection = calculationParameters.GetRenderCorrectionType();
            if (renderCorrection == RENDER_CORRECTION_TYPE.Instrument ||
                renderCorrection == RENDER_CORRECTION_TYPE.Concentrate)
            {
                targetBo = new SampleBO();
                tmpTargetSampleBO.CopySampleToCorrected(targetBo, renderCorrection);
            }

            formulationParametersBo = new FormulationParametersBO(templateRow.FormulationParameters);

            // Accumulators for the recipes and summary rows of all strips.
            SampleBO recipesBo = new SampleBO();
            RecipeSummaryDS mergedRecipeSummary = new RecipeSummaryDS();
            try
            {
                // Limits are taken from the main calculation parameters before any recipe is
                // computed.
                targetBo.AddLimitsFromCalculationParameters(calculationParameters);
                SampleBO ingredientSamplesBo = new SampleBO();

                using (SampleDO ingredientSampleDo = new SampleDO())
                {
                    // The ingredient samples are the ones stored under the template target's
                    // backing sample.
                    ingredientSampleDo.GetSample(ingredientSamplesBo, previousTargetSampleBO.Sample[0].Backing_Sample_OID);
                }

                // The overrides act on the main parameter objects only, which are the same
                // references as index 0 of the lists; sub-template entries keep their own values.
                SetUpCalculationParameters(calculationParameters);
                SetUpCombinatoricsParameters(combinatoricsParameters, colorantSetBo);

                IColormatch colormatchApiLocal = ServiceLocator.ObjectFactory.Create<IColormatch>();
                for (int i = 0; (i < combiParamList.Count) && !cancellationToken.IsCancellationRequested; i++)
                {
                    SampleBO calculatedRecipesForStrip = new SampleBO();
                    RecipeSummaryDS localRecipeSummary = new RecipeSummaryDS();

                    CombinatoricsParametersBO combinatoricsParams = combiParamList[i];
                    CalculationParametersBO calcParams = calcParamList[i];
                    string name = nameList[i];
                    // Reading ExpertSystemParametersBo can throw ExpertSystemNotFoundException,
                    // which is not caught here and reaches Calculate.
                    CalculateRecipesParameters calcRecipesParams = new CalculateRecipesParameters(standard, targetBo, colorantSetBo, ingredientSamplesBo, calcParams, ExpertSystemParametersBo, formulationParametersBo, combinatoricsParams, name);
                    // The exclusion list is set on each strip's combinatorics, replacing whatever
                    // the template held.
                    if (ingredientCombiExcludeListOid.HasValue)
                    {
                        calcRecipesParams.CombinatoricsParams.IngredientCombiList.ExcludeListOid = ingredientCombiExcludeListOid.Value;
                    }
                    colormatchApiLocal.CalculateRecipesV3(calculatedRecipesForStrip, localRecipeSummary, calcRecipesParams);
                    // Here we merge the new CombinationList and the new RecipeSummaryDS with the previous one.
                    recipesBo.Merge(calculatedRecipesForStrip);
                    mergedRecipeSummary.Merge(localRecipeSummary);
                }

                // A cancelled loop leaves partial merged data that is not published.
                if (cancellationToken.IsCancellationRequested) return;

                #region Remove recipes
                CalculationParametersDS.CalculationParametersRow calcParm = calculationParameters.CalculationParameters[0];

                // Missing limits default to the widest range: contrast 0 to 100, metamerism
                // indices up to 100.
                double contrastLowerLimit = calcParm.IsContrastLowerLimitNull() ? 0d : calcParm.ContrastLowerLimit;
                double contrastUpperLimit = calcParm.IsContrastUpperLimitNull() ? 100d : calcParm.ContrastUpperLimit;
                double maxMI1 = calcParm.IsMaxMI1Null() ? 100d : calcParm.MaxMI1;
                double maxMI2 = calcParm.IsMaxMI2Null() ? 100d : calcParm.MaxMI2;

                double pigmentLoad = double.NaN;
                double pigmentLoadMin = double.NaN;
                double pigmentLoadMax = double.NaN;
                combinatoricsParameters.GetPigmentLoad(ref pigmentLoad, ref pigmentLoadMin, ref pigmentLoadMax);

                bool removeRecipesWithBadRating = ExpertSystemParametersBo.GetRemoveRecipesWithBadExpertRating();
                bool enableContrastOptimization = !calcParm.DisableContrastOptimization;

                // Recipes outside the main template's delta E, contrast, metamerism and pigment
                // load limits are dropped from both the recipes and the summary.
                colormatchApiLocal.RemoveOutOfRangeRecipes(recipesBo, mergedRecipeSummary, calcParm.MaxDeltaE, enableContrastOptimization, contrastLowerLimit, contrastUpperLimit, maxMI1, maxMI2, pigmentLoad, pigmentLoadMin, pigmentLoadMax, null, calcParm.NoDigitsColorimetry, combinatoricsParameters, calcParm.Volumetric, removeRecipesWithBadRating);
                #endregion

                // Ranking fills the summary rows' Index, which later selects the best recipe.
                colormatchApiLocal.CalculateRecipeRanking(mergedRecipeSummary, calculationParameters, this.targetBo, 0.0m, null);

                // The list is cut to the recipe count set by SetUpCalculationParameters.
                colormatchApiLocal.CutRecipeList(recipesBo, mergedRecipeSummary, calcParm.NumberOfRecipes, false);
            }
            catch (RecipeCalculationErrorException e)
            {
                Log.Error(e.Message, e);
                errorMessage = e.Message + Environment.NewLine + e;
                feasibilityResult = FeasibilityResult.Error;
                return;
            }
            // An empty result gives an empty recipe set and BadRecipe, with no best recipe or
            // summary.
            if (recipesBo != null && recipesBo.Sample.Count > 0)
            {
                // A target changed during calculation is recomputed and copied back into the
                // uncorrected target.
                if (targetBo.HasChanges())
                {
                    targetBo.ClearCache();
                    targetBo.CalculateLabAndColorPreview(true);
                    targetBo.CopyCorrectedToSample(tmpTargetSampleBO, renderCorrection);
                }

                // The batch uses the colorant set loaded through the ColorantSetBo property from
                // TemplateDs, while the cost below uses the set loaded from the template row.
                Formulation extendedFormulation = new Formulation(ColorantSetBo);
                extendedFormulation.CalculateBatch(recipesBo, formulationParametersBo, calculationParameters.CalculationParameters[0].Volumetric);
                bool showAbsoluteCost = calcParamsRow.ShowAbsoluteCost;
                Formulation.CalculateCost(colorantSetBo, formulationParametersBo, recipesBo, mergedRecipeSummary, showAbsoluteCost, calculationParameters.CalculationParameters[0].Volumetric);
                RecipeSummaryDS.RecipeSummaryRow bestRow = null;
                // The best row has the lowest Index; on equal values the first row found is kept,
                // so Indices 3, 1, 2 select the second row.
                foreach (RecipeSummaryDS.RecipeSummaryRow row in mergedRecipeSummary.RecipeSummary)
                {
                    if (cancellationToken.IsCancellationRequested) return;
                    if (bestRow == null)
                    {
                        bestRow = row;
                    }
                    else if (row.Index < bestRow.Index)
                    {
                        bestRow = row;
                    }
                }
                // The grade rests on MetamericIndex1 of the best row; for example 6.0 gives
                // BadRecipe even though recipes exist.
                double bestRecipeScore = bestRow.MetamericIndex1;
                if (bestRecipeScore <= MaxDeltaEGreen)
                {
                    feasibilityResult = FeasibilityResult.GoodRecipe;
                }
                else if (bestRecipeScore <= MaxDeltaEYellow)
                {
                    feasibilityResult = FeasibilityResult.GreyRecipe;
                }
                else
                {
                    feasibilityResult = FeasibilityResult.BadRecipe;
                }
                recipes = recipesBo;
                // The best recipe is extracted by the sample OID stored as a string in the summary
                // row.
                bestCalculatedRecipe = recipesBo.GetSingleSampleDS(new Guid(bestRow.Sample_OID));
                calculatedRecipeSummary = mergedRecipeSummary;
            }
            else
            {
                recipes = new SampleBO();
                feasibilityResult = FeasibilityResult.BadRecipe;
            }
        }

        /// <summary>
        /// Copies physical properties onto the new target: explicit constructor values win, then
        /// the standard or the template target, then fixed defaults.
        /// </summary>
        private void SetUpTarget(SampleBO tmpTargetSampleBo, SampleBO targetSampleBo, CalculationParametersBO calculationParameters)
        {
            SampleDS.SampleRow newRow = tmpTargetSampleBo.Sample[0];
            SampleDS.SampleRow oldRow = targetSampleBo.Sample[0];

            // Thickness precedence: an explicit value above zero; otherwise the standard's
            // thickness when ThicknessFromStandard is true; otherwise the template target's; any
            // missing value becomes 1.0.
            if (Double.IsNaN(thickness) || thickness <= 0)
            {
                if ((!calculationParameters.CalculationParameters[0].IsThicknessFromStandardNull()) && calculationParameters.CalculationParameters[0].ThicknessFromStandard)
                {
                    newRow.Thickness = Standard.Sample[0].IsThicknessNull() ? 1.0d : Standard.Sample[0].Thickness;
                }
                else
                {
                    newRow.Thickness = oldRow.IsThicknessNull() ? 1.0d : oldRow.Thickness;
                }
            }
            else
            {
                newRow.Thickness = thickness;
            }

            SampleImpl standardImpl = new SampleImpl(Standard, Standard.Sample[0]);
            IList<ISpectrumMeas> spectrumMeasList = standardImpl.SpectrumMeasCollection.AllSpectrumMeas;

            // Contrast is only derived when the standard has at least one spectrum measurement.
            if (spectrumMeasList.Count > 0)
            {
                // Without an explicit contrast the standard's calculated contrast is used unless
                // over-black is ignored; a NaN result falls back to the template target's
                // contrast, or 0 when that is null.
                if (Double.IsNaN(contrast) || contrast < 0)
                {
                    newRow.Contrast = ignoreOverBlackMeas ? double.NaN : standardImpl.CalculatedContrast;
                    if (Double.IsNaN(newRow.Contrast))
                    {
                        newRow.Contrast = oldRow.IsContrastNull() ? 0d : oldRow.Contrast;
                    }
                }
                else
                {
                    // With an explicit contrast, the standard's calculated contrast still wins
                    // when its first measurement has an over-black spectrum and over-black is not
                    // ignored.
                    if (ignoreOverBlackMeas)
                        newRow.Contrast = contrast;
                    else
                    {
                        newRow.Contrast = spectrumMeasList[0].HasOverBlackSpectrum ? standardImpl.CalculatedContrast : contrast;
                        if (Double.IsNaN(newRow.Contrast))
                        {
                            newRow.Contrast = 0;
                        }
                    }
                }
            }
            // Covers every path that left contrast at NaN, such as an explicit NaN-free contrast
            // being skipped because the standard had no measurement.
            if (Double.IsNaN(newRow.Contrast))
            {
                newRow.Contrast = 0;
            }

            // Remaining properties are copied from the template target, with 0 for each missing
            // value.
            newRow.Viscosity = oldRow.IsViscosityNull() ? 0.0d : oldRow.Viscosity;
            newRow.Topcoat = oldRow.IsTopcoatNull() ? 0.0d : oldRow.Topcoat;
            newRow.Titer = oldRow.IsTiterNull() ? 0.0d : oldRow.Titer;
            // An explicit titer of 0 is accepted, unlike thickness, which must be above 0.
            if (!Double.IsNaN(titer) && titer >= 0)
            {
                newRow.Titer = titer;
            }
            newRow.Technology = oldRow.IsTechnologyNull() ? 0 : oldRow.Technology;
            newRow.Offset_a = oldRow.IsOffset_aNull() ? 0.0d : oldRow.Offset_a;
            newRow.Offset_b = oldRow.IsOffset_bNull() ? 0.0d : oldRow.Offset_b;
            newRow.Offset_C = oldRow.IsOffset_CNull() ? 0.0d : oldRow.Offset_C;
            newRow.Offset_h = oldRow.IsOffset_hNull() ? 0.0d : oldRow.Offset_h;
            newRow.Offset_L = oldRow.IsOffset_LNull() ? 0.0d : oldRow.Offset_L;
            newRow.Offset_Gloss = oldRow.IsOffset_GlossNull() ? 0.0d : oldRow.Offset_Gloss;

            // Offsets set on this instance replace the copied ones one by one.
            if (!Double.IsNaN(offsetL))
            {
                newRow.Offset_L = offsetL;
            }
            if (!Double.IsNaN(offseta))
            {
                newRow.Offset_a = offseta;
            }
            if (!Double.IsNaN(offsetb))
            {
                newRow.Offset_b = offsetb;
            }
            if (!Double.IsNaN(offsetC))
            {
                newRow.Offset_C = offsetC;
            }
            if (!Double.IsNaN(offseth))
            {
                newRow.Offset_h = offseth;
            }
            if (!Double.IsNaN(offsetGloss))
            {
                newRow.Offset_Gloss = offsetGloss;
            }
        }

        /// <summary>
        /// Applies this instance's overrides to the main calculation parameters in place.
        /// </summary>
        private void SetUpCalculationParameters(CalculationParametersBO calcParamsBo)
        {
            CalculationParametersImpl calculationParametersImpl = new CalculationParametersImpl(calcParamsBo);
            // Example: a template asking for 5 recipes stores 5 in NumberOfRecipes; with the flag
            // false and the field still 0, the template is set to 1.
            if (TakeNumberOfRecipesFromTemplate)
            {
                calcParamsBo.CalculationParameters[0].NumberOfRecipes = calculationParametersImpl.NumberOfRecipes;
                NumberOfRecipes = calculationParametersImpl.NumberOfRecipes;
            }
            else
            {
                calcParamsBo.CalculationParameters[0].NumberOfRecipes = NumberOfRecipes;
            }

            // An override of 0 is accepted and becomes the maximum delta E.
            if (!Double.IsNaN(limitdEMax) && limitdEMax >= 0)
            {
                calcParamsBo.CalculationParameters[0].MaxDeltaE = limitdEMax;
            }
            else
            {
                // The value the wrapper reports is written back, so the row holds it explicitly.
                calcParamsBo.CalculationParameters[0].MaxDeltaE = calculationParametersImpl.MaxDeltaE;
            }

            if (!string.IsNullOrEmpty(refIlluminant))
            {
                calcParamsBo.Light[0].Illuminant = refIlluminant;
            }
            if (!string.IsNullOrEmpty(m1Illuminant))
            {
                // Each metamerism illuminant is written into its own light slot and enables its
                // own ShowMetamerism flag.
                calcParamsBo.Light[1].Illuminant = m1Illuminant;
                calcParamsBo.CalculationParameters[0].ShowMetamerism1 = true;
            }
            if (!string.IsNullOrEmpty(m2Illuminant))
            {
                calcParamsBo.Light[2].Illuminant = m2Illuminant;
                calcParamsBo.CalculationParameters[0].ShowMetamerism2 = true;
            }
            if (!string.IsNullOrEmpty(m3Illuminant))
            {
                calcParamsBo.Light[3].Illuminant = m3Illuminant;
                calcParamsBo.CalculationParameters[0].ShowMetamerism3 = true;
            }
            // The model is only written when one other than Na was given.
            if (scientificEngineModel != ScientificEngineModel.Na)
            {
                calcParamsBo.CalculationParameters[0].SetScientificEngineModel(scientificEngineModel);
            }

            if ((int)deltaType != -2)
            {
                calcParamsBo.CalculationParameters[0].DeltaType = (int)deltaType;
            }
        }

        /// <summary>
        /// Applies mandatory product codes, pot selections and pigment load limits to the
        /// combinatorics, then puts every mandatory or pot-selected ingredient into the
        /// calculation.
        /// </summary>
        private void SetUpCombinatoricsParameters(CombinatoricsParametersBO cp, ColorantSetBO colorantSetBo)
        {
            // The ingredient loop runs only when at least one mandatory code was given.
            if (!string.IsNullOrEmpty(mandatoryBinderProductCode) ||
                !string.IsNullOrEmpty(mandatoryWhiteProductCode) ||
                !string.IsNullOrEmpty(mandatoryBlackProductCode) ||
                !string.IsNullOrEmpty(mandatoryEffectPigProductCode))
            {
                foreach (ColorantSetDS.IngredientRow ingr in colorantSetBo.Ingredient)
                {
                    SetIngredientProductCodeOrNameToMandatory(ingr, cp, IngredientType.Binder, mandatoryBinderProductCode);
                    SetIngredientProductCodeOrNameToMandatory(ingr, cp, IngredientType.White, mandatoryWhiteProductCode);
                    // The black code is matched against black colorant ingredients.
                    SetIngredientProductCodeOrNameToMandatory(ingr, cp, IngredientType.BlackColorant, mandatoryBlackProductCode);
                    SetIngredientProductCodeOrNameToMandatory(ingr, cp, IngredientType.Effectpigment, mandatoryEffectPigProductCode);
                }
            }

            if (colorantsPotSelection != PotSelection.Unchanged)
            {
                foreach (CombinatoricsParametersDS.IngredientRow ingrRow in cp.Ingredient)
                {
                    // Only white ingredients get new pot flags; gold-silver and pearlescent ones
                    // keep theirs.
                    if ((ingrRow.IngredientType == (int)IngredientType.White) &&
                        (ingrRow.ColorGroup != (int)ColorGroup.GoldSilver) &&
                        (ingrRow.ColorGroup != (int)ColorGroup.PearlescentPigments))
                    {
                        // Each flag compares the selection's numeric value with that of OnePot,
                        // TwoPots or ThreePots, so the enum's numeric order decides which flags a
                        // selection turns on.
                        ingrRow.Pot1 = (int)colorantsPotSelection >= (int)PotSelection.OnePot;
                        ingrRow.Pot2 = (int)colorantsPotSelection >= (int)PotSelection.TwoPots;
                        ingrRow.Pot3 = (int)colorantsPotSelection >= (int)PotSelection.ThreePots;
                    }
                }
            }

            CombinatoricsParametersDS.SumLimitsRow sumLimitsRow = cp.SumLimit;

            // A fixed load sets binder to the remainder of 100; for example 30 gives ColorantsFix
            // 30 and BinderFix 70, with the range fields zeroed.
            if (!double.IsNaN(pigmentLoadFixed))
            {
                sumLimitsRow.BinderFix = 100d - pigmentLoadFixed;
                sumLimitsRow.BinderLower = 0d;
                sumLimitsRow.BinderUpper = 0d;
                sumLimitsRow.ColorantsFix = pigmentLoadFixed;
                sumLimitsRow.ColorantsLower = 0d;
                sumLimitsRow.ColorantsUpper = 0d;
                sumLimitsRow.NumberOfBinderLimits = 1;
                sumLimitsRow.NumberOfColorantLimits = 0;
                sumLimitsRow.EnforceConstraintsInCorrection = true;
                sumLimitsRow.MinMaxUnit = 0;
                sumLimitsRow.MinMaxBaseAmount = 100d;
            }
            else if (!double.IsNaN(pigmentLoadLowerLimit))
            {
                if (!double.IsNaN(pigmentLoadUpperLimit))
                {
                    sumLimitsRow.BinderFix = 0d;
                    // Binder limits mirror the colorant range; for example colorants 20 to 40 give
                    // binder 60 to 80.
                    sumLimitsRow.BinderLower = 100d - pigmentLoadUpperLimit;
                    sumLimitsRow.BinderUpper = 100d - pigmentLoadLowerLimit;
                    sumLimitsRow.ColorantsFix = 0d;
                    sumLimitsRow.ColorantsLower = pigmentLoadLowerLimit;
                    sumLimitsRow.ColorantsUpper = pigmentLoadUpperLimit;
                    sumLimitsRow.NumberOfBinderLimits = 2;
                    sumLimitsRow.NumberOfColorantLimits = 0;
                    sumLimitsRow.EnforceConstraintsInCorrection = true;
                    sumLimitsRow.MinMaxUnit = 0;
                    sumLimitsRow.MinMaxBaseAmount = 100d;
                }
            }

            // An ingredient that is mandatory or in any pot must take part in the calculation, so
            // its flag is turned on if it was off.
            foreach(CombinatoricsParametersDS.IngredientRow row in cp.Ingredient)
            {
                if (!row.InCalculation)
                {
                    if (row.Mandatory || row.Pot1 || row.Pot2 || row.Pot3)
                    {
                        row.InCalculation = true;
                    }
                }
            }
        }

        /// <summary>
        /// For an ingredient of the given type, clears its Mandatory flag and sets it again,
        /// together with InCalculation, only when its product code, trade name or name equals the
        /// given text, so only matching ingredients of that type stay mandatory.
        /// </summary>
        private void SetIngredientProductCodeOrNameToMandatory(ColorantSetDS.IngredientRow ingredientRow, CombinatoricsParametersBO cp, IngredientType ingredientType, string productCodeOrName)
        {
            if (!string.IsNullOrEmpty(productCodeOrName) && (ingredientRow.IngredientType == (int)ingredientType))
            {
                var rowFound = cp.Ingredient.FindByIngredient_OID(ingredientRow.Ingredient_OID);
                // Ingredients of the colorant set that have no combinatorics row are skipped.
                if(rowFound == null)
                {
                    return;
                }
                rowFound.Mandatory = false;

                if ((!ingredientRow.IsProductCodeNull() && ingredientRow.ProductCode == productCodeOrName) ||
	                (!ingredientRow.IsTradeNameNull() && ingredientRow.TradeName == productCodeOrName) ||
                    (!ingredientRow.IsNameNull() && ingredientRow.Name == productCodeOrName))
                {
                    var row = cp.Ingredient.FindByIngredient_OID(ingredientRow.Ingredient_OID);
                    if (row == null)
                    {
                        return;
                    }

                    row.Mandatory = true;
                    row.InCalculation = true;
                }
            }
        }

        /// <summary>
        /// Recomputes colorimetry for every round of the result, collects the older rounds'
        /// physical samples, and asks the colormatch API for a correction recipe based on them;
        /// every error is caught here and becomes the Error state.
        /// </summary>
        public void Correct(CancellationToken cancellationToken)
        {
            try
            {
                ResultDS resultToCorrectDs = Results.GetResult(recipeOidForCorrection);
                // A missing or empty result stops with a localized error naming the OID.
                if (resultToCorrectDs == null || resultToCorrectDs.Result.Count == 0)
                {
                    Log.Error(string.Format(Literals.Instance.GetLiteral("NO_RECIPE_WITH_OID"), recipeOidForCorrection));
                    errorMessage = string.Format(Literals.Instance.GetLiteral("NO_RECIPE_WITH_OID"), recipeOidForCorrection);
                    feasibilityResult = FeasibilityResult.Error;
                    return;
                }

                // The newest row acts as the template: its blobs supply every parameter set for
                // the correction.
                ResultDS.ResultRow templateRow = resultToCorrectDs.Result.Last();
                InplaceBlobber ib = InplaceBlobber.Instance;
                ib.PreloadAllBlobs(templateRow);
                ib.LoadBlob(templateRow, BlobType.ResultCombinatoricsParameters);
                ib.LoadBlob(templateRow, BlobType.ResultCalculationParameters);
                ib.LoadBlob(templateRow, BlobType.ResultExpertSystemParameters);
                ib.LoadBlob(templateRow, BlobType.ResultFormulationParameters);

                CombinatoricsParametersBO combinatoricsParameters = new CombinatoricsParametersBO(templateRow.CombinatoricsParameters);
                FormulationParametersBO formulationParameters = new FormulationParametersBO(templateRow.FormulationParameters);
                CalculationParametersBO calculationParameters = new CalculationParametersBO(templateRow.CalculationParameters);
                ExpertSystemParametersBO expertSystemParameters = new ExpertSystemParametersBO(templateRow.ExpertSystemParameters);

                // Each round's colorimetry is refreshed from its own target, predicted and
                // physical samples before the history is used.
                foreach (ResultDS.ResultRow row in resultToCorrectDs.Result)
                {
                    if (cancellationToken.IsCancellationRequested) return;
                    SampleBO samplesTmp = new SampleBO(Samples.GetSamplesByResult(row));
                    SampleBO resultTargetBo = null;
                    SampleBO predictedSampleBo = null;
                    SampleBO physicalSampleBo = null;

                    if (!row.IsTarget_Sample_OIDNull())
                    {
                        resultTargetBo = samplesTmp.SelectSample_BySample_OID(row.Target_Sample_OID);
                    }

                    if (!row.IsPredicted_Sample_OIDNull())
                    {
                        predictedSampleBo = samplesTmp.SelectSample_BySample_OID(row.Predicted_Sample_OID);
                    }

                    if (!row.IsPhysical_Sample_OIDNull())
                    {
                        physicalSampleBo = samplesTmp.SelectSample_BySample_OID(row.Physical_Sample_OID);
                    }

                    // The physical sample is preferred for colorimetry; without one, the predicted
                    // sample is used.
                    SampleBO usefulSampleBo = physicalSampleBo != null ? new SampleBO(physicalSampleBo) : new SampleBO(predictedSampleBo);

                    RecipeHelper.UpdateResultRowColorimetry(row, resultTargetBo, predictedSampleBo, physicalSampleBo,
                        usefulSampleBo, calculationParameters);
                }

                correctedRecipe = new SampleBO();
                correctedRecipeSummary = new RecipeSummaryBO();

                var samplesListOids = new List<Guid>(resultToCorrectDs.Result.Count - 1);
                // für alle im datenparz. verfügbaren datensätze (ausser den aktuellsten) die physical samples in samplebo laden
                // baustein für anzeige der historie
                for (int i = resultToCorrectDs.Result.Count - 1; i >= 1 && !cancellationToken.IsCancellationRequested; i--)
                {
                    if (!resultToCorrectDs.Result[i].IsPhysical_Sample_OIDNull())
                    {
                        samplesListOids.Add(resultToCorrectDs.Result[i].Physical_Sample_OID);
                    }
                }

                if (cancellationToken.IsCancellationRequested) return;
                // The history samples are loaded in one call from the collected OIDs.
                SampleBO samplesBo = Samples.GetSamplesByListOfSampleOids(samplesListOids, true);

                for (int i = resultToCorrectDs.Result.Count - 1; i >= 1 && !cancellationToken.IsCancellationRequested; i--)
                {
                    ResultDS.ResultRow row = resultToCorrectDs.Result[i];

                    if (!row.IsPhysical_Sample_OIDNull())
                    {
                        // Rows whose physical sample did not load are skipped.
                        SampleDS.SampleRow sampleRow = samplesBo.Sample.FindBySample_OID(row.Physical_Sample_OID);

                        if (sampleRow != null && !row.IsDeltaENull())
                        {
                            // Each history sample's SubstrateFactor receives the delta E of its
                            // round.
                            sampleRow.SubstrateFactor = row.DeltaE;
                        }
                    }
                }

                if (cancellationToken.IsCancellationRequested) return;
                // Without any physical sample there is nothing to correct from, so the state
                // becomes Error.
                if (samplesBo == null || samplesBo.Sample.Count == 0)
                {
                    Log.Error("no physical sample found with id " + templateRow.Physical_Sample_OID);
                    errorMessage = "Error: no physical sample found with id " + templateRow.Physical_Sample_OID;
                    feasibilityResult = FeasibilityResult.Error;
                    return;
                }

                // The backing of the first loaded history sample is used as the correction
                // backing.
                SampleBO correctionBackingBo = Samples.GetSample(samplesBo.Sample[0].Backing_Sample_OID);

                SampleBO targetSampleBo = Samples.GetSample(templateRow.Target_Sample_OID);

                if (targetSampleBo == null || targetSampleBo.Sample.Count == 0)
                {
                    Log.Error("no target sample found with id " + templateRow.Target_Sample_OID);
                    errorMessage = "Error: no target sample found with id " + templateRow.Target_Sample_OID;
                    feasibilityResult = FeasibilityResult.Error;
                    return;
                }

                SampleBO targetBackingSampleBo = Samples.GetSample(targetSampleBo.Sample[0].Backing_Sample_OID);

                ColorantSetBO colorantSetBo = ColorantSets.GetColorantSetBo(templateRow.ColorantSet);
                // The combinatorics start from the concentrations of the first history sample and
                // turn on the ingredients its recipes use.
                combinatoricsParameters.InitWithConcentration(samplesBo.Sample[0], calculationParameters.CalculationParameters[0].Volumetric);
                combinatoricsParameters.InitInCalculationFlagsFromRecipe(samplesBo);

                try
                {
                    IColormatch api = ServiceLocator.ObjectFactory.Create<IColormatch>();
                    api.CalculateCorrectionRecipeV3(correctedRecipe, correctedRecipeSummary, samplesBo, correctionBackingBo, targetSampleBo, colorantSetBo, targetBackingSampleBo, calculationParameters, expertSystemParameters, formulationParameters, combinatoricsParameters);
                    // Every row of the corrected recipe is marked as added so it saves as new
                    // data.
                    correctedRecipe.SetAllRowsToAdded();
                    correctedRecipe.CopySomeFieldsToSolidRecipe(colorantSetBo);
                    Formulation extendedFormulation = new Formulation(colorantSetBo);
                    extendedFormulation.CalculateBatch(correctedRecipe, formulationParameters, calculationParameters.CalculationParameters[0].Volumetric);
                    // A successful correction is always graded GoodRecipe; no delta E threshold is
                    // applied.
                    this.feasibilityResult = FeasibilityResult.GoodRecipe;
                }
                catch (RecipeCalculationErrorException e)
                {
                    Log.Error(e.Message, e);
                    errorMessage = e.Message + Environment.NewLine + e;
                    feasibilityResult = FeasibilityResult.Error;
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                errorMessage = e.Message + Environment.NewLine + e;
                feasibilityResult = FeasibilityResult.Error;
            }
        }

        /// <summary>
        /// Calculating, Unknown and NotYetStarted count as unfinished; any other state, including
        /// Error, counts as finished.
        /// </summary>
        public bool IsCalculationFinished
        {
            get
            {
                return !((feasibilityResult == FeasibilityResult.Calculating)
                    || (feasibilityResult == FeasibilityResult.Unknown)
                    || (feasibilityResult == FeasibilityResult.NotYetStarted));
            }
        }

        /// <summary>
        /// True only for a finished calculation that is neither Error nor BadRecipe, such as
        /// GoodRecipe or GreyRecipe.
        /// </summary>
        public bool HasRecipe
        {
            get
            {
                return IsCalculationFinished
                    && feasibilityResult != FeasibilityResult.Error
                    && feasibilityResult != FeasibilityResult.BadRecipe;
            }
        }

        public SampleBO Standard
        {
            get { return standard; }
            set { standard = value; }
        }

        /// <summary>
        /// Setting Calculating lets a NotYetStarted instance be started by the next
        /// CalculationFinished pass.
        /// </summary>
        public FeasibilityResult FeasibilityResult
        {
            get { return feasibilityResult; }
            set { feasibilityResult = value; }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
        }

        /// <summary>
        /// Returns FAILED until CalculatedResult has been read; after that it uses the target's
        /// first limit to compare the best recipe with the standard in the standard's first
        /// measured slot, and stays UNDEFINED without a limit or a best recipe.
        /// </summary>
        public IPassed Passed
        {
            get
            {
                if (calculatedResult == null)
                {
                    return Domain.Constants.Passed.FAILED;
                }
                else
                {
                    IPassed retVal = Domain.Constants.Passed.UNDEFINED;
                    SampleImpl impl = new SampleImpl(TargetSample);
                    IEnumerator<ILimit> limitE = impl.LimitEnum;
                    if (limitE.MoveNext())
                    {
                        ILimit limit = limitE.Current;
                        ISample sampleReference = new SampleImpl(new SampleBO(standard), standard.Sample[0]);
                        if (bestCalculatedRecipe != null)
                        {
                            ISample sampleActual = new SampleImpl(new SampleBO(bestCalculatedRecipe), bestCalculatedRecipe.Sample[0]);
                            IColorDifferenceLegacy dC = new ColorDifferenceImpl(limit, limit.CoordCalcCondition, (IStandard)sampleReference,
                                sampleActual, null, null, null, null);
                            ISlot slot = sampleReference.SpectrumMeasCollection.AllSlotsWithSpectrumMeas[0];
                            retVal = limit.GetPassed(dC, slot);
                        }
                    }
                    return retVal;
                }
            }
        }

        public SampleBO BestCalculatedRecipe
        {
            get { return bestCalculatedRecipe; }
        }

        public SampleBO Recipes
        {
            get { return recipes; }
        }

        /// <summary>
        /// Built on first read; the build needs a completed first shot, because it reads the
        /// template, the target and the first summary row.
        /// </summary>
        public IRecipeResult CalculatedResult
        {
            get
            {
                if (calculatedResult == null)
                {
                    CreateResult();
                }
                return (calculatedResult);
            }
        }

        /// <summary>
        /// Built on first read and kept; a later recalculation does not rebuild it while the list
        /// exists.
        /// </summary>
        public List<ResultBO> CalculatedResultList
        {
            get
            {
                if (calculatedResultList == null)
                {
                    CreateResultList();
                }
                return (calculatedResultList);
            }
        }

        /// <summary>
        /// Turns a copy of the template into a new target result for the standard and the
        /// calculated target.
        /// </summary>
        private void CreateResult()
        {
            ResultBO resultBo = new ResultBO(TemplateDs);
            ResultDS.ResultRow row = resultBo.Result[0];
            
            // Accepting changes and then marking the row as added makes the copied row save as a
            // new insert.
            row.AcceptChanges();
            row.SetAdded();

            CalculationParametersBO calcParm = new CalculationParametersBO(row.CalculationParameters);

            // Limits come from the calculation parameters unless LimitsFromStandard is set and
            // true, in which case the standard's limits are used.
            if ((calcParm.CalculationParameters[0].IsLimitsFromStandardNull()) || (!calcParm.CalculationParameters[0].LimitsFromStandard))
            {
                TargetSample.AddLimitsFromCalculationParameters(calcParm);
            }
            else
            {
                TargetSample.AddLimitsFromStandard(standard);
            }

            row.Result_OID = SequentialGuidCreator.NewGuid();
            row.Sequence = 1;
            row.ResultType = (int)RESULT_TYPE.Target;
            row.SetFolder_OIDNull();
            row.Standard_Sample_OID = standard.Sample[0].Sample_OID;
            row.Target_Sample_OID = TargetSample.Sample[0].Sample_OID;
            row.SetPredicted_Sample_OIDNull();
            row.SetPhysical_Sample_OIDNull();
            // Combinatorics are taken from the first summary row, not from the template, so the
            // stored result reflects what was calculated.
            CombinatoricsParametersBO cb = CombinatoricsParametersBO.CreateFromXMLString(calculatedRecipeSummary.RecipeSummary[0].CombinatoricsParametersXML);
            row.CombinatoricsParameters = cb.GetCompressedData();
            row.CalculationParameters = calcParm.GetCompressedData();
            row.ExpertSystemParameters = ExpertSystemParametersBo.GetCompressedData();
            row.FormulationParameters = formulationParametersBo.GetCompressedData();
            calculatedResult = new RecipeResultImpl(resultBo,resultBo.Result[0].Result_OID);
        }
                
        /// <summary>
        /// Creates one target result per calculated recipe, each a copy of the template whose
        /// predicted sample is that recipe; with no recipes the list stays empty.
        /// </summary>
        public void CreateResultList()
        {
            calculatedResultList = new List<ResultBO>();

            if (recipes == null)
            {
                return;
            }

            foreach (SampleDS.SampleRow sampleRow in recipes.Sample)
            {
                var resultBo = new ResultBO(TemplateDs);
                ResultDS.ResultRow resultRow = resultBo.Result[0];

                resultRow.AcceptChanges();
                resultRow.SetAdded();

                CalculationParametersBO calcParameterBo = new CalculationParametersBO(resultRow.CalculationParameters);

                if ((calcParameterBo.CalculationParameters[0].IsLimitsFromStandardNull()) ||
                    (!calcParameterBo.CalculationParameters[0].LimitsFromStandard))
                {
                    // Limits are added to the target on each pass of the loop, once per recipe.
                    TargetSample.AddLimitsFromCalculationParameters(calcParameterBo);
                }
                else
                {
                    TargetSample.AddLimitsFromStandard(standard);
                }

                resultRow.Result_OID = SequentialGuidCreator.NewGuid();
                resultRow.Sequence = 1;
                resultRow.ResultType = (int)RESULT_TYPE.Target;
                resultRow.SetFolder_OIDNull();
                resultRow.Standard_Sample_OID = standard.Sample[0].Sample_OID;
                resultRow.Target_Sample_OID = TargetSample.Sample[0].Sample_OID;
                // The recipe's sample OID and preview tie this result to its recipe.
                resultRow.Predicted_Sample_OID = sampleRow.Sample_OID;
                resultRow.ColorPreview = sampleRow.ColorPreview;
                resultRow.SetPhysical_Sample_OIDNull();
                CombinatoricsParametersBO cb = CombinatoricsParametersBO.CreateFromXMLString(calculatedRecipeSummary.RecipeSummary[0].CombinatoricsParametersXML);
                resultRow.CombinatoricsParameters = cb.GetCompressedData();
                resultRow.CalculationParameters = calcParameterBo.GetCompressedData();
                resultRow.ExpertSystemParameters = ExpertSystemParametersBo.GetCompressedData();
                resultRow.FormulationParameters = formulationParametersBo.GetCompressedData();

                calculatedResultList.Add(resultBo);
            }
        }

        public RecipeSummaryDS CalculatedRecipeSummary
        {
            get { return calculatedRecipeSummary; }
        }

        /// <summary>
        /// Sollte im Idealfall _immer_ von Clients gecallt werden, da sonst die Calc-Threads weiterhin Serverlast erzeugen
        /// </summary>
        public void Dispose()
        {
            // Removes the instance from the registry and cancels its worker, so a dropped client
            // does not leave the calculation running.
            RecipeCalc.RemoveRecipeCalc(recipeCalcOid);
        }

        public int NumberOfRecipes
        {
            get
            {
                // A count of 0 is reported as 1, so at least one recipe is always asked for.
                if (numberOfRecipes == 0)
                {
                    return 1;
                }
                else
                {
                    return numberOfRecipes;
                }
            }
            set { numberOfRecipes = value; }
        }

        public bool TakeNumberOfRecipesFromTemplate
        {
            get { return takeNumberOfRecipesFromTemplate; }
            set { takeNumberOfRecipesFromTemplate = value; }
        }

        /// <summary>
        /// The target used in the calculation, which may be the render-corrected copy.
        /// </summary>
        public SampleBO TargetSample
        {
            get { return targetBo; }
        }

        public SampleBO CorrectedRecipe
        {
            get { return correctedRecipe; }
        }

        public ResultDS TemplateDs
        {
            get { return templateDs; }
            set { templateDs = value; }
        }

        public ResultBO ResultBoToCorrect
        {
            get { return resultBoToCorrect; }
            set { resultBoToCorrect = value; }
        }

        /// <summary>
        /// The three sample properties are set by the correction constructor and saved there.
        /// </summary>
        public SampleBO PredictedBo { get; set; }

        public SampleBO PhysicalBo { get; set; }

        public SampleBO TargetBo { get; set; }

        /// <summary>
        /// Cache for ColorantSetBo; once filled it is not reloaded when TemplateDs changes.
        /// </summary>
        private ColorantSetBO usedColorantSetBo = null;

        public ColorantSetBO ColorantSetBo
        {
            get
            {
                if (usedColorantSetBo == null)
                {
                    // Stays null without a template row or when that row has no colorant set.
                    if (((templateDs != null) && (templateDs.Result.Count > 0)) && (!templateDs.Result[0].IsColorantSetNull()))
                    {
                        using (ColorantSetDO colorantSetDo = new ColorantSetDO())
                        {
                            usedColorantSetBo = new ColorantSetBO();
                            colorantSetDo.GetColorantSet(usedColorantSetBo, templateDs.Result[0].ColorantSet);
                        }
                    }
                }
                return usedColorantSetBo;
            }
            set { usedColorantSetBo = value; }
        }

        private ExpertSystemParametersBO expertSystemParametersBo = null;
        private List<string> expertSystemErrorList;

        /// <summary>
        /// Built on first read: without expert pairs it wraps the template's parameters; with pairs
        /// it builds a new parameter set from the colorant set's expert system and writes it back
        /// into the template row.
        /// </summary>
        public ExpertSystemParametersBO ExpertSystemParametersBo
        {
            get
            {
                if (expertSystemParametersBo == null)
                {
                    ResultDS.ResultRow templateRow = TemplateDs.Result[0];
                    expertSystemParametersBo = new ExpertSystemParametersBO(templateRow.ExpertSystemParameters);

                    if (expertSystem != null)
                    {
                        expertSystemErrorList = new List<string>();

                        InplaceBlobber.Instance.LoadBlob(templateRow, BlobType.ResultExpertSystemParameters);
                        ExpertSystemParametersBO oldExpertSystemParameters = new ExpertSystemParametersBO();
                        oldExpertSystemParameters.Set(templateRow.ExpertSystemParameters);
                        // The administration data of the template's colorant set resolves group
                        // and option names to their rows.
                        ExpertSystemAdminDS expertSystem = ExpertSystem.GetExpertSystemForAdministration(templateRow.ColorantSet);

                        ExpertSystemParametersDS expertSystemParametersDS = new ExpertSystemParametersDS();
                        var expertApplicationRow = expertSystemParametersDS.ExpertApplication.AddExpertApplicationRow(SequentialGuidCreator.NewGuid(), @"Default", 2, true, false);

                        foreach (var keyValuePair in this.expertSystem)
                        {
                            bool foundExpertKeyAndExpertOption = true;
                            // An unknown group or option is recorded instead of thrown at once, so
                            // one message can list every bad name.
                            var expertGroupRow = expertSystem.ExpertGroup.FindByName(keyValuePair.Key);
                            if (expertGroupRow == null)
                            {
                                expertSystemErrorList.Add("ExpertGroup: " + keyValuePair.Key);
                                foundExpertKeyAndExpertOption = false;
                            }

                            var expertOptionRows = expertSystem.ExpertOption.FindByName(keyValuePair.Value);
                            if (expertOptionRows == null)
                            {
                                expertSystemErrorList.Add("ExpertOption: " + keyValuePair.Value);
                                foundExpertKeyAndExpertOption = false;
                            }
                            if (foundExpertKeyAndExpertOption)
                            {
                                // One parameter row is added per key linked to the option; links
                                // without a key row are skipped.
                                foreach (var expertOptionRow in expertOptionRows.GetExpertOption_ExpertKeyRows())
                                {
                                    if (expertOptionRow.ExpertKeyRow != null)
                                        expertSystemParametersDS.ExpertSystemParameter.AddExpertSystemParameterRow(expertOptionRow.ExpertKey_OID, expertOptionRow.ExpertKeyRow.ExpertKey, expertOptionRow.ExpertKeyRow.LimitKind, expertOptionRow.ExpertKeyRow.DefaultValue, expertOptionRow.ExpertKeyRow.Memo, expertOptionRow.ExpertOption_OID, expertGroupRow.ExpertGroup_OID, expertApplicationRow.Application_OID);
                                }
                            }
                        }

                        if (expertSystemErrorList.Count > 0)
                        {
                            // The entries are joined with HTML line breaks; for example an unknown
                            // group Gloss yields a line "- ExpertGroup: Gloss" and the exception
                            // is thrown, leaving the cache null.
                            string message = Literals.Instance.GetLiteral("FOLLOWING_EXPERTGROUP_OR_EXPERTOPTION_CANNOT_BE_FOUND") + "<br />";

                            foreach (string entry in expertSystemErrorList)
                            {
                                message += @"- " + entry + "<br />";
                            }
                            throw new ExpertSystemNotFoundException(message + "<br />" + Literals.Instance.GetLiteral("CANCEL_AND_CONTACT_SUPPORT"));
                        }

                        expertSystemParametersDS.Flags.AddFlagsRow(true);

                        expertSystemParametersBo = new ExpertSystemParametersBO(expertSystemParametersDS);
                        // The new set is compressed into the template row, so results built from
                        // the template carry it.
                        templateRow.ExpertSystemParameters = expertSystemParametersBo.GetCompressedData();
                    }
                }
                return expertSystemParametersBo;
            }
            set { expertSystemParametersBo = value; }
        }

        /// <summary>
        /// When set, each strip's combinatorics use this list to exclude ingredient combinations.
        /// </summary>
        private Guid? ingredientCombiExcludeListOid;

        /// <summary>
        /// Per-worker data: the finished callback, which defaults to a no-op so it can always be
        /// invoked, and a token source owned by the worker and disposed by Calculate.
        /// </summary>
        private class RecipeCalculationDataParams
        {
            public EventHandler CalculationFinished { get; set; } = (_, _) => { };

            public CancellationTokenSource CancellationTokenSource { get; } = new CancellationTokenSource();
        }
    }
}
