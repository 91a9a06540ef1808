/*
 * Pairs newly measured samples with a fixed set of target measurements of a generic model type,
 * for a modal assignment dialog. InitializeAsync resets the state, wraps the targets into
 * MeasurementObject entries with Lab/LCh values and grid positions, builds one edit view model per
 * target in a semaphore-guarded dictionary, and selects the first target. Samples arrive later
 * through AddSamples or SetSamples. They are linked to targets by hand through ItemMovedCommand or
 * by the distance-driven auto assignment, which uses the subclass's GetDistance. Each link is held
 * on both sides: the sample's LinkedOid and the target's AssignedMeasurements list. After each
 * change CheckAssignments re-evaluates completion and raises OnAllMeasurementsAssigned once every
 * target holds at least one measurement.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Tuples.Measurements;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Exceptions;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Synchronization;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Ui.Measurements.ViewModels;
using Selratia.Ui.Modal;
using Selratia.Ui.Widgets.MeasurementAssignment.Models;
using Selratia.Ui.Widgets.MeasurementAssignment.Views;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Widgets.MeasurementAssignment.ViewModels
{
    using static Selratia.Domain.Constants.ColibriModule;
    using Selratia.Domain.DbEntities;
    using Selratia.Domain.Interfaces.Computation;
    using Selratia.Domain.SpectroAbstraction.Dto;
    using Selratia.SpectroServer.Abstraction.Dto;
    using ObriLin.Core;
    using System.Text;

    /// <summary>
    /// Subclasses supply only the distance metric; everything else is shared. T must expose a color
    /// preview, a name, a default spectrum and a Guid identity, because CreateMeasurementObjects
    /// and GetLabCh read all four.
    /// </summary>
    public abstract class GenericMeasurementAssignmentViewModel<T> : ColibriViewModel, IModalMeasurementsAssignedDialogViewModel
        where T : class,
        IHasColorPreviewReadonly,
        IHasNameReadonly,
        ICanGetDefaultSpectrum,
        IEntity<Guid>
    {
        #region Private Members

        /// <summary>
        /// Used only to produce the sequence of thresholds that DoAutoAssignment walks through.
        /// </summary>
        private readonly ILinAl linAl;
        private readonly IColibriLogger logger;
        /// <summary>
        /// Supplies the default illuminant and observer that GetLabCh uses to turn each spectrum
        /// into LCh values.
        /// </summary>
        protected readonly IColibriStatusPoco ColibriStatusPoco;
        protected readonly IColorCoordinateCalculator ColorCoordinateCalculator;
        private readonly IObjectFactory objectFactory;

        /// <summary>
        /// ResetAsync puts this back to false on every reset.
        /// </summary>
        private bool editMode;

        /// <summary>
        /// The targets each carry an AssignedMeasurements list, and each sample carries a LinkedOid
        /// pointing back at a target. Every assignment path updates both sides so the two views
        /// stay consistent.
        /// </summary>
        private List<IMeasurementObjectWithModel<T>> targetMeasurements;
        private List<IMeasurementObjectWithModel<T>> sampleMeasurements;
        
        /// <summary>
        /// Keyed by JobMeasurement Id; CreateMeasurementObjects looks up -1 for models that are not
        /// JobMeasurement. InitializeAsync replaces the whole dictionary with the caller's
        /// instance.
        /// </summary>
        private Dictionary<int, List<MeasurementPointModel>> PointsDictionary { get; set; } = new();
        
        /// <summary>
        /// Measurement meta data coming from spectro server
        /// </summary>
        private MeasurementMetaData measurementMetaData;

        /// <summary>
        /// Derived in CreateMeasurementObjects as the largest print YCoord among the targets plus
        /// one. For example, rows 0 to 3 give 4.
        /// </summary>
        private int maxRowCount;

        /// <summary>
        /// Upper bound on GetDistance for automatic matching. The setter keeps it within 0 to 100.
        /// </summary>
        private double maxAssignThreshold = 10;

        /// <summary>
        /// When true, one sample and one target are paired regardless of their distance.
        /// </summary>
        private bool alwaysAutoAssignSingleTarget = true;

        private bool automaticallyCloseDialogWhenAllMeasurementsAreAssigned = true;
        private bool forceSubstrateMeasurement;
        /// <summary>
        /// Set by InitializeAsync; when false, SelectTargetAsync does nothing, so no edit view
        /// model is ever selected.
        /// </summary>
        private bool displayMeasurementPropertyWindowFlag;
        private EditJobMeasurementViewModel selectedEditJobMeasurementViewModel;
        
        /// <summary>
        /// A dictionary of EditJobMeasurementViewModel that can be indexed using OId of the target.
        /// </summary>
        private readonly Dictionary<Guid, EditJobMeasurementViewModel> editJobMeasurementViewModelDictionary = new();
        
        /// <summary>
        /// A semaphore used to secure editJobMeasurementViewModelDictionary. Every operation on editJobMeasurementViewModelDictionary needs to be made after a successful call of the semaphore Wait method. 
        /// </summary>
        private readonly SemaphoreSlimExtended dictionarySemaphore = new();
        
        /// <summary>
        /// Created at the end of InitializeAsync and set back to null by ResetAsync.
        /// AssignSampleToTarget checks it for null before use.
        /// </summary>
        private ImageMeasurementPointViewModel imageMeasurementPointViewModel;
        /// <summary>
        /// Shared by every wait on dictionarySemaphore. A wait that runs out logs an error and
        /// returns that method's fallback result instead of throwing.
        /// </summary>
        private readonly TimeSpan timeOut = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Each command is built lazily on first access of its property and then reused.
        /// </summary>
        private RamphastosVoidCommand unassignAllCommand;
        private RamphastosVoidCommand assignAllCommand;
        private RamphastosVoidCommand forceAssignAllCommand;
        private RamphastosParameterCommand<SampleAssignmentModel> itemMovedCommand;
        private RamphastosParameterCommand<Guid> unassignMeasurementCommand;
        private RamphastosParameterCommand<Guid> removeMeasurementCommand;
        private RamphastosVoidCommand applyScanningModeSettingsCommand;
        private RamphastosParameterCommand<Guid> selectTargetCommand;
        #endregion
        #region Protected Constructors
        /// <summary>
        /// The two lists are created here so that the first ResetAsync, called from
        /// InitializeAsync, can clear them without null checks.
        /// </summary>
        protected GenericMeasurementAssignmentViewModel(IColibriLogger logger, ILinAl linAl,
            IColorCoordinateCalculator colorCoordinateCalculator,
            IColibriStatusPoco colibriStatusPoco,
            IObjectFactory objectFactory
            )
        {
            this.logger = logger;
            this.ColorCoordinateCalculator = colorCoordinateCalculator;
            this.ColibriStatusPoco = colibriStatusPoco;
            this.objectFactory = objectFactory;
            this.linAl = linAl;
            this.TargetMeasurements = new List<IMeasurementObjectWithModel<T>>();
            this.SampleMeasurements = new List<IMeasurementObjectWithModel<T>>();
            WatchPropertyChanges = false;
        }
        #endregion
        #region Public Methods and Operators

        /// <summary>
        /// The order matters. The reset comes first so that old targets, samples and edit view
        /// models are gone. PointsDictionary must be set before the targets are wrapped, because
        /// CreateMeasurementObjects reads it. The edit view models are built after the targets are
        /// added, since they are paired with targets by list position.
        /// </summary>
        public async Task InitializeAsync(double? aMaxAssignThreshold, bool? anAlwaysAutoAssignSingleTargetFlag, bool? anAutomaticallyCloseDialogWhenAllMeasurementsAreAssignedFlag, IEnumerable<T> newTargetMeasurements, bool aDisplayMeasurementPropertyWindowFlag, bool aForceSubstrateMeasurementFlag, List<MeasurementEditableAttributesModel> averagedMeasurementEditableAttributesModels, bool isMeasurementNameMandatory, Dictionary<int, List<MeasurementPointModel>?> pointsDict, List<ImageModel>? imageModels)
        {
            await ResetAsync().ConfigureAwait(false);

            // The caller's dictionary is stored as is, so later changes the caller makes to it are
            // visible here.
            PointsDictionary = pointsDict;

            var mMetaData =
                await this.GetMeasurementMetaDataAsync().ConfigureAwait(false);
            MeasurementMetaData = mMetaData;

            // A null threshold falls back to 10. A value outside 0 to 100 makes the setter throw
            // here, after the reset, which leaves the dialog with no targets.
            MaxAssignThreshold = aMaxAssignThreshold ?? 10;

            AlwaysAutoAssignSingleTarget = anAlwaysAutoAssignSingleTargetFlag ?? true;

            AutomaticallyCloseDialogWhenAllMeasurementsAreAssigned =
                anAutomaticallyCloseDialogWhenAllMeasurementsAreAssignedFlag ?? true;

            // Passing true as isTarget lets CreateMeasurementObjects update MaxRowCount. The added
            // objects come back sorted by row and then column.
            this.TargetMeasurements.AddRange(CreateMeasurementObjects(newTargetMeasurements, true));

            // This must be set before the selection below, because SelectTargetAsync returns early
            // while the flag is false.
            displayMeasurementPropertyWindowFlag = aDisplayMeasurementPropertyWindowFlag;

            ForceSubstrateMeasurement = aForceSubstrateMeasurementFlag;

            // The i-th attributes model is paired with the i-th target of the sorted list, not
            // with the order the caller passed the targets in.
            await SetMeasurementsAveragingViewModelsAsync(averagedMeasurementEditableAttributesModels, isMeasurementNameMandatory).ConfigureAwait(false);

            // The first target in row/column order becomes the selected one, so its edit view
            // model is shown initially.
            if (this.targetMeasurements.Any())
            {
                await SelectTargetAsync(this.targetMeasurements[0].Oid).ConfigureAwait(false);
            }

            // The image view model is created only after selection, so it does not yet exist while
            // SelectTargetAsync runs during initialization.
            ImageMeasurementPointViewModel = this.objectFactory.Create<ImageMeasurementPointViewModel>();
            ImageMeasurementPointViewModel.Initialize(PointsDictionary,imageModels,-1);
        }
        
        /// <summary>
        /// Always true for this dialog.
        /// </summary>
        public bool ModalModeActive => true;

        /// <summary>
        /// Raised by CheckAssignments every time it finds all targets assigned. Further assignments
        /// after completion raise it again.
        /// </summary>
        public event MeasurementsAssignedEventHandler OnAllMeasurementsAssigned;

        /// <summary>
        /// Walks the targets by index and creates an edit view model from the attributes model at
        /// the same index. When the list is null or shorter, the target still gets a key mapped to
        /// null. For example, 3 targets and 2 models give the third target's Oid a null entry.
        /// Because every target gets a key, SelectTargetAsync's indexer lookup finds an entry, and
        /// the validation and retrieval methods skip the null values.
        /// </summary>
        private async Task SetMeasurementsAveragingViewModelsAsync(IReadOnlyList<MeasurementEditableAttributesModel>? averagedMeasurementEditableAttributesModels, 
            bool isMeasurementNameMandatory)
        {
            // Tracked so the finally block releases the semaphore only when this call actually
            // acquired it.
            var waitSuccess = false;
            try
            {
                waitSuccess =
                    await this.dictionarySemaphore.WaitAsync(timeOut, RamphastosCancellationToken)
                        .ConfigureAwait(false);
                if (!waitSuccess)
                {
                    logger.ErrorFormat("Could not retrieve the semaphore in '{0}'.",
                        nameof(SetMeasurementsAveragingViewModelsAsync));
                    return;
                }
                
                for (var i = 0; i < targetMeasurements.Count; i++)
                {
                    if (averagedMeasurementEditableAttributesModels == null 
                        || averagedMeasurementEditableAttributesModels.Count is var count && i >= count)
                    {
                        editJobMeasurementViewModelDictionary[targetMeasurements[i].Oid] = null;
                        continue;
                    }
                    var measurementsAveragingViewModel =
                        this.objectFactory
                            .Create<EditJobMeasurementViewModel>();
                    
                    measurementsAveragingViewModel.Initialize(
                        averagedMeasurementEditableAttributesModels[i], isMeasurementNameMandatory);
                    
                    editJobMeasurementViewModelDictionary[targetMeasurements[i].Oid] = measurementsAveragingViewModel;
                }
            }
            finally
            {
                if (waitSuccess)
                {
                    dictionarySemaphore.Release();
                }
            }
        }

        
        /// <summary>
        /// Returns false when either list is null or empty. Otherwise it returns true when every
        /// target holds at least one measurement. Leftover samples do not matter: for example, 2
        /// targets with one sample each plus a third unlinked sample counts as all assigned.
        /// </summary>
        public bool AllMeasurementsAssigned
        {
            get
            {
                if (this.TargetMeasurements == null
                    || this.SampleMeasurements == null
                    || this.TargetMeasurements.Count == 0
                    || this.SampleMeasurements.Count == 0)
                {
                    return false;
                }
                foreach (var current in this.TargetMeasurements)
                {
                    if (current.AssignedMeasurements.Count == 0)
                    {
                        return false;
                    }
                }
                return true;
            }
        }


        /// <summary>
        /// Raises a change notification through SetValue.
        /// </summary>
        public bool EditMode
        {
            get
            {
                return this.editMode;
            }
            set
            {
                SetValue(ref this.editMode, value, "EditMode");
            }
        }


        /// <summary>
        /// The setter is private and used only by the constructor. The list is otherwise changed in
        /// place, which raises no notification, so the methods that mutate it call
        /// OnPropertyChanged for TargetMeasurements themselves.
        /// </summary>
        public List<IMeasurementObjectWithModel<T>> TargetMeasurements
        {
            get
            {
                return this.targetMeasurements;
            }
            private set
            {
                SetValue(ref this.targetMeasurements, value, "TargetMeasurements");
            }
        }

        /// <summary>
        /// Changed in place like TargetMeasurements, so the callers that mutate it raise the
        /// SampleMeasurements notification explicitly.
        /// </summary>
        public List<IMeasurementObjectWithModel<T>> SampleMeasurements
        {
            get
            {
                return this.sampleMeasurements;
            }
            private set
            {
                SetValue(ref this.sampleMeasurements, value, "SampleMeasurements");
            }
        }

        /// <summary>
        /// Spectro-Server measurement meta data
        /// </summary>
        public MeasurementMetaData MeasurementMetaData
        {
            // IsScanModeActive, DisplayScanModeSettings, PatchCount and PatchWidth all read
            // through this object, so the setter also announces them.
            get
            {
                return this.measurementMetaData;
            }
            set
            {
                SetValue(ref this.measurementMetaData, value);
                this.OnPropertyChanged(nameof(this.IsScanModeActive));
                this.OnPropertyChanged(nameof(this.DisplayScanModeSettings));
                this.OnPropertyChanged(nameof(this.PatchCount));
                this.OnPropertyChanged(nameof(this.PatchWidth));
            }
        }

        /// <summary>
        /// False when the metadata is null.
        /// </summary>
        public bool IsScanModeActive => this.MeasurementMetaData is { IsScanModeActive: true };

        /// <summary>
        /// Shown only in scan mode and only when at least one of patch width or patch count is
        /// present. For example, scan mode with PatchCount 12 and no width gives true.
        /// </summary>
        public bool DisplayScanModeSettings => this.IsScanModeActive && (this.MeasurementMetaData?.PatchWidth != null || this.MeasurementMetaData?.PatchCount != null);

        [RamphastosWatchOnClient]
        public int? PatchCount
        {
            // Reads straight from the metadata. With null metadata the getter yields null and the
            // null-conditional write in the setter is skipped. Writes only change the in-memory
            // metadata; ApplyScanningModeSettingsCommand is what sends it on.
            get => this.MeasurementMetaData?.PatchCount;
            set => 
                // only setter with get to keep property in RamphastosExposedProperties
                this.MeasurementMetaData?.PatchCount = value;
        }

        [RamphastosWatchOnClient]
        public double? PatchWidth
        {
            // Works the same way as PatchCount: the value is read from and written into the
            // current metadata object only.
            get => this.MeasurementMetaData?.PatchWidth;
            set => 
                // only setter with get to keep property in RamphastosExposedProperties
                this.MeasurementMetaData?.PatchWidth = value;
        }

        /// <summary>
        /// Set by CreateMeasurementObjects only for targets that carry CMYK print metadata; sample
        /// batches leave it unchanged.
        /// </summary>
        public int MaxRowCount
        {
            get
            {
                return this.maxRowCount;
            }
            set
            {
                SetValue(ref this.maxRowCount, value, nameof(this.MaxRowCount));
            }
        }

        /// <summary>
        /// The getter is private, so only this class reads the threshold. The bounds 0 and 100 are
        /// both accepted, while, for example, 100.5 throws ArgumentOutOfRangeException and keeps
        /// the old value.
        /// </summary>
        public double MaxAssignThreshold
        {
            private get
            {
                return this.maxAssignThreshold;
            }
            set
            {
                if (value < 0 || value > 100)
                {
                    throw new ArgumentOutOfRangeException(nameof(MaxAssignThreshold), value, "Invalid value.");
                }
                this.maxAssignThreshold = value;
            }
        }

        /// <summary>
        /// Has a private getter and no change notification; it is read only by DoAutoAssignment.
        /// </summary>
        public bool AlwaysAutoAssignSingleTarget
        {
            private get
            {
                return this.alwaysAutoAssignSingleTarget;
            }
            set
            {
                this.alwaysAutoAssignSingleTarget = value;
            }
        }

        /// <summary>
        /// Stored with a getter and setter only; nothing in this class reads it.
        /// </summary>
        public bool AutomaticallyCloseDialogWhenAllMeasurementsAreAssigned
        {
            get
            {
                return this.automaticallyCloseDialogWhenAllMeasurementsAreAssigned;
            }
            set
            {
                this.automaticallyCloseDialogWhenAllMeasurementsAreAssigned = value;
            }
        }

        /// <summary>
        /// When true, CheckSubstratesAssignmentIfNeeded demands that every substrate target is
        /// assigned.
        /// </summary>
        public bool ForceSubstrateMeasurement
        {
            get
            {
                return this.forceSubstrateMeasurement;
            }
            set
            {
                SetValue(ref this.forceSubstrateMeasurement, value, nameof(this.ForceSubstrateMeasurement));
            }
        }

        /// <summary>
        /// Holds the dictionary entry of the selected target. It can be null, either because that
        /// target has no attributes model or after a reset.
        /// </summary>
        public EditJobMeasurementViewModel? SelectedEditJobMeasurementViewModel
        {
            get => this.selectedEditJobMeasurementViewModel;
            private set => SetValue(ref this.selectedEditJobMeasurementViewModel, value);
        }
        
        public ImageMeasurementPointViewModel? ImageMeasurementPointViewModel
        {
            get => this.imageMeasurementPointViewModel;
            private set => SetValue(ref this.imageMeasurementPointViewModel, value);
        }

        /// <summary>
        /// False while no image view model exists, for example before initialization or after a
        /// reset.
        /// </summary>
        public bool HasImage => ImageMeasurementPointViewModel?.HasImage == true;


        /// <summary>
        /// Waits with only the timeout and no cancellation token, so a cancelled token does not
        /// stop the reset from clearing the dictionary. On timeout the old entries stay in place.
        /// </summary>
        private async Task ClearEditJobMeasurementViewModelsAsync()
        {
            var waitSuccess = false;
            try
            {
                waitSuccess = await this.dictionarySemaphore.WaitAsync(timeOut).ConfigureAwait(false);
                if (!waitSuccess)
                {
                    logger.ErrorFormat("Could not retrieve the semaphore in '{0}'.", 
                        nameof(ClearEditJobMeasurementViewModelsAsync));
                    return;
                }
                this.editJobMeasurementViewModelDictionary.Clear();
            }
            finally
            {
                if (waitSuccess)
                {
                    this.dictionarySemaphore.Release();
                }
            }
        }
        
        /// <summary>
        /// Check only the substrates shouldn't it be a bug when we force them.
        /// </summary>
        /// <returns><c>true</c> = Substrate were not forced or verified that they are all measurement assigned; <c>false</c> otherwise</returns>
        public bool CheckSubstratesAssignmentIfNeeded()
        {
            // check the substrates only if we need to
            if (!this.ForceSubstrateMeasurement)
            {
                return true;
            }
            // With the flag on, the result is true only when at least one target is classified as
            // Substrate and each such target has a non-null, non-empty assigned list. No substrate
            // targets, or a semaphore timeout, gives false. Samples and non-substrate targets are
            // not checked.
            var waitSuccess = false;
            try
            {
                waitSuccess = this.dictionarySemaphore.Wait(timeOut, RamphastosCancellationToken);
                if (!waitSuccess)
                {
                    logger.ErrorFormat("Could not retrieve the semaphore in '{0}'.", 
                        nameof(CheckSubstratesAssignmentIfNeeded));
                    return false;
                }
                // get the target measurements
                var targets = this.targetMeasurements.Where(t => t.Classification == PrintMeasurementClassification.Substrate);
                
                // should it not have target measurements, make sure that it isn't needed
                return targets.ToList() is { Count: > 0 } t && t
                    .All(measurementObjectWithModel =>
                        measurementObjectWithModel.AssignedMeasurements != null &&
                        measurementObjectWithModel.AssignedMeasurements.Any());
                // don't check samples
            }
            finally
            {
                if (waitSuccess)
                {
                    this.dictionarySemaphore.Release();
                }
            }
        }

        /// <summary>
        /// Validates the edit view model of every target that actually received a measurement. Null
        /// view models, Oids no longer among the targets, and unassigned targets are skipped. Each
        /// failure appends the measurement label, the zero-based position of the entry in the
        /// dictionary enumeration, a colon, a newline and the view model's message. On timeout the
        /// method returns false with an empty message.
        /// </summary>
        public bool AreMeasurementsValid(out string message)
        {
            // Assigned first so that the out parameter is set even on the early timeout return.
            message = string.Empty;
            StringBuilder stringBuilder = new StringBuilder();
            bool result = true;
            var waitSuccess = false;
            try
            {
                waitSuccess = this.dictionarySemaphore.Wait(timeOut, RamphastosCancellationToken);
                if (!waitSuccess)
                {
                    logger.ErrorFormat("Could not retrieve the semaphore in '{0}'.", 
                        nameof(AreMeasurementsValid));
                    return false;
                }
                for (var i = 0; i < this.editJobMeasurementViewModelDictionary.Count; i++)
                {
                    // ElementAt walks the dictionary again on each iteration to reach index i.
                    // Both the value and, below, the key come from that same position.
                    var editJobMeasurementViewModel = this.editJobMeasurementViewModelDictionary.ElementAt(i).Value;
                    if (editJobMeasurementViewModel == null) continue;
                    var assignedOid = this.editJobMeasurementViewModelDictionary.ElementAt(i).Key;
                    var target = this.targetMeasurements.FirstOrDefault(t=>t.Oid == assignedOid);
                    if (target == null)
                    {
                        logger.ErrorFormat($"associatedTarget corresponding to Oid ({assignedOid}) not found");
                        continue;
                    }
                    // Only assigned targets are validated, because an unassigned target's
                    // attributes are never sent back.
                    if (target.AssignedMeasurements == null
                        || target.AssignedMeasurements.Count == 0)
                    {
                        continue;
                    }
                    if (editJobMeasurementViewModel != null
                        && !editJobMeasurementViewModel.AreCurrentValuesValid(out var localMessage))
                    {
                        stringBuilder.Append(LiteralsResx.MEASUREMENT);
                        stringBuilder.Append(' ').Append(i).Append(':');
                        stringBuilder.Append(Environment.NewLine);
                        stringBuilder.Append(localMessage);
                        result = false;
                    }
                }
            }
            finally
            {
                if (waitSuccess)
                {
                    this.dictionarySemaphore.Release();
                }
            }
            
            message = stringBuilder.ToString();
            return result;
        }
        
        /// <summary>
        /// Returns a copy keyed by target Oid, leaving out entries whose view model or attributes
        /// model is null. A timeout yields an empty dictionary rather than an error.
        /// </summary>
        public Dictionary<Guid, MeasurementEditableAttributesModel> RetrieveMeasurementEditableAttributesModel()
        {
            var result = new Dictionary<Guid, MeasurementEditableAttributesModel>();
            var waitSuccess = false;
            try
            {
                waitSuccess = this.dictionarySemaphore.Wait(timeOut, RamphastosCancellationToken);
                if (!waitSuccess)
                {
                    logger.ErrorFormat("Could not retrieve the semaphore in '{0}'.", 
                        nameof(RetrieveMeasurementEditableAttributesModel));
                    return result;
                }
                
                foreach (var keyValuePair in editJobMeasurementViewModelDictionary)
                {
                    if (keyValuePair.Value?.MeasurementEditableAttributesModel != null)
                    {
                        result[keyValuePair.Key] = keyValuePair.Value.MeasurementEditableAttributesModel;
                    }
                }
            }
            finally
            {
                if (waitSuccess)
                {
                    this.dictionarySemaphore.Release();
                }
            }
            return result;
        }

        /// <summary>
        /// Starts a measurement through the base class's MeasureAsync and logs the response text.
        /// Any exception is shown to the user and logged instead of propagating.
        /// </summary>
        [RamphastosCommand]
        public async Task MeasureCommand()
        {
            try
            {
                string response = await this.MeasureAsync(this.RamphastosCancellationToken).ConfigureAwait(false);
                logger.DebugFormat("Measure command '{0}'.", response);
            }
            catch (Exception exception)
            {
                ShowErrorAndLogDetails(logger, exception, ColibriModuleEnum.Ui, nameof(MeasureCommand));
            }
        }

        /// <summary>
        /// Unlinks every sample and empties every target. Failures are shown rather than thrown.
        /// </summary>
        public RamphastosVoidCommand UnassignAllCommand => this.unassignAllCommand ??=
        this.CreateCommand(ref this.unassignAllCommand, () =>
        {
            try
            {
                ClearAssignments();
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.Ui, nameof(this.UnassignAllCommand));
            }
        }, nameof(this.UnassignAllCommand));

        /// <summary>
        /// Runs the threshold sweep; the returned completion flag is discarded here, since
        /// CheckAssignments already raises the event.
        /// </summary>
        public RamphastosVoidCommand AssignAllCommand => this.assignAllCommand ??=
            this.CreateCommand(ref this.assignAllCommand, () =>
            {
                try
                {
                    DoAutoAssignment();
                }
                catch (Exception e)
                {
                    ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.Ui, nameof(this.AssignAllCommand));
                }
            }, nameof(this.AssignAllCommand));

        /// <summary>
        /// Runs the escalating sweep that finally pairs any remaining samples with free targets,
        /// regardless of distance.
        /// </summary>
        public RamphastosVoidCommand ForceAssignAllCommand => this.forceAssignAllCommand ??=
            this.CreateCommand(ref this.forceAssignAllCommand, () =>
            {
                try
                {
                    DoForceAutoAssignment();
                }
                catch (Exception e)
                {
                    ShowErrorAndLogDetails(logger,e, ColibriModuleEnum.Ui, nameof(this.ForceAssignAllCommand));
                }
            }, nameof(this.ForceAssignAllCommand));

        /// <summary>
        /// Invoked when the user drags a sample onto a target. A null payload is ignored. An
        /// unknown sample or target Oid makes AssignSampleToTarget throw, and that error is shown
        /// to the user.
        /// </summary>
        public RamphastosParameterCommand<SampleAssignmentModel> ItemMovedCommand => itemMovedCommand ??=
            this.CreateCommand<SampleAssignmentModel>(ref this.itemMovedCommand, sampleAssignmentModel =>
                {
                    try
                    {
                        if (sampleAssignmentModel == null)
                        {
                            logger.Debug("No sampleAssignmentModel => no movement!");
                            return;
                        }
                        AssignSampleToTarget(sampleAssignmentModel.SampleOid, sampleAssignmentModel.TargetOid);
                        this.OnPropertyChanged(nameof(SampleMeasurements));
                        this.OnPropertyChanged(nameof(TargetMeasurements));
                    }
                    catch (Exception e)
                    {
                        ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.Ui, nameof(this.ItemMovedCommand));
                    }
                }, nameof(this.ItemMovedCommand));

        /// <summary>
        /// Smaller values mean closer. The auto assignment compares the result with the threshold,
        /// and on equal distances the later target in the list wins.
        /// </summary>
        protected abstract double GetDistance(IMeasurementObjectWithModel<T> target, IMeasurementObjectWithModel<T> sample);

        /// <summary>
        /// Empties the given target's list and clears LinkedOid on every sample linked to it. An
        /// unknown Oid changes nothing but still raises the two list notifications.
        /// </summary>
        public RamphastosParameterCommand<Guid> UnassignMeasurementCommand => this.unassignMeasurementCommand ??=
            this.CreateValueCommand<Guid>(ref this.unassignMeasurementCommand,
            targetOid =>
            {
                try
                {
                    var target = this.targetMeasurements.FirstOrDefault(t => t.Oid == targetOid);
                    if (target != null)
                    {
                        // Replacing the list through the property raises AssignedMeasurements' own
                        // change notification on the target.
                        target.AssignedMeasurements = [];
                    }

                    // Clears the link of every sample pointing at this target, as the target's
                    // list is emptied entirely.
                    foreach (var sample in this.sampleMeasurements.Where(s => s.LinkedOid == targetOid))
                    {
                        sample.LinkedOid = null;
                    }

                    OnPropertyChanged(nameof(this.SampleMeasurements));
                    OnPropertyChanged(nameof(this.TargetMeasurements));
                }
                catch (Exception e)
                {
                    ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.Ui, nameof(this.UnassignMeasurementCommand));
                }
            }, nameof(this.UnassignMeasurementCommand));

        /// <summary>
        /// Removes the sample from the sample list and from every target's list, then re-announces
        /// AllMeasurementsAssigned, since a target may now be empty. An unknown Oid only raises the
        /// list notifications.
        /// </summary>
        public RamphastosParameterCommand<Guid> RemoveMeasurementCommand => this.removeMeasurementCommand ??=
            this.CreateValueCommand<Guid>(ref this.removeMeasurementCommand, sampleOid =>
                {
                    try
                    {
                        var sample = this.sampleMeasurements.FirstOrDefault(t => t.Oid == sampleOid);
                        if (sample != null)
                        {
                            // The sample is removed from the sample list and from every target's
                            // assigned list.
                            SampleMeasurements.Remove(sample);
                            foreach (var current in this.TargetMeasurements)
                            {
                                current.AssignedMeasurements.RemoveAll(am => am.Oid == sample.Oid);
                            }
                            OnPropertyChanged(nameof(this.AllMeasurementsAssigned));
                        }

                        OnPropertyChanged(nameof(this.SampleMeasurements));
                        OnPropertyChanged(nameof(this.TargetMeasurements));
                    }
                    catch (Exception e)
                    {
                        ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.Ui, nameof(RemoveMeasurementCommand));
                    }
                }, nameof(this.RemoveMeasurementCommand));

        /// <summary>
        /// Sends the edited metadata, including PatchCount and PatchWidth changed through the bound
        /// properties, via the base class. Failures appear as a manual error toast.
        /// </summary>
        public RamphastosVoidCommand ApplyScanningModeSettingsCommand => this.applyScanningModeSettingsCommand ??=
            this.CreateCommand(ref this.applyScanningModeSettingsCommand, async () =>
            {
                try
                {
                    await this.SetMeasurementMetaDataAsync(this.MeasurementMetaData).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    CreateToastr(ex.Message,
                        LiteralsResx.ColorQuality,
                        ToastrTypeEnum.Error,
                        ToastrMessageTypeEnum.Manual,
                        ex);
                }
            }, nameof(this.ApplyScanningModeSettingsCommand));


        /// <summary>
        /// Runs the selection asynchronously from the UI; errors, such as a missing dictionary
        /// entry, become an error toast.
        /// </summary>
        public RamphastosParameterCommand<Guid> SelectTargetCommand => this.selectTargetCommand ??=
            this.CreateValueCommand<Guid>(ref this.selectTargetCommand, async oid =>
            {
                try
                {
                    await this.SelectTargetAsync(oid).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    CreateToastr(ex.Message,
                        LiteralsResx.ColorQuality,
                        ToastrTypeEnum.Error,
                        ToastrMessageTypeEnum.Manual,
                        ex);
                }
            }, nameof(this.SelectTargetCommand));

        /// <summary>
        /// Returns the underlying models of all samples, assigned or not, in a new list.
        /// </summary>
        public IList<T> RetrieveMeasuredSamples()
        {
            return new List<T>(this.SampleMeasurements.Select(i => i.GetModel()));
        }

        /// <summary>
        /// Returns the sample wrappers whose LinkedOid names a target that is still present. The
        /// HashSet keeps each lookup constant-time, so the whole call is linear in the number of
        /// samples.
        /// </summary>
        public IList<IMeasurementObjectWithModel<T>> RetrieveAssignments()
        {
            var targetOids = new HashSet<Guid>(this.TargetMeasurements.Select(i => i.Oid));
            return new List<IMeasurementObjectWithModel<T>>(this.SampleMeasurements.Where(i => i.LinkedOid.HasValue && targetOids.Contains(i.LinkedOid.Value)));
        }
        /// <summary>
        /// Targets are cleared first, so ClearAssignments and ClearSamples run over an empty target
        /// list. Their CheckAssignments calls therefore return false and never raise the completion
        /// event during a reset.
        /// </summary>
        public async Task ResetAsync()
        {
            ClearTargets();
            ClearAssignments();
            ClearSamples();
            await ClearEditJobMeasurementViewModelsAsync().ConfigureAwait(false);
            this.SelectedEditJobMeasurementViewModel = null;
            this.ImageMeasurementPointViewModel = null;
            this.EditMode = false;
        }

        private void ClearTargets()
        {
            this.TargetMeasurements.Clear();
        }

        /// <summary>
        /// The new batch is sorted on its own by row and column and appended after the existing
        /// samples, not merged into their order. Passing false leaves MaxRowCount untouched.
        /// </summary>
        public void AddSamples(IList<T> newSampleMeasurements)
        {
            this.SampleMeasurements.AddRange(CreateMeasurementObjects(newSampleMeasurements, false));
            OnPropertyChanged(nameof(this.SampleMeasurements));
        }

        /// <summary>
        /// Also empties every target's assigned list, because ClearSamples does that before the new
        /// batch is added.
        /// </summary>
        public void SetSamples(IList<T> newSampleMeasurements)
        {
            ClearSamples();
            AddSamples(newSampleMeasurements);
        }

        /// <summary>
        /// The targets' lists are emptied in place, so no target keeps a measurement whose sample
        /// is gone.
        /// </summary>
        private void ClearSamples()
        {
            this.SampleMeasurements.Clear();
            foreach (var current in this.TargetMeasurements)
            {
                current.AssignedMeasurements.Clear();
            }
            CheckAssignments();
            OnPropertyChanged(nameof(this.SampleMeasurements));
        }

        /// <summary>
        /// Each target gets a fresh list through the property, which raises a change notification
        /// per target. Samples stay in the list and are only unlinked.
        /// </summary>
        public void ClearAssignments()
        {
            foreach (var current in this.SampleMeasurements)
            {
                current.LinkedOid = null;
            }
            foreach (var current in this.TargetMeasurements)
            {
                current.AssignedMeasurements = new List<MeasurementModel>();
            }
            CheckAssignments();
            OnPropertyChanged(nameof(this.SampleMeasurements));
            OnPropertyChanged(nameof(this.TargetMeasurements));
        }

        /// <summary>
        /// Throws InvalidOperationException when either Oid is unknown. Otherwise it moves the
        /// sample under the target: the sample is dropped from any target holding it, linked, given
        /// the target's coordinates and appended to the target's list, and completion is rechecked.
        /// A target can hold several samples this way; only the auto assignment limits a target to
        /// one sample.
        /// </summary>
        public void AssignSampleToTarget(Guid sampleOid, Guid targetOid)
        {
            IMeasurementObjectWithModel<T> target = this.TargetMeasurements.FirstOrDefault(i => i.Oid == targetOid);
            if (target == null)
            {
                throw new InvalidOperationException("Target not found!");
            }
            IMeasurementObjectWithModel<T> sample = this.SampleMeasurements.FirstOrDefault(i => i.Oid == sampleOid);
            if (sample == null)
            {
                throw new InvalidOperationException("Sample not found!");
            }

            // A sample may sit in only one target; it is taken out of any target already
            // holding it, while other measurements listed there stay.
            foreach (var current in this.TargetMeasurements)
            {
                var assignedMeasurement = current.AssignedMeasurements.FirstOrDefault(am => am.Oid == sample.Oid);
                if (assignedMeasurement != null)
                {
                    // The filtered copy is set through the property, so the old target raises a
                    // change notification.
                    current.AssignedMeasurements = current.AssignedMeasurements.Where(am => am.Oid != sample.Oid).ToList();
                }
            }

            // Matches when the wrapper exposes JobMeasurement models. Only then is the image view
            // model moved to the target's image and measurement point, and only when an image is
            // present.
            if (target is IMeasurementObjectWithModel<JobMeasurement> jobMeasurementObjectWithModel)
            {
                var model = jobMeasurementObjectWithModel.GetModel();

                if (this.ImageMeasurementPointViewModel != null && this.ImageMeasurementPointViewModel.HasImage)
                {
                    this.ImageMeasurementPointViewModel?.SetSelectedImage(model.Id);
                    this.ImageMeasurementPointViewModel?.UpdateSelectedMeasurementPoint(model.Id);
                }
            }

            // The sample takes over the target's grid position, so its coordinates no longer come
            // from its own metadata.
            sample.LinkedOid = target.Oid;
            sample.XCoord = target.XCoord;
            sample.YCoord = target.YCoord;
            
            // Added in place on the list, which raises no notification of its own;
            // CheckAssignments and the calling commands raise the updates.
            target.AssignedMeasurements.Add(new MeasurementModel(sample.Oid,sample.ColorPreview,sample.Name, sample.LabCh));
            CheckAssignments();
        }

        /// <summary>
        /// One sample and one target with the flag on are paired at an unbounded threshold.
        /// Otherwise one pass runs for each of the 5 values LinSpace yields between 0 and
        /// MaxAssignThreshold. A pair is claimed in the first pass whose threshold reaches its
        /// distance, and a sample linked in an earlier pass is not reconsidered.
        /// </summary>
        public bool DoAutoAssignment()
        {
            if (this.SampleMeasurements.Count == 1 && this.TargetMeasurements.Count == 1 && this.AlwaysAutoAssignSingleTarget)
            {
                DoAutoAssignment(double.MaxValue);
            }
            else
            {
                foreach (var current in this.linAl.LinSpace(0, this.MaxAssignThreshold, 5))
                {
                    DoAutoAssignment(current);
                }
            }
            return CheckAssignments();
        }

        /// <summary>
        /// After the normal sweep it widens the threshold step by step. With a threshold of 10 the
        /// extra passes use 20, 50, 100 and then double.MaxValue. The last pass pairs any unlinked
        /// sample with any free target, regardless of distance.
        /// </summary>
        public bool DoForceAutoAssignment()
        {
            DoAutoAssignment();
            DoAutoAssignment(this.MaxAssignThreshold * 2);
            DoAutoAssignment(this.MaxAssignThreshold * 5);
            DoAutoAssignment(this.MaxAssignThreshold * 10);
            DoAutoAssignment(double.MaxValue);
            return CheckAssignments();
        }
        /// <summary>
        /// Stores incoming metadata and reports it as handled. Null metadata leaves the current
        /// value in place and is reported as not handled.
        /// </summary>
        public override MeasurementReceivedHandler MeasurementMetaDataReceived(MeasurementMetaData mMetaData)
        {
            if (mMetaData != null)
            {
                MeasurementMetaData = mMetaData;
                return new MeasurementReceivedHandler { MeasurementWasHandled = true, ResponsibleObjectType = GetType() };
            }

            return new MeasurementReceivedHandler { MeasurementWasHandled = false, ResponsibleObjectType = GetType() };
        }
        
        #endregion
        #region private methods
        /// <summary>
        /// Announces AllMeasurementsAssigned on every call, even when the result is false, so
        /// bindings always refresh after a change.
        /// </summary>
        private bool CheckAssignments()
        {
            OnPropertyChanged(nameof(this.AllMeasurementsAssigned));
            if (!AllMeasurementsAssigned)
            {
                return false;
            }
            OnAllMeasurementsAssigned?.Invoke(new MeasurementsAssignedEventArgs());
            return true;
        }

        /// <summary>
        /// Greedy in sample order. Each unlinked sample picks the nearest target that no sample
        /// links to and that this pass has not already handed out. The pair is kept only when the
        /// distance does not exceed the threshold. For example, with S1–A = 1, S1–B = 3, S2–A = 2,
        /// S2–B = 4 and a threshold of 5, S1 takes A, and S2 is left only B, at 4. Pairs are
        /// collected first and applied afterwards, so the selection is not affected by the changes
        /// AssignSampleToTarget makes.
        /// </summary>
        private void DoAutoAssignment(double currentMinAssignmentThreshold)
        {
            // Collects targets that already hold a sample through a link, so the auto assignment
            // gives each target at most one sample.
            var aussignedTargetOids = new HashSet<Guid>(this.SampleMeasurements.Where(i => i.LinkedOid.HasValue).Select(i => i.LinkedOid.Value));
            var samplesTargets = new Dictionary<Guid, Guid>();
            foreach (var currentSample in this.SampleMeasurements.Where(i => !i.LinkedOid.HasValue))
            {
                var currentMinDistance = double.MaxValue;
                Guid? targetOid = null;
                foreach (var currentTarget in this.TargetMeasurements)
                {
                    if (!aussignedTargetOids.Contains(currentTarget.Oid))
                    {
                        var distance = GetDistance(currentTarget,currentSample);
                        // Written as "not greater" so that equal distances move the choice to the
                        // later target.
                        if (!(distance > currentMinDistance))
                        {
                            currentMinDistance = distance;
                            targetOid = currentTarget.Oid;
                        }
                    }
                }
                // A distance exactly equal to the threshold is accepted.
                if (targetOid is not null && !(currentMinDistance > currentMinAssignmentThreshold))
                {
                    samplesTargets.Add(currentSample.Oid, targetOid.Value);
                    aussignedTargetOids.Add(targetOid.Value);
                }
            }
            foreach (var current in samplesTargets)
            {
                AssignSampleToTarget(current.Key, current.Value);
            }
            ForceUpdate();
        }

        /// <summary>
        /// Only JobMeasurement models with CMYK print metadata get real coordinates and a
        /// classification; every other model sits at column 0, row 0 with the default
        /// classification. The result is ordered by row and then column. For example, entries at
        /// (1,0), (0,1) and (0,0) come back as (0,0), (1,0), (0,1).
        /// </summary>
        private List<MeasurementObject<T>> CreateMeasurementObjects(IEnumerable<T> sampleList, bool isTarget)
        {
            var measurementObjects = new List<MeasurementObject<T>>();
            var maxYCoord = 0;
            var containsPrintMeasurement = false;
            foreach (T current in sampleList)
            {
                var xCoord = 0;
                var yCoord = 0;
                var classification = default(PrintMeasurementClassification);
                var jobMeasurement = current as JobMeasurement;
                if (jobMeasurement?.GetMetaData<JobMeasurementMetaDataCmykPrint>() is { } measurementMetaDataPrintCmyk)
                {
                    containsPrintMeasurement = true;
                    xCoord = measurementMetaDataPrintCmyk.XCoord;
                    yCoord = measurementMetaDataPrintCmyk.YCoord;
                    classification = measurementMetaDataPrintCmyk.Classification;
                    if (yCoord > maxYCoord)
                    {
                        maxYCoord = yCoord;
                    }
                }
                // Models that are not JobMeasurement look up key -1. A failed lookup leaves the
                // object without measurement points.
                var measurementPointAvailable = this.PointsDictionary.TryGetValue(jobMeasurement?.Id??-1, out var measurementPoint);
                measurementObjects.Add(
                    new MeasurementObject<T>(
                        current.Oid,
                        current.ColorPreview, 
                        current.Name, 
                        GetLabCh(current), 
                        xCoord, 
                        yCoord, 
                        classification,
                        current,
                        measurementPointAvailable ? measurementPoint : null));
            }
            // The non-short-circuit & gives the same result as && here, since both operands are
            // plain booleans.
            if (containsPrintMeasurement & isTarget)
            {
                this.MaxRowCount = maxYCoord + 1;
            }
            return measurementObjects
                .OrderBy(mo => mo.YCoord)
                .ThenBy(mo => mo.XCoord)
                .ToList();
        }

        /// <summary>
        /// A model without a default spectrum gets LCh built from three NaN Lab values, which then
        /// shows as NaN in the Tooltip. Otherwise the LCh values are computed from the spectrum
        /// under the default illuminant and observer, taking the sample's bandpass-corrected state
        /// into account.
        /// </summary>
        private IColorCoordLabCh GetLabCh(T sample)
        {
            var spectrum = sample.DefaultSpectrum();
            var bandpassCorrectedState = sample.GetBandpassCorrectedState();
            return spectrum == null
                ? this.ColorCoordinateCalculator.LabChFromLab(double.NaN, double.NaN, double.NaN)
                : this.ColorCoordinateCalculator.LabChFromSpectrum(spectrum,
                    this.ColibriStatusPoco.DefaultStdIlluminant, this.ColibriStatusPoco.DefaultStdObserver,
                    bandpassCorrectedState);
        }

        /// <summary>
        /// Needed after in-place list changes, which otherwise raise no notification.
        /// </summary>
        private void ForceUpdate()
        {
            OnPropertyChanged(nameof(this.SampleMeasurements));
            OnPropertyChanged(nameof(this.TargetMeasurements));
        }

        /// <summary>
        /// Does nothing when the property window is disabled. An unknown Oid is logged and ignored.
        /// All targets are deselected before the wait, so a timeout leaves no target selected.
        /// </summary>
        private async Task SelectTargetAsync(Guid oid)
        {
            if (!this.displayMeasurementPropertyWindowFlag)
            {
                return;
            }

            var targetToSelect = this.targetMeasurements.FirstOrDefault(t => t.Oid == oid);
            if (targetToSelect == null)
            {
                logger.ErrorFormat($"Select target Oid ({oid}) not found");
                return;
            }

            DeselectAllTargets();

            var waitSuccess = false;
            try
            {
                waitSuccess = await this.dictionarySemaphore.WaitAsync(timeOut, RamphastosCancellationToken).ConfigureAwait(false);
                if (!waitSuccess)
                {
                    logger.ErrorFormat("Could not retrieve the semaphore in '{0}'.",
                        nameof(SelectTargetAsync));
                    return;
                }

                // The indexer relies on SetMeasurementsAveragingViewModelsAsync having given every
                // target a key; the value may be null.
                SelectedEditJobMeasurementViewModel = editJobMeasurementViewModelDictionary[oid];
                targetToSelect.IsSelected = true;
            }
            finally
            {
                if (waitSuccess)
                {
                    this.dictionarySemaphore.Release();
                }

                // Raised in the finally block, so the UI refreshes even after a timeout, because
                // IsSelected itself raises no notification.
                OnPropertyChanged(nameof(TargetMeasurements));
                OnPropertyChanged(nameof(SelectedEditJobMeasurementViewModel));
            }
        }

        /// <summary>
        /// IsSelected is a plain property, so the caller must announce TargetMeasurements
        /// afterwards.
        /// </summary>
        private void DeselectAllTargets()
        {
            foreach (var target in this.targetMeasurements)
            {
                target.IsSelected = false;
            }
        }
        #endregion

        /// <summary>
        /// Wraps one target or sample for display. Only LinkedOid and AssignedMeasurements raise
        /// change notifications; the coordinates, classification and selection flag are plain
        /// properties.
        /// </summary>
        public class MeasurementObject<TModel> : NotifyingObject, IMeasurementObjectWithModel<TModel>
        {
            private Guid? linkedOid;

            /// <summary>
            /// the model is private to hide it to xaml and new generation of code. It is bad IMO.
            /// </summary>
            [DoNotSerializeToUi]
            private readonly TModel privateModel;

            private List<MeasurementModel> assignedMeasurements;

            /// <summary>
            /// Every object starts with an empty assigned list, which ClearSamples and
            /// RemoveMeasurementCommand rely on, since they call Clear and RemoveAll without null
            /// checks.
            /// </summary>
            public MeasurementObject(Guid oid, string colorPreview, string name, IColorCoordLabCh labCh, int xCoord,int yCoord,PrintMeasurementClassification classification,TModel model,List<MeasurementPointModel>? measurementPoint=null)
            {
                Oid = oid;
                ColorPreview = colorPreview;
                privateModel = model;
                LabCh = labCh;
                Name = name;
                XCoord = xCoord;
                YCoord = yCoord;
                Classification = classification;
                AssignedMeasurements = new List<MeasurementModel>();
                MeasurementPoint = measurementPoint;
            }
            /// <summary>
            /// Used as the identity when linking samples to targets and as the key of the edit view
            /// model dictionary.
            /// </summary>
            public Guid Oid { get; set; }

            public Guid? LinkedOid
            {
                get
                {
                    return this.linkedOid;
                }
                set
                {
                    SetValue(ref this.linkedOid, value, nameof(this.LinkedOid));
                }
            }

            public string ColorPreview { get; }
            
            public string Name { get; }

            public IColorCoordLabCh LabCh { get; }
            
            /// <summary>
            /// Takes the label of the first measurement point, or an empty string when there are no
            /// points.
            /// </summary>
            public string Label => MeasurementPoint?.FirstOrDefault()?.Label ?? "";

            public List<MeasurementPointModel>? MeasurementPoint { get; }
            
            /// <summary>
            /// Values are formatted with two decimals, for example "Patch 1 (L* 52.31|a* -3.10|b*
            /// 7.45)".
            /// </summary>
            public string Tooltip => $"{Name} (L* {LabCh.L:F2}|a* {LabCh.a:F2}|b* {LabCh.b:F2})";

            public TModel GetModel()
            {
                return privateModel;
            }

            public List<MeasurementModel> AssignedMeasurements
            {
                get
                {
                    return this.assignedMeasurements;
                }
                set
                {
                    SetValue(ref this.assignedMeasurements, value, nameof(this.AssignedMeasurements));
                }
            }

            /// <summary>
            /// Settable because AssignSampleToTarget copies the target's row and column onto the
            /// sample.
            /// </summary>
            public int YCoord
            {
                get;
                set;
            }
            
            public int XCoord
            {
                get;
                set;
            }
            
            public PrintMeasurementClassification Classification
            {
                get;
                set;
            }

            public bool IsSelected
            {
                get;
                set;
            }

            /// <summary>
            /// Empty when the model is not a JobMeasurement or has no CMYK print metadata.
            /// </summary>
            public string? GeneratedName => (this.privateModel as JobMeasurement)?.GetMetaDataAs<JobMeasurementMetaDataCmykPrint>()?.GenericDisplayName ?? "";
        }

        
    }
}
