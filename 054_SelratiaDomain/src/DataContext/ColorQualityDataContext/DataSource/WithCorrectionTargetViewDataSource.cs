/*
 * Serves the target view of a color quality job that has correction runs, built around one target
 * measurement. For that target it exposes the sample and predicted measurements of a selected
 * sequence and of the last sequence, a per-sequence correction history with ΔE2000 values, the job
 * substrate and the colorant set of the target's recipe. Initialize must run first: it hands the
 * target and job to the base class, selects the last enabled sequence and subscribes to the job's
 * recipe prediction changes. Dispose unsubscribes and cancels the token used for colorant set
 * loading. Selection changes, sequence changes and prediction changes for this target all end in
 * TriggerUpdate, which tells the UI to re-read the computed properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DataContext.WidgetDataSource;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Tuples;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Differences.E2000;

namespace Selratia.Domain.DataContext.ColorQualityDataContext.DataSource
{
    public class WithCorrectionTargetViewDataSource : TargetViewDataSource, IDisposableHasRecipeResultMeasurementPreviews, IRecipeResultMeasurementPreviewDataSource,
        IHasRecipePredictionChangedEvent, IHasSelectedJobSequenceChangedEvent,IHasColorimetryData, IHasJobConditions, IHasJobSubstrate, IHasRecipeCorrectionDeltaAttributeType,
        IEditJobMeasurementRecipeWidgetDataSource, IHasDefaultJobCondition, IHasJobType, IHasJobOid, IHasJobSettings, IHasRecipeCorrectionHistory, IHandleSelection<Guid>
    {
        #region private fields

        private readonly IColibriLoggerSingleton logger;
        private readonly IJobSubstrateFactory jobSubstrateFactory;
        /// <summary>
        /// Created once per instance and never replaced, and Dispose cancels and disposes it. After
        /// Dispose, reading Token throws ObjectDisposedException, as any disposed
        /// CancellationTokenSource does.
        /// </summary>
        private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        private readonly IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache;
        /// <summary>
        /// The sequence whose sample and prediction are shown. It is null until Initialize, which
        /// sets it to the last enabled sequence, and it is reassigned only by SelectionChanged;
        /// while it is null, SampleMeasurement and PredictedMeasurement return null.
        /// </summary>
        private JobSequence selectedSequence;
        /// <summary>
        /// A single-entry cache for the colorant set getter. It is valid only while its Oid equals
        /// the ColorantSetOid of the target's recipe.
        /// </summary>
        private ColorantSet colorantSetPreviewForLastMeasurementRecipe;

        #endregion

        public WithCorrectionTargetViewDataSource(
            IColorQualityService colorQualityService,
            ILimitHullService limitHullService,
            IJobSubstrateFactory jobSubstrateFactory,
            ToneValueChartService toneValueChartService, 
            IColibriLoggerSingleton logger, 
            IPropertyTypeService propertyTypeService,
            IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache)
            : base(colorQualityService, limitHullService, toneValueChartService, logger, propertyTypeService)
        {
            this.jobSubstrateFactory = jobSubstrateFactory;
            this.logger = logger;
            this.colorantSetWithoutCalibrationSamplesCache = colorantSetWithoutCalibrationSamplesCache;
        }

        #region event handler

        /// <summary>
        /// Raised after TriggerUpdate, and only for prediction changes whose Id matches this target
        /// measurement.
        /// </summary>
        public event RecipePredictionChangedEventHandler RecipePredictionChanged;

        #endregion

        #region public properties

        /// <summary>
        /// gives back sample measurement of the selected sequence
        /// </summary>
        [DoNotSerializeToUi]
        public JobMeasurement SampleMeasurement => selectedSequence?.GetById(TargetMeasurement?.Id ?? 0);

        /// <summary>
        /// gives back predicted measurement of the selected sequence
        /// </summary>
        [DoNotSerializeToUi]
        public JobMeasurement PredictedMeasurement => selectedSequence?.GetPredictedById(TargetMeasurement?.Id ?? 0);

        /// <summary>
        /// gives back last sample measurement
        /// </summary>
        [DoNotSerializeToUi]
        public JobMeasurement LastSampleMeasurement => ColorQuality.LastSequence?.GetById(TargetMeasurement?.Id ?? 0);

        /// <summary>
        /// gives back last predicted measurement
        /// </summary>
        [DoNotSerializeToUi]
        public JobMeasurement LastPredictedMeasurement => ColorQuality.LastSequence?.GetPredictedById(TargetMeasurement?.Id ?? 0);

        /// <summary>
        /// Always reads the job's last sequence, whatever sequence is selected. When the target is
        /// missing, the lookup uses Id 0.
        /// </summary>
        [DoNotSerializeToUi]
        public JobMeasurementRecipe LastPhysicalJobMeasurementRecipe => ColorQuality?.LastSequence?.GetById(TargetMeasurement?.Id ?? 0)?.MeasurementRecipe;

        [DoNotSerializeToUi]
        public ColorantSet ColorantSetForLastMeasurementRecipe
        {
            get
            {
                // Steps in order: a missing recipe logs an error and returns null, and an empty
                // ColorantSetOid returns null. A cached set with a matching Oid is returned as is.
                // Anything else is loaded and stored as the new cache entry.
                if (TargetMeasurement.MeasurementRecipe == null)
                {
                    logger.Error("No Recipe - DataSource cannot work.");
                    return null;
                }

                if (TargetMeasurement.MeasurementRecipe.ColorantSetOid == Guid.Empty)
                {
                    // Returns null silently for recipe Oids that FakeOidGenerator.IsFakeOid
                    // accepts; all other recipes log an error first.
                    if (!Selratia.Domain.Constants.FakeOidGenerator.IsFakeOid(TargetMeasurement.MeasurementRecipe.Oid))
                    {
                        logger.Error("No ColorantSetOid - DataSource cannot work.");
                    }
                    return null;
                }

                if (colorantSetPreviewForLastMeasurementRecipe?.Oid == TargetMeasurement.MeasurementRecipe.ColorantSetOid)
                {
                    return colorantSetPreviewForLastMeasurementRecipe;
                }
                
                // Task.Run moves the async load onto the thread pool, so blocking on GetResult
                // does not wait on continuations that need the calling thread's synchronization
                // context. A failed load rethrows from this getter, and the cache keeps its old
                // value.
                return colorantSetPreviewForLastMeasurementRecipe = Task.Run(() => colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(TargetMeasurement.MeasurementRecipe.ColorantSetOid, Token)).GetAwaiter().GetResult();
            }
        }

        [DoNotSerializeToUi]
        public IReadOnlyList<RecipeCorrectionHistoryTuple> RecipeCorrectionHistory => GetRecipeCorrectionHistory();

        /// <summary>
        /// Builds one row per non-null sequence in JobSequences, in list order. Each row holds the
        /// sequence number, the target, predicted and measured previews, the ΔE2000 of the
        /// measurement and of the prediction under the job's DefaultCondition, and the
        /// measurement's date and Oid. If a sequence has no measurement for this target, its row
        /// still appears, with null values and Guid.Empty.
        /// </summary>
        private IReadOnlyList<RecipeCorrectionHistoryTuple> GetRecipeCorrectionHistory()
        {
            List<RecipeCorrectionHistoryTuple> list = new List<RecipeCorrectionHistoryTuple>();
            // The pattern "is not > 0" is also true when the Id is null, so a missing target, Id 0
            // and negative Ids all yield an empty list.
            if (TargetMeasurement?.Id is not > 0) return list;
            
            var tmId = TargetMeasurement.Id;
            foreach (var sequence in ColorQuality.JobSequences)
            {
                if (sequence is null) continue;
                var measurement = sequence.GetById(tmId);
                var predictedMeasurement = sequence.GetPredictedById(tmId);
                var e2000delta = measurement?.GetOrCreateEvaluation(ColorQuality?.DefaultCondition)?.AttributeContext.GetOrCreateAttribute<AttrDeltaE2000DeltaE>();
                var predE2000Delta = predictedMeasurement?.GetOrCreateEvaluation(ColorQuality?.DefaultCondition)?.AttributeContext.GetOrCreateAttribute<AttrDeltaE2000DeltaE>(); 
                list.Add(new RecipeCorrectionHistoryTuple(
                    sequence.Sequence,
                    TargetMeasurement?.ColorPreview, 
                    predictedMeasurement?.ColorPreview, 
                    measurement?.ColorPreview, 
                    e2000delta?.Value.Value, 
                    predE2000Delta?.Value.Value, 
                    measurement?.ModificationDate, 
                    measurement?.Oid ?? Guid.Empty));

            }

            // Reverses the list so that the last entry of JobSequences comes first: sequences 1,
            // 2, 3 come out as 3, 2, 1.
            list.Reverse();

            return list;
        }

        [DoNotSerializeToUi]
        public JobSubstrate JobSubstrate
        {
            get
            {
                // For CMYK-and-spot correction jobs, searches the current JobSequence and then the
                // target's measurements for the first measurement whose CMYK print metadata
                // classifies it as Substrate, and builds a new substrate from it on every read.
                // ColorQuality.Substrate is not consulted for this job type.
                if (JobType == JobType.CmykAndSpotWithCorrection)
                {
                    var substrate = JobSequence.Measurements.FirstOrDefault(m => m.GetMetaDataAs<JobMeasurementMetaDataCmykPrint>()?.Classification == PrintMeasurementClassification.Substrate) ??
                                    ColorQuality.Target.Measurements.FirstOrDefault(m => m.GetMetaDataAs<JobMeasurementMetaDataCmykPrint>()?.Classification == PrintMeasurementClassification.Substrate);

                    if (substrate != null)
                    {
                        return jobSubstrateFactory.CreateSubstrate(substrate);
                    }
                }

                else if (ColorQuality.Substrate != null)
                {
                    return ColorQuality.Substrate;
                }

                // Reached when the CMYK search finds nothing, or when another job type has no
                // substrate. A default white base for DefaultCondition is returned in both cases,
                // so this getter does not return null.
                logger.Warn("Failed to load substrate for correction job, create default.");
                return jobSubstrateFactory.CreateDefaultWhitebase(DefaultCondition);
            }
        }

        #endregion

        #region private properties

        private CancellationToken Token => cancellationTokenSource.Token;

        private Task<ColorantSet> GetColorantSetPreviewForLastMeasurementRecipe() =>
            colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(TargetMeasurement.MeasurementRecipe.ColorantSetOid, Token);
        
        #endregion
        
        #region public methods

        /// <summary>
        /// Null arguments throw before any state changes. The unsubscribe runs before
        /// base.Initialize, while ColorQuality still refers to the job from any earlier call. Every
        /// call resets the selection to the new job's last enabled sequence, which discards any
        /// earlier choice.
        /// </summary>
        public override void Initialize(
            JobMeasurement tm,
            ColorQuality cq)
        {
            if (tm == null ||cq == null)
            {
                throw new NullReferenceException();
            }

            if (ColorQuality != null) ColorQuality.RecipePredictionChanged -= OnColorQualityOnRecipePredictionChanged;
            base.Initialize(tm, cq);
            selectedSequence = cq.LastEnabledSequence;
            // Removed again in Dispose, and above for a previous job; without that, the job would
            // keep this data source alive and keep calling it.
            ColorQuality.RecipePredictionChanged += OnColorQualityOnRecipePredictionChanged;
        }

        /// <summary>
        /// canceling CancellationTokenSource Thread if it is Running
        /// </summary>
        private void CancelAndDisposeCancellationTokenSource()
        {
            // Cancels only if cancellation was not already requested, then disposes. Any exception
            // is logged and not rethrown, so Dispose always runs to its end.
            try
            {
                if (cancellationTokenSource?.IsCancellationRequested == false)
                {
                    cancellationTokenSource?.Cancel();
                }
                
                cancellationTokenSource?.Dispose();
            }
                
            catch (Exception exception)
            {
                logger.Error(exception);
            }
        }

        /// <summary>
        /// Runs base cleanup first, then detaches from the job's event, then stops the token
        /// source. After this, colorant set loading can no longer get a token.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (ColorQuality != null)
            {
                ColorQuality.RecipePredictionChanged -= OnColorQualityOnRecipePredictionChanged;
            }

            CancelAndDisposeCancellationTokenSource();
        }

        #endregion
        
        #region public methodes
        
       /// <summary>
       /// Reads ColorQuality without a null check, so it needs Initialize first.
       /// </summary>
       public Guid JobOid => ColorQuality.Oid;

        /// <summary>
        /// Returns 0 when there is no job or no sequence list.
        /// </summary>
        public int NumberOfJobSequences() => ColorQuality?.JobSequences?.Count ?? 0;

        /// <summary>
        /// The argument is a measurement Oid, not a sequence Oid. The first sequence whose
        /// measurement for this target has that Oid becomes selected; if none matches, the
        /// selection becomes null and the sample and prediction read as null.
        /// </summary>
        public void SelectionChanged(Guid selectedItem)
        {
            selectedSequence = ColorQuality?.JobSequences?.FirstOrDefault(e => e?.GetById(TargetMeasurement?.Id ?? 0)?.Oid == selectedItem);
            TriggerUpdate();
        }

        /// <summary>
        /// Falls back to DeltaE2000 when the job, its settings or its template data is missing.
        /// </summary>
        public DeltaAttributeType GetRecipeCorrectionDeltaAttributeType() 
            => ColorQuality?.Settings?.TemplateData?.GetRecipeCorrectionDeltaAttributeType() ?? DeltaAttributeType.DeltaE2000;

        public IHasColorPreviewReadonly PredictedPreview() => PredictedMeasurement;

        public IHasColorPreviewReadonly PhysicalPreview() => SampleMeasurement;

        public IHasColorPreviewReadonly TargetPreview() => TargetMeasurement;

        /// <summary>
        /// Goes through the JobSubstrate getter, so for CMYK jobs each call builds a new substrate.
        /// </summary>
        public IHasColorPreviewReadonly TargetSubstratePreview() => JobSubstrate?.Measurement;

        #endregion

        #region private methods

        /// <summary>
        /// If the newly selected sequence is the job's last one, it passes the last sequence's
        /// measurement for this target to SelectionChanged, which also triggers the update. Any
        /// other sequence only triggers an update and leaves selectedSequence unchanged. The base
        /// handler runs after either branch.
        /// </summary>
        protected override void OnSequenceChanged(SelectedJobSequenceChangedEventArgs sequenceChangedEventArgs)
        {
            if (sequenceChangedEventArgs.SelectedJobSequenceOid == ColorQuality.LastSequence?.Oid)
            {
                SelectionChanged(ColorQuality.LastSequence?.GetById(TargetMeasurement?.Id ?? 0)?.Oid ?? Guid.Empty);
            }
            else
            {
                TriggerUpdate();
            }

            base.OnSequenceChanged(sequenceChangedEventArgs);
        }

        /// <summary>
        /// The job raises this event for all of its measurements, so the Id filter keeps other
        /// targets from causing updates here.
        /// </summary>
        private void OnColorQualityOnRecipePredictionChanged(RecipePredictionChangedEventArgs recipePredictionChangedEventArgs)
        {
            if (recipePredictionChangedEventArgs.Id != TargetMeasurement.Id)
            {
                return;
            }

            TriggerUpdate();
            RecipePredictionChanged?.Invoke(recipePredictionChangedEventArgs);
        }

        /// <summary>
        /// The listed properties are computed on each read and have no change events of their own,
        /// so these notifications are what tell the UI to re-read them. The base update runs first.
        /// </summary>
        protected override void TriggerUpdate()
        {
            base.TriggerUpdate();
            OnPropertyChanged(nameof(RecipeCorrectionHistory));
            OnPropertyChanged(nameof(PredictedPreview));
            OnPropertyChanged(nameof(SampleMeasurement));
            OnPropertyChanged(nameof(PredictedMeasurement));
            OnPropertyChanged(nameof(LastSampleMeasurement));
            OnPropertyChanged(nameof(LastPredictedMeasurement));
        }

        #endregion
    }
}
