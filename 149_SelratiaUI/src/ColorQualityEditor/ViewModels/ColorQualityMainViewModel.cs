/*
 * Runs the editing screen for one color quality job and routes spectrometer samples into that
 * job's measurement sequences. Init loads the job and checks access, wires the title, summary and
 * widgets child view models, and reports whether every wizard step is valid. MeasurementReceived
 * blocks on HandleIncomingMeasurementAsync, which handles one batch of samples at a time behind a
 * one-slot semaphore. That method turns the samples into job measurements and sends them into new
 * sequences directly, into an averaging assignment dialog, or into a plain assignment dialog. Both
 * dialog paths end in SaveAssignedSequence, which adds a JobSequence through the widgets view
 * model and starts a background auto-save; while it runs, the Saving flag makes new samples be
 * refused. CanClose and TryCloseWithActionAsync protect unsaved tracking changes with a save,
 * discard or cancel prompt.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext.ColorQualityDataContext;
using Selratia.Domain.DataContext.ColorQualityDataContext.DataSource;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.ColorQualityAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Extensions;
using Selratia.Domain.Extensions.Domain;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Converters;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.SpectroAbstraction.Dto;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Framework.Time;
using Selratia.Localization;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.Cq.Entities.Sample;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.SpectroServer.Abstraction;
using Selratia.SpectroServer.Abstraction.Dto;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Ui.ColorQualityEditor.Models;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.Services;
using Selratia.Ui.TabMenu.Models;
using Selratia.Ui.Widgets.MeasurementAssignment.Models;
using Selratia.Ui.Widgets.MeasurementAssignment.ViewModels;
using ObriLin.Core.Routing;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Tuples.Measurements;
using Selratia.Ui.Measurements;
using Selratia.Ui.Widgets.MeasurementAssignment;

#endregion

namespace Selratia.Ui.ColorQualityEditor.ViewModels
{
    /// <summary>
    /// The template binds the {ColorQualityOid} segment. BuildRoute builds the full path for it
    /// under a "main/" prefix, and GetRoute feeds it the Oid of the loaded job.
    /// </summary>
    [RamphastosRouting("colorquality/{ColorQualityOid}")]
    public class ColorQualityMainViewModel : ColibriViewModel,
                                             IDisposable,
                                             IClosableAware,
                                             IRouting,
                                             IWindowName
    {
        /// <summary>
        /// This is the same path segment that is written literally in the routing attribute
        /// template. Changing only this constant makes BuildRoute produce paths that the attribute
        /// template no longer matches.
        /// </summary>
        public const string Route = "colorquality";
        
        private readonly IColibriLoggerSingleton log;
        private readonly IObjectFactory objectFactory;
        private readonly IJobMeasurementFactory jobMeasurementFactory;
        private readonly IJobSequenceFactory jobSequenceFactory;
        private readonly IIfrxImporterMeasurementFactory measurementFactory;
        private readonly IWhiteLabelService whiteLabelService;
        private readonly ISpectrumConditionFactory spectrumConditionFactory;
        private readonly IJobConditionFactory jobConditionFactory;
        private readonly ISpectrumHelper spectrumHelper;
        private readonly IColorQualityUiService colorQualityUiService;

        private readonly IOverWhiteAndBlackModelConverter overWhiteAndBlackModelConverter;
        private readonly IJobMeasurementMetaDataFactory jobMeasurementMetaDataFactory;
        private readonly IColorQualityUiValidationService colorQualityUiValidationService;
        private readonly ExtendedOverWhiteAndBlackModelConverter extendedOverWhiteAndBlackModelConverter;
        private readonly MeasurementEditableAttributesModelFactory measurementEditableAttributesModelFactory;
        private readonly IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider;
        private readonly ICustomPropertyBizService customPropertyBizService;
        private readonly IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache;

        /// <summary>
        /// With one permit, HandleIncomingMeasurementAsync processes at most one sample batch at a
        /// time. A second batch waits until the first one releases the slot in its finally block.
        /// </summary>
        private const int NumMeasurementSemaphores = 1;
        
        /// <summary>
        /// Holds the job being edited. It is set through the ColorQuality property in Init and read
        /// directly by many helpers below, which therefore assume Init has already run.
        /// </summary>
        private ColorQuality colorQuality;

        private ColorQualityTitleViewModel titleViewModel;
        private ColorQualitySummaryWithActionsViewModel summaryWithActionsViewModel;
        private ColorQualityWidgetsViewModel widgetsViewModel;
        /// <summary>
        /// Backing field for Saving. It is true while a background auto-save or a save started from
        /// the close dialog runs, and HandleIncomingMeasurementAsync refuses samples while it is
        /// set.
        /// </summary>
        private bool saving;
        /// <summary>
        /// Built by CreateAndInitializeAveragingMeasurementAssignmentViewModelAsync each time a new
        /// averaging dialog opens. The previous instance is disposed first, and Reset is called on
        /// it when the dialogs stop.
        /// </summary>
        private AveragingMeasurementAssignmentViewModel averagingMeasurementAssignmentViewModel;
        /// <summary>
        /// Built by CreateAndInitializeMeasurementAssignmentViewModelAsync whenever a new plain
        /// dialog opens. Once it is non-null, MeasurementMetaDataReceived forwards metadata to it
        /// for non-averaging jobs.
        /// </summary>
        private JobMeasurementMeasurementAssignmentViewModel measurementAssignmentViewModel;

        /// <summary>
        /// For an Oid g, returns "main/colorquality/" followed by g in the Guid's default string
        /// format, so the path matches the route template above.
        /// </summary>
        public static string BuildRoute(Guid colorQualityOid)
        {
            return "main" + "/" + Route + "/" + colorQualityOid;
        }

        /// <summary>
        /// The initial and maximum counts are both one, so the semaphore acts as an async mutex.
        /// WaitAsync observes the view model's cancellation token and is awaited before the try
        /// block, so a cancelled wait never reaches the Release in finally.
        /// </summary>
        private readonly SemaphoreSlim measurementSemaphore = new SemaphoreSlim(NumMeasurementSemaphores,
                                                                                NumMeasurementSemaphores);
        
        /// <summary>
        /// Stores the injected services and child view models. Only the title is initialized here,
        /// with the white-label job name and an empty second argument. The widgets and summary view
        /// models stay uninitialized until Init supplies a ColorQuality.
        /// </summary>
        public ColorQualityMainViewModel(IObjectFactory objectFactory,
                                         IColibriLoggerSingleton log,
                                         IJobMeasurementFactory jobMeasurementFactory,
                                         IJobSequenceFactory jobSequenceFactory,
                                         IIfrxImporterMeasurementFactory measurementFactory,
                                         ISpectrumConditionFactory spectrumConditionFactory,
                                         IWhiteLabelService whiteLabelService,
                                         IJobConditionFactory jobConditionFactory,
                                         ISpectrumHelper spectrumHelper,
                                         IColorQualityUiService colorQualityUiService,
                                         ColorQualityWidgetsViewModel colorQualityWidgetsViewModel,
                                         ColorQualitySummaryWithActionsViewModel colorQualitySummaryWithActionsViewModel,
                                         ColorQualityTitleViewModel colorQualityTitleViewModel,
                                         IOverWhiteAndBlackModelConverter overWhiteAndBlackModelConverter,
                                         IJobMeasurementMetaDataFactory jobMeasurementMetaDataFactory,
                                         IColorQualityUiValidationService colorQualityUiValidationService,
                                         ExtendedOverWhiteAndBlackModelConverter extendedOverWhiteAndBlackModelConverter,
                                         MeasurementEditableAttributesModelFactory measurementEditableAttributesModelFactory,
                                         IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider,
                                         ICustomPropertyBizService customPropertyBizService, IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache)
        {
            this.objectFactory = objectFactory;
            this.log = log;
            this.jobMeasurementFactory = jobMeasurementFactory;
            this.overWhiteAndBlackModelConverter = overWhiteAndBlackModelConverter;
            this.jobMeasurementMetaDataFactory = jobMeasurementMetaDataFactory;
            this.colorQualityUiValidationService = colorQualityUiValidationService;
            this.extendedOverWhiteAndBlackModelConverter = extendedOverWhiteAndBlackModelConverter;
            this.measurementEditableAttributesModelFactory = measurementEditableAttributesModelFactory;
            this.selratiaClaimsPrincipalProvider = selratiaClaimsPrincipalProvider;
            this.customPropertyBizService = customPropertyBizService;
            this.colorantSetWithoutCalibrationSamplesCache = colorantSetWithoutCalibrationSamplesCache;

            this.jobSequenceFactory = jobSequenceFactory;
            this.measurementFactory = measurementFactory;
            this.spectrumConditionFactory = spectrumConditionFactory;
            this.whiteLabelService = whiteLabelService;
            this.jobConditionFactory = jobConditionFactory;
            this.spectrumHelper = spectrumHelper;
            this.colorQualityUiService = colorQualityUiService;

            WatchPropertyChanges = false;

            TitleViewModel = colorQualityTitleViewModel;
            WidgetsViewModel = colorQualityWidgetsViewModel;

            TitleViewModel.Initialize(whiteLabelService.JobName(), "");

            SummaryWithActionsViewModel = colorQualitySummaryWithActionsViewModel;
        }

        /// <summary>
        /// Returns true when the validation service reports every wizard step of the job valid.
        /// When it returns false, invalidStep carries the step the service reported and the log
        /// line records a redirect to the wizard. Throws NotEnoughPermissionsException when the
        /// current user has no access to the job or its folder.
        /// </summary>
        public bool Init(ColorQuality newColorQuality,
                         out ColorQualityWizardStepEnumeration? invalidStep)
        {
            // The init context is disposed when this block exits, on either return path and also
            // when the argument check or the permission check throws.
            using (new ColorQualityMainViewInitContext())
            {
                Check.ArgumentNullCheck(newColorQuality, nameof(newColorQuality), nameof(Init));

                SetSecondaryMenu(cssClass: "fas fa-tachometer-alt",
                                 module: SecondaryMenuModuleEnum.SecondaryMenuColorQuality,
                                 toolTip: LiteralsResx.SUMMARY);

                // The job is assigned before the folder lookup and the access check. A failed
                // check therefore still leaves ColorQuality set on this instance, even though the
                // exception propagates.
                ColorQuality = newColorQuality;

                // A job without a folder Oid sends a null group list to the access check.
                // Otherwise the folder is loaded through a newly created repository, and the Oids
                // of its attached user groups are passed instead.
                var folder = !ColorQuality.FolderOid.HasValue
                                 ? null
                                 : objectFactory.Create<IFolderRepository>()
                                                .GetSingle(ColorQuality.FolderOid.Value,
                                                           RamphastosCancellationToken);

                var userState = objectFactory.Create<IUserState>();
                if (!userState.HasAccessTo(ColorQuality,
                                           folder?.UserGroupFolder.Select(group => group.ColibriUserGroupOid).ToList()))
                {
                    throw new NotEnoughPermissionsException();
                }

                // The job enters the user state's cache only after access has been granted. The
                // DoNotSave branch of TryCloseWithActionAsync removes it again.
                userState.ColorQualityUserCache.Add(ColorQuality);

                // The widgets view model receives a back reference to this view model right after
                // its own initialization with the job.
                WidgetsViewModel.Initialize(ColorQuality);
                WidgetsViewModel.MainViewModel = this;

                SummaryWithActionsViewModel.Initialize(ColorQuality);
                // This subscription is undone in Dispose. Calling Init a second time on the same
                // instance subscribes the handler twice, so manual saves would copy memos twice.
                SummaryWithActionsViewModel.ManualSaveTriggered += OnManualSaveTriggered;

                if (colorQualityUiValidationService.AreAllStepsValid(colorQuality,
                                                                     out invalidStep))
                {
                    return true;
                }

                log.DebugFormat("Layout or custom properties are not valid. Redirecting to Wizard! (invalid step = {0}",
                                invalidStep);

                return false;
            }
        }

        /// <summary>
        /// Excluded from UI serialization. The private setter is only used by Init.
        /// </summary>
        [DoNotSerializeToUi] public ColorQuality ColorQuality
        {
            get { return colorQuality; }
            private set { colorQuality = value; }
        }

        /// <summary>
        /// Before Init has loaded a job, this falls back to Guid.Empty, so GetRoute can still be
        /// called.
        /// </summary>
        public Guid ColorQualityOid => ColorQuality?.Oid ?? Guid.Empty;
        
        public string GetRoute()
        {
            return BuildRoute(ColorQualityOid);
        }

        /// <summary>
        /// Example: a job named "A" with white-label job name "J" gives "A - J". An unnamed job, or
        /// no job at all, gives just "J".
        /// </summary>
        public string TryGetName()
        {
            var colorQualityName = ColorQuality?.Name ?? "";
            return string.IsNullOrEmpty(colorQualityName)
                       ? whiteLabelService.JobName()
                       : $"{colorQualityName} - {whiteLabelService.JobName()}";
        }

        public ColorQualityTitleViewModel TitleViewModel
        {
            get { return titleViewModel; }
            private set { SetValue(ref titleViewModel, value); }
        }

        public ColorQualitySummaryWithActionsViewModel SummaryWithActionsViewModel
        {
            get { return summaryWithActionsViewModel; }
            private set { SetValue(ref summaryWithActionsViewModel, value); }
        }

        public ColorQualityWidgetsViewModel WidgetsViewModel
        {
            get { return widgetsViewModel; }
            private set { SetValue(ref widgetsViewModel, value); }
        }

        /// <summary>
        /// Raised through SetValue like the other child properties. HandleIncomingMeasurementAsync
        /// checks it first and returns false while it is true.
        /// </summary>
        public bool Saving
        {
            get { return saving; }
            private set { SetValue(ref saving, value); }
        }

        /// <summary>
        /// Rebuilds the over-white spectra of every target measurement in the default maximum-range
        /// format and sends the whole collection, in target order, to
        /// TrySetStandardSpectraOnSpectroDevice. Any exception is logged and swallowed, so callers
        /// never see a failure.
        /// </summary>
        public void TrySetTargetOnSpectroDevice()
        {
            try
            {
                // Nothing is sent when the job has no target measurements or no default condition.
                // Every spectrum condition built below needs that condition's filter and bandpass
                // state.
                if (ColorQuality?.Target?.Measurements == null ||
                    ColorQuality.Target.Measurements?.Count <= 0 ||
                    ColorQuality.DefaultCondition == null)
                {
                    return;
                }

                var defaultCondition = ColorQuality.DefaultCondition;
                var overWhiteSpectraList = new List<OverwhiteSpectrum>();
                foreach (var abstractJobMeasurement in ColorQuality.Target.Measurements)
                {
                    // Measurements whose data cannot be read as AbstractJobMeasurementData are
                    // skipped and contribute no spectra.
                    var jobMeasurementData =
                        abstractJobMeasurement.GetDataAs<AbstractJobMeasurementData>();
                    if (jobMeasurementData == null)
                    {
                        continue;
                    }

                    var overWhiteSpectra = jobMeasurementData.GetOnlyOverwhiteSpectra();

                    // Each spectrum in the returned list is replaced by its conversion to this one
                    // format. The spectrum condition below declares the same format, so the
                    // condition and the data agree.
                    var spectrumFormatNew = SpectrumFormat.NewDefaultMaxRange;
                    for (var index = 0; index < overWhiteSpectra.Count; index++)
                    {
                        var spectrumList = overWhiteSpectra[index];
                        overWhiteSpectra[index] = spectrumHelper.ConvertSpectrumToNewFormat(
                                                                 spectralData: spectrumList,
                                                                 targetSpectrumFormat: spectrumFormatNew);
                    }

                    // A default condition without a filter type is treated as the wildcard filter.
                    // If the combined filter comes back null, the filter, filter cutoff and UV
                    // cutoff are all passed as null.
                    var filter = defaultCondition.ColorQualityFilterType ??
                                 ColorQualityFilterType.Wildcard;
                    var filterCombined = filter.ToFilterTypeCombined();

                    // Geometry, specular, origin, instrument type and serial number come from each
                    // measurement, while filter and bandpass state come from the job's default
                    // condition. The aperture is left unset.
                    var spectrumCondition = spectrumConditionFactory.Create(spectrumFormat: spectrumFormatNew,
                                                                            jobMeasurementData.GeometryType(),
                                                                            jobMeasurementData.SpecularType(),
                                                                            jobMeasurementData.OriginType
                                                                                              .ToSpectrumOriginType(),
                                                                            InstrumentType.FromIdOrDefault(jobMeasurementData.InstrumentTypeId),
                                                                            jobMeasurementData.InstrumentSerialNumber,
                                                                            aperture: null,
                                                                            filter: filterCombined?.Filter,
                                                                            filterCutoff: filterCombined?.FilterCutoff,
                                                                            uvCutoff: filterCombined?.CutOff,
                                                                            bandpassCorrectedState: defaultCondition
                                                                                .BandpassCorrectedState
                                                                                .ConvertToSpectrometer());

                    // Only over-white spectra go in; over-black spectra and creation date are
                    // null. The resulting measurement's SpectraOverWhite are appended to the list
                    // shared by all targets.
                    var measurement = measurementFactory.Create(spectrumCondition: spectrumCondition,
                                                                overWhiteSpectra: overWhiteSpectra,
                                                                overBlackSpectra: null,
                                                                creationDate: null);

                    overWhiteSpectraList.AddRange(measurement.SpectraOverWhite);
                }

                TrySetStandardSpectraOnSpectroDevice(overWhiteSpectraList);
            }
            catch (Exception exception)
            {
                log.Error("Could not set target on spectrometer.", exception);
            }
        }

        /// <summary>
        /// Undoes the event subscription made in Init and disposes the summary and widgets view
        /// models. The summary view model is assigned in the constructor, so it is set here.
        /// </summary>
        public void Dispose()
        {
            log.Debug(nameof(ColorQualityMainViewModel) + " " + nameof(Dispose) + "()");
            SummaryWithActionsViewModel.ManualSaveTriggered -= OnManualSaveTriggered;
            summaryWithActionsViewModel.Dispose();
            widgetsViewModel?.Dispose();
        }
        
        /// <summary>
        /// Reopens assignment for an existing sequence. Jobs that need averaging pass the sequence
        /// to the averaging dialog in edit mode with no new measurements. Otherwise every
        /// measurement of the sequence is recreated against the job's conditions and shown in the
        /// plain dialog in edit mode. UserFriendlyException becomes a warning toast; any other
        /// exception goes to the shared error display.
        /// </summary>
        public async Task ReassignMeasurementsAsync(
            JobSequence currentJobSequence)
        {
            try
            {
                if (MustUseAveragingMeasurementAssignmentViewModel())
                {
                    await AssignAveragingMeasurementsModalAsync(jobMeasurements: null, currentJobSequence: currentJobSequence).ConfigureAwait(false);
                    return;
                }

                // The list is sized to the sequence, with one new JobMeasurement per existing
                // measurement. Each uses the default condition, all conditions of the job, and no
                // new classification.
                var jobMeasurements = new List<JobMeasurement>(currentJobSequence.Measurements.Count);
                foreach (var measurement in currentJobSequence.Measurements)
                {   
                    var jobMeasurement = jobMeasurementFactory.Create(jobMeasurement: measurement,
                                                                      condition: this.colorQuality.DefaultCondition,
                                                                      allConditions: this.colorQuality.Conditions, newClassification: null);

                    jobMeasurements.Add(jobMeasurement);
                }

                await AssignMeasurementsModalAsync(jobMeasurements: jobMeasurements,
                                                   currentJobSequence: currentJobSequence,
                                                   ct: RamphastosCancellationToken).ConfigureAwait(false);
            }
            catch (UserFriendlyException e)
            {
                log.Debug(e);
                CreateToastr(message: e.Reason,
                             title: whiteLabelService.ModuleName(ColibriModule.ColorQuality),
                             type: ToastModel.ToastrTypeEnum.Error,
                             messageType: ToastModel.ToastrMessageTypeEnum.ToastWarning);
            }
            catch (Exception exception)
            {
                ShowErrorAndLogDetails(logger: log,
                                       e: exception,
                                       colibriModule: ColibriModule.ColorQuality.EnumValue,
                                       callerMemberName: nameof(ReassignMeasurementsAsync));
            }
        }
        
        /// <summary>
        /// Detaches the color standard from every non-null measurement. For library input, the name
        /// is first copied from the standard, or set to empty when there is none. Example: a
        /// library measurement whose standard is named "Red" ends up named "Red" with no standard,
        /// while measurements from other sources keep their own names.
        /// </summary>
        private static void RemoveColorStandardsIfRequired(
            IEnumerable<JobMeasurement> jobMeasurements,
            SpectroPipelineSourceEnum spectroPipelineSourceEnum)
        {
            var measurements = jobMeasurements
                                         .Where(i => i != null)
                                         .Select(i => i);
            foreach (var measurement in measurements)
            {
                if (spectroPipelineSourceEnum == SpectroPipelineSourceEnum.Library)
                {
                    measurement.Name = measurement.ColorStandard?.Name ?? "";
                }

                measurement.SetColorStandard(null);
            }
        }
        
        /// <summary>
        /// Returns quietly when at least one measurement exists. An empty list logs a warning and
        /// then tries to explain itself as a condition mismatch through
        /// ThrowFilterMismatchException.
        /// </summary>
        private void JobMeasurementValidityCheck(IList<JobMeasurement> jobMeasurements,
                                                 IList<AbstractSample> samples)
        {
            if (jobMeasurements.Count != 0)
            {
                return;
            }

            log.Warn("No measurements arrived.");
            ThrowFilterMismatchException(samples);
        }
        
        /// <summary>
        /// Builds a condition from the first over-white spectrum condition of the first incoming
        /// sample and throws FilterMismatchException with the job's default condition and this
        /// incoming one. If the default condition or the incoming spectrum condition cannot be
        /// found, it only logs an error and returns without throwing.
        /// </summary>
        private void ThrowFilterMismatchException(IEnumerable<AbstractSample> samples)
        {
            var condition = ColorQuality?.DefaultCondition;
            if (condition == null)
            {
                log.Error("ColorQuality default condition - we cannot detect mismatch.");
                return;
            }

            var spectrumCondition = samples?.FirstOrDefault()?
                                           .Measurements?.FirstOrDefault()?
                                           .SpectraOverWhite?.FirstOrDefault()?.SpectrumCondition;
            if (spectrumCondition == null)
            {
                log.Error(
                          "There is no SpectrumCondition for the incoming measurements. We cannot detect mismatch.");
                return;
            }

            // The illuminant, observer and name are copied from the default condition, so the two
            // conditions differ only in the spectrum-related facts. All other optional arguments
            // are null, and the adjustment mode is wildcard.
            var incomingCondition = jobConditionFactory.Create(
                                                               spectrumCondition: spectrumCondition.ToCQSpectrumCondition(),
                                                               stdIlluminant: condition.StdIlluminant,
                                                               stdObserver: condition.StdObserver,
                                                               conditionName: condition.Name,
                                                               null, null, null, null, null, null, null, null,
                                                               SpectrumAdjustmentMode.Wildcard,
                                                               null);

            throw new FilterMismatchException(condition,
                                              incomingCondition);
        }

        /// <summary>
        /// Resets the plain dialog view model first and then the averaging one. Either may be null,
        /// in which case its step does nothing.
        /// </summary>
        private async Task StopAssignmentModalAsync()
        {
            await StopMeasurementAssignmentModalAsync().ConfigureAwait(false);
            StopAveragingMeasurementAssignmentModal();
        }

        /// <summary>
        /// Returns true when this view took over the samples: it saved them directly as sequences
        /// or passed them to an assignment dialog. It returns false while saving, without a default
        /// condition, when no measurement matches the condition, while an averaging dialog edits a
        /// sequence, when the averaging Add fails, or after any exception, which also resets both
        /// dialog view models.
        /// </summary>
        public async Task<bool> HandleIncomingMeasurementAsync(ImprovedObservableCollection<AbstractSample> sampleList,
                                                               SpectroPipelineSourceEnum spectroPipelineSourceEnum)
        {
            // Both early exits come before the semaphore is taken, so they need no release.
            if (Saving)
            {
                log.Debug("Saving is in progress. No measurements can be added currently.");
                return false;
            }
            
            if (ColorQuality?.DefaultCondition == null)
            {
                log.Debug("No ColorQuality condition. Cannot add measurements.");
                return false;
            }

            await measurementSemaphore.WaitAsync(Timeout.Infinite,
                                                 RamphastosCancellationToken)
                                      .ConfigureAwait(false);
            try
            {
                // to CQSample 
                var list = sampleList.Select(s => s.ToCQAbstractSample())
                                     .ToList();

                // The incoming samples are first mapped to the produce sample form. The factory
                // then builds job measurements from them for the job's default condition and job
                // type.
                var jobMeasurements = jobMeasurementFactory.CreateFromClassicSample(sampleList: list,
                                                                                    condition: ColorQuality.DefaultCondition,
                                                                                    jobTypeEnum: ColorQuality.JobTypeEnum);
                RemoveColorStandardsIfRequired(jobMeasurements, spectroPipelineSourceEnum);

                // An empty result shows a toast naming the default condition's facts and returns
                // false, telling the user that no measurement matched that condition.
                if (jobMeasurements.Count == 0)
                {
                    var message = string.Format(LiteralsResx.NoMeasurementForCondition0,
                                                ColorQuality.DefaultCondition.FactsDisplayString());

                    CreateToastr(message,
                                 LiteralsResx.MEASUREMENT,
                                 ToastModel.ToastrTypeEnum.Error,
                                 ToastModel.ToastrMessageTypeEnum.ToastWarning);

                    return false;
                }
                
                JobMeasurementValidityCheck(jobMeasurements,
                                            sampleList);

                // Industrial jobs fed from the library skip every dialog. Each measurement gets
                // the Id of the target shown in the selected tab, or 0 when none is detected, and
                // is saved as its own single-measurement sequence. Because each save starts its
                // own auto-save, N measurements start N background saves.
                if (spectroPipelineSourceEnum == SpectroPipelineSourceEnum.Library &&  
                    this.ColorQuality.JobType.IsIndustrial())
                {
                    log.Debug("Industrial job type and selecting data from the library - adding multiple sequences.");
                    
                    var tabModel = WidgetsViewModel.TabMenuViewModel.GetSelectedTabModel();
                    log.DebugFormat("Tab Model '{0}' ({1}) is currently selected.", 
                                    tabModel.Index,
                                    tabModel.TabTypeOid);

                    // The selected target is found only when the tab model, its data context and
                    // its data source have the expected types. Any mismatch yields null through
                    // the as casts, which leads to the fallback Id 0.
                    var selectedJobMeasurement = (((tabModel as ColorQualityTabModel)?.DataContext as JobDataContext)?.DataSource as TargetViewDataSource)?.TargetMeasurement;
                    int id;
                    if (selectedJobMeasurement != null)
                    {
                        log.DebugFormat("Detected Target-JobMeasurement '{0}' ({1}) with Id '{2}' as currently selected and will use it to assign the measurements.", 
                                        selectedJobMeasurement.Name,
                                        selectedJobMeasurement.Oid,
                                        selectedJobMeasurement.Id);
                        
                        id = selectedJobMeasurement.Id;
                    }
                    else
                    {
                        log.InfoFormat("Could not detect currently selected target and will use Id '0'.");
                        
                        id = 0;
                    }

                    log.DebugFormat("{0} job measurements found.", jobMeasurements.Count);

                    foreach (var jobMeasurement in jobMeasurements)
                    {
                        log.DebugFormat("Measurement '{0}' ({1}) to new sequence.", 
                                        jobMeasurement.Name,
                                        jobMeasurement.Oid);
                        
                        jobMeasurement.Id = id;
                        
                        SaveAssignedSequence(finalJobMeasurements: new List<JobMeasurement>() { jobMeasurement } );
                    }
                    
                    return true;
                }

                // The averaging dialog is used only for samples from the classic instrument
                // pipeline. Averaging jobs that receive samples from any other source fall through
                // to the plain dialog below.
                if (spectroPipelineSourceEnum == SpectroPipelineSourceEnum.InProduceClassic && MustUseAveragingMeasurementAssignmentViewModel())
                {
                    // While an existing sequence is being edited in the averaging dialog, new
                    // samples are refused rather than added to it.
                    if (AveragingMeasurementAssignmentViewModel != null && AveragingMeasurementAssignmentViewModel.EditMode)
                    {
                        log.Debug("No measurements can be added to when editing an existing sequence.");
                        return false;
                    }

                    return await AssignAveragingMeasurementsModalAsync(jobMeasurements: jobMeasurements, 
                                                                       currentJobSequence: null).ConfigureAwait(false);
                }

                // This path covers every remaining case. The plain dialog handles auto-assignment
                // and the modal dialog, and this method reports true no matter which of them
                // happens.
                await AssignMeasurementsModalAsync(jobMeasurements: jobMeasurements,
                                                   currentJobSequence: null,
                                                   ct: RamphastosCancellationToken).ConfigureAwait(false);

                return true;
            }
            catch (UserFriendlyException e)
            {
                log.Debug(e);
                CreateToastr(message: e.Reason,
                             title: whiteLabelService.ModuleName(ColibriModule.ColorQuality),
                             type: ToastModel.ToastrTypeEnum.Error,
                             messageType: ToastModel.ToastrMessageTypeEnum.ToastWarning);
                await StopAssignmentModalAsync()
                    .ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                ShowErrorAndLogDetails(logger: log,
                                       e: exception,
                                       colibriModule: ColibriModule.ColorQuality.EnumValue,
                                       callerMemberName: nameof(HandleIncomingMeasurementAsync));
                await StopAssignmentModalAsync()
                    .ConfigureAwait(false);
            }
            finally
            {
                measurementSemaphore.Release();
            }

            return false;
        }

        /// <summary>
        /// True when the topmost modal of the root's modal stack hosts a measurements-assigned
        /// dialog view model. It is false when the root has no modal stack or no modal is open. The
        /// assignment methods use it to add samples to an open dialog instead of building and
        /// pushing a new one.
        /// </summary>
        private bool MeasurementModalVisible =>
            ((this.Root as IModalStackProvider)?.ModalStackViewModel?.GetTopModal()?.ModalDialogViewModel is IModalMeasurementsAssignedDialogViewModel);
        
        [DoNotSerializeToUi]
        public AveragingMeasurementAssignmentViewModel AveragingMeasurementAssignmentViewModel
        {
            get { return averagingMeasurementAssignmentViewModel; }
            private set { averagingMeasurementAssignmentViewModel = value; }
        }
        
        private void StopAveragingMeasurementAssignmentModal()
        {
            AveragingMeasurementAssignmentViewModel?.Reset();
        }
        
        /// <summary>
        /// Requires the averaging dialog for industrial jobs, or when the template enables
        /// averaging or makes over-black measurements mandatory. Without a loaded job it returns
        /// false. Example: a non-industrial job with averaging off but over-black mandatory still
        /// returns true.
        /// </summary>
        private bool MustUseAveragingMeasurementAssignmentViewModel()
        {
            if (colorQuality == null)
            {
                return false;
            }
            
            if (colorQuality.JobType.IsIndustrial())
            {
                return true;
            }

            if (colorQuality.Settings?.TemplateData?.MeasurementAveragingEnabled == true)
            {
                return true;
            }

            if (colorQuality.Settings?.TemplateData?.OverBlackMeasurementMandatory == true)
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// When no measurement dialog is on top, target properties are refreshed and a fresh
        /// averaging view model is built. Otherwise the existing one is reused, and new samples are
        /// added to the dialog already open. A null or empty list in add mode returns false, and
        /// only the first measurement of the list is added. In edit mode nothing is added here,
        /// because initialization already loaded the sequence's measurements.
        /// </summary>
        private async Task<bool> AssignAveragingMeasurementsModalAsync(
            IList<JobMeasurement> jobMeasurements,
            JobSequence currentJobSequence)
        {
            var measureModalDialogVisible = MeasurementModalVisible;
            if(!measureModalDialogVisible)
            {
                colorQuality.UpdateTargetProperties();
                await CreateAndInitializeAveragingMeasurementAssignmentViewModelAsync(currentJobSequence);
            }
            
            bool result = true;
            
            // EditMode is reassigned on every call, including calls that reuse an already open
            // dialog.
            AveragingMeasurementAssignmentViewModel.EditMode = currentJobSequence != null;
            if (!AveragingMeasurementAssignmentViewModel.EditMode)
            {
                if (jobMeasurements == null || !jobMeasurements.Any())
                {
                    return false;
                }

                var jobMeasurement = jobMeasurements[0];
                // The converter turns the job measurement into the model that the averaging view
                // model accepts. Add reports whether it was taken, and that result becomes the
                // return value in add mode.
                var singleMeasurementModel = overWhiteAndBlackModelConverter.Convert(jobMeasurement);

                result = AveragingMeasurementAssignmentViewModel.Add(singleMeasurementModel);
            }

            // Shortcut for a job with exactly one target whose template skips the property window
            // and always auto-assigns a single target. Once all required measurements are
            // assigned, the averaged result is saved and the dialogs reset without ever pushing a
            // dialog.
            if (colorQuality.Target.Measurements.Count == 1 && 
                colorQuality.Settings.TemplateData.SkipMeasurementPropertyWindow && 
                colorQuality.Settings.TemplateData.AlwaysAutoAssignSingleTarget &&
                AveragingMeasurementAssignmentViewModel.AllMeasurementsAssigned)
            { 
                TakeAveragedMeasurementsAssignment();
                await StopAssignmentModalAsync().ConfigureAwait(false);
                return true;
            }
            
            if(!measureModalDialogVisible)
            {
                // The dialog is pushed only when no measurement dialog was already on top. Its OK
                // action returns false, which keeps it open, until every required measurement is
                // assigned and the view model reports the measurements valid.
                PushModalDialog(LiteralsResx.MEASUREMENT,
                                AveragingMeasurementAssignmentViewModel,
                                actionButtonName: LiteralsResx.OK,
                                cancelButtonName: LiteralsResx.CANCEL,
                                action: async () =>
                                          {
                                              if (!AveragingMeasurementAssignmentViewModel.AllMeasurementsAssigned)
                                              {
                                                  log.Info(LiteralsResx.NotEnoughMeasurements);
                                                  CreateToastr(LiteralsResx.NotEnoughMeasurements,
                                                               whiteLabelService.JobName(),
                                                               ToastModel.ToastrTypeEnum.Error,
                                                               ToastModel.ToastrMessageTypeEnum.ToastInfo);
                                                  return false;
                                              }

                                              string reason;
                                              if (!AveragingMeasurementAssignmentViewModel.AreMeasurementsValid(message: out reason))
                                              {
                                                  log.Error(reason);
                                                  CreateToastr(reason,
                                                               whiteLabelService.JobName(),
                                                               ToastModel.ToastrTypeEnum.Error,
                                                               ToastModel.ToastrMessageTypeEnum.ToastWarning);
                                                  return false;
                                              }

                                              if (AveragingMeasurementAssignmentViewModel.EditMode)
                                              {
                                                  // The old sequence is deleted only once the measurements
                                                  // are valid, so a failed validation or a cancel keeps it.
                                                  this.ColorQuality.JobSequences.DeleteItem(currentJobSequence);
                                              }

                                              // The assignments are read and saved before
                                              // StopAssignmentModalAsync resets the dialog view
                                              // models.
                                              TakeAveragedMeasurementsAssignment();
                                              await StopAssignmentModalAsync().ConfigureAwait(false);

                                              return true;
                                          },
                                cancelAction: async () =>
                                              {
                                                  await StopAssignmentModalAsync().ConfigureAwait(false);
                                                  return true;
                                              },
                                size: ModalDialogSize.Large);
            }
            
            // True in edit mode; in add mode it is the outcome of Add.
            return result;
        }

        /// <summary>
        /// Throws NullReferenceException when the template data or the target measurement list is
        /// missing, and disposes any previous averaging view model before making a new one from the
        /// object factory. Editable attributes per target are prepared only when the template shows
        /// the property window; otherwise null is passed.
        /// </summary>
        private async Task CreateAndInitializeAveragingMeasurementAssignmentViewModelAsync(AbstractJobSequence currentJobSequence)
        {
            var templateData = this.colorQuality?.Settings?.TemplateData;
            if (templateData == null)
            {
                throw new NullReferenceException("template data is null");
            }
            
            AveragingMeasurementAssignmentViewModel?.Dispose();

            var targetMeasurements = this.colorQuality?.Target?.Measurements;
            if (targetMeasurements == null)
            {
                throw new NullReferenceException("targetMeasurements are null");
            }
            
            List<MeasurementEditableAttributesModel> measurementEditableAttributesPerTarget = null;
            
            var displayMeasurementPropertyWindow = !templateData.SkipMeasurementPropertyWindow;
            if (displayMeasurementPropertyWindow)
            {
                 measurementEditableAttributesPerTarget = await CreateMeasurementEditableAttributesPerTargetAsync(
                                                                                                                 targetMeasurements: targetMeasurements,
                                                                                                                 jobMeasurementsToEdit: currentJobSequence?.Measurements,
                                                                                                                 ct: RamphastosCancellationToken).ConfigureAwait(false);
            }

            // Null when no target or spot tab is current; otherwise the index among those tabs.
            var selectedTargetIndex = this.TryGetSelectedTargetViaCurrentTabModel();
            this.AveragingMeasurementAssignmentViewModel = this.objectFactory.Create<AveragingMeasurementAssignmentViewModel>();
            // Unset template values fall back as follows: averaging is off unless explicitly true,
            // over-white-first is on, and at least 3 measurements are averaged. The sequence being
            // edited is passed as models keyed by target Id, and an empty dictionary is passed
            // when there is no sequence.
            this.AveragingMeasurementAssignmentViewModel.Initialize(
                templateData.MeasurementAveragingEnabled == true,
                templateData.AllOverWhiteMeasurementsFirst ?? true,
                templateData.MinimumNumberOfMeasurementsToAverage ?? 3,
                templateData.MaximumNumberOfMeasurementsToAverage,
                templateData.AutomaticallyCloseDialogWhenAllMeasurementsAreAssigned,
                overWhiteAndBlackModelConverter.ConvertToOverWhiteAndBlackModels(targetMeasurements),
                ConvertJobMeasurementsIntoExtendedOverWhiteAndBlackModelDictionary(currentJobSequence?.Measurements),
                StdIlluminantObserver.TryFromIllAndObs(illuminant: this.colorQuality.DefaultCondition.StdIlluminant,
                                                       observer: this.colorQuality.DefaultCondition.StdObserver),
                overWhiteAndBlackModelConverter,
                this.colorQuality.DefaultCondition,
                displayMeasurementPropertyWindow,
                measurementEditableAttributesPerTarget,
                templateData.MeasurementNameMandatory,
                selectedTargetIndex,
                this.GetPointsDictionary(), 
                this.GetImageModels());
        }
        
        /// <summary>
        /// Flattens the points of every target image into one dictionary keyed by point Id. Each
        /// entry lists the point's coordinates as models carrying its label, Id and sort order.
        /// ToDictionary throws ArgumentException when two points share an Id, even across images.
        /// </summary>
        private Dictionary<int, List<MeasurementPointModel>> GetPointsDictionary()
        {
            return this.colorQuality.Target.Images.SelectMany(i => i.Points).ToDictionary(keySelector: p => p.Id, elementSelector: p => p.Coordinates.Select(c => new MeasurementPointModel(x: c.X,
                                                                                                                                                                                         y: c.Y, 
                                                                                                                                                                                         label: p.Label, 
                                                                                                                                                                                         id: p.Id, 
                                                                                                                                                                                         sortOrder: c.SortOrder)).ToList());
        }
        
        /// <summary>
        /// Builds one model per target image. Each gets a new sequential Guid on every call, the
        /// Ids of its points, the raw image data, the image bytes as Base64, and the image type's
        /// name in lower case.
        /// </summary>
        private List<ImageModel> GetImageModels()
        {
            return this.colorQuality.Target.Images.Select(i => new ImageModel(oid: SequentialGuidCreator.NewGuid(),
                                                                              ids: i.Points.Select(p => p.Id).ToList(),
                                                                              jobTargetImageData: i.ImageData,
                                                                              encodedImageString: Convert.ToBase64String(i.ImageData.Bytes),
                                                                              imageType: i.ImageData.ImageType.ToString().ToLowerInvariant())).ToList();
        }
        
        /// <summary>
        /// The dictionary is keyed by each measurement's Id, which is the target Id. The indexer is
        /// used, so a later measurement with the same Id replaces an earlier one instead of
        /// throwing. Null or empty input gives an empty dictionary.
        /// </summary>
        private Dictionary<int, IOverWhiteAndBlackModel> ConvertJobMeasurementsIntoExtendedOverWhiteAndBlackModelDictionary(IList<JobMeasurement> jobMeasurements)
        {
            Dictionary<int, IOverWhiteAndBlackModel> dictionary = new Dictionary<int, IOverWhiteAndBlackModel>();
            
            if (jobMeasurements == null || !jobMeasurements.Any())
            {
                return dictionary;
            }

            foreach (var jobMeasurement in jobMeasurements)
            {
                var extendedOverWhiteAndBlackModel = overWhiteAndBlackModelConverter.ConvertToOverWhiteAndBlackModel(jobMeasurement);
                dictionary[jobMeasurement.Id] = extendedOverWhiteAndBlackModel;
            }

            return dictionary;
        }

        /// <summary>
        /// With nothing assigned, only an info toast is shown and no sequence is saved. Otherwise
        /// each averaged model, keyed by target index, is turned by the extended converter into a
        /// job measurement against the target list, and all of them together form one new sequence.
        /// </summary>
        private void TakeAveragedMeasurementsAssignment()
        {
            if (!AveragingMeasurementAssignmentViewModel.AveragedOverWhiteAndBlackModelAssignedToTargets.Any())
            {
                CreateToastr(LiteralsResx.NoAssignedMeasurement,
                             whiteLabelService.JobName(),
                             ToastModel.ToastrTypeEnum.Error,
                             ToastModel.ToastrMessageTypeEnum.ToastInfo);
                return;
            }
            
            // The success toast is shown before the measurements are built and saved, so a failure
            // further down still follows it.
            DisplaySuccessfulAssignmentToasterMessage();            
            
            IList<JobMeasurement> finalJobMeasurements = new List<JobMeasurement>();
            foreach (var assignedOverWhiteAndBlackModel in AveragingMeasurementAssignmentViewModel.AveragedOverWhiteAndBlackModelAssignedToTargets)
            {
                var jobMeasurement = extendedOverWhiteAndBlackModelConverter.GetOverWhiteAndOverBlackJobMeasurement(
                    targetIndex: assignedOverWhiteAndBlackModel.Key,
                    targetMeasurements: this.colorQuality.Target.Measurements,
                    extendedOverWhiteAndBlackModel: assignedOverWhiteAndBlackModel.Value);
                
                finalJobMeasurements.Add(jobMeasurement);
            }

            SaveAssignedSequence(finalJobMeasurements: finalJobMeasurements);
        }
        
        [DoNotSerializeToUi]
        public JobMeasurementMeasurementAssignmentViewModel MeasurementAssignmentViewModel
        {
            get { return measurementAssignmentViewModel; }
            private set { measurementAssignmentViewModel = value; }
        }
        
        /// <summary>
        /// Completes at once when no plain dialog view model has been created yet.
        /// </summary>
        private Task StopMeasurementAssignmentModalAsync()
        {
            return MeasurementAssignmentViewModel?.ResetAsync() ?? Task.CompletedTask;
        }
                
        /// <summary>
        /// The plain assignment flow. Samples go to the existing view model when a measurement
        /// dialog is on top; otherwise a fresh view model is built. In edit mode each measurement
        /// is preassigned to the target with its Id. Outside edit mode the view model may
        /// auto-assign, in which case the result is saved at once without showing a dialog.
        /// </summary>
        private async Task AssignMeasurementsModalAsync(IList<JobMeasurement> jobMeasurements,
                                                        JobSequence currentJobSequence, CancellationToken ct)
        {
            var measureModalDialogVisible = MeasurementModalVisible;
            if(!measureModalDialogVisible)
            {
                await CreateAndInitializeMeasurementAssignmentViewModelAsync(currentJobSequence: currentJobSequence, ct: ct);
            }

            MeasurementAssignmentViewModel.EditMode = currentJobSequence != null;

            MeasurementAssignmentViewModel.AddSamples(jobMeasurements);
            if (MeasurementAssignmentViewModel.EditMode)
            {
                // add incoming 'Negations' to target
                foreach (var jobMeasurement in jobMeasurements)
                {
                    // In edit mode the measurements were recreated from an existing sequence and
                    // carry their target's Id, which GetById uses to find the target to preassign.
                    if (ColorQuality?.Target != null)
                    {
                        var target = ColorQuality.Target.GetById(jobMeasurement.Id);
                        MeasurementAssignmentViewModel.AssignSampleToTarget(jobMeasurement.Oid, target.Oid);
                    }
                }
            }

            // Auto-assignment is only attempted outside edit mode. In edit mode the modal dialog
            // is always used.
            var doAutoAssignment = false;
            if (!MeasurementAssignmentViewModel.EditMode)
            {
                doAutoAssignment = MeasurementAssignmentViewModel.DoAutoAssignment();
            }

            if (!doAutoAssignment)
            {
                if(!measureModalDialogVisible)
                {
                    PushModalDialog(LiteralsResx.MEASUREMENT,
                                    MeasurementAssignmentViewModel,
                                    actionButtonName: LiteralsResx.OK,
                                    cancelButtonName: LiteralsResx.CANCEL,
                                    action: async () =>
                                              {
                                                  // Edit mode requires every measurement of the edited
                                                  // sequence to stay assigned. Example: a sequence of
                                                  // 4 measurements passes only when exactly 4
                                                  // assignments come back. Once this check passes, the
                                                  // original sequence is classified Yellow before it
                                                  // is replaced.
                                                  if (MeasurementAssignmentViewModel.EditMode)
                                                  {
                                                      if (!AllMeasurementAssignmentViewModelPatchesAssigned(currentJobSequence))
                                                      {
                                                          CreateToastr(
                                                                       LiteralsResx
                                                                           .YouNeedToAssignAllPatches,
                                                                       whiteLabelService.ModuleName(
                                                                                                    ColibriModule
                                                                                                        .ColorQuality),
                                                                       ToastModel.ToastrTypeEnum.Error,
                                                                       ToastModel.ToastrMessageTypeEnum.ToastInfo);

                                                          return false;
                                                      }

                                                      if (currentJobSequence != null)
                                                      {
                                                          currentJobSequence.Classification =
                                                              JobSequenceClassification.Yellow;
                                                      }
                                                  }

                                                  // CMYK jobs additionally need substrate patches
                                                  // assigned whenever the view model's substrate check
                                                  // asks for them.
                                                  if (ColorQuality.JobType.IsCmyk() &&
                                                      !MeasurementAssignmentViewModel.CheckSubstratesAssignmentIfNeeded())
                                                  {
                                                      CreateToastr(
                                                                   LiteralsResx
                                                                       .SubstratePatchesMustBeAssigned,
                                                                   whiteLabelService.JobName(),
                                                                   ToastModel.ToastrTypeEnum.Error,
                                                                   ToastModel.ToastrMessageTypeEnum.ToastWarning);

                                                      return false;
                                                  }

                                                  string reason;
                                                  // Failing validation keeps the dialog open and shows
                                                  // the reason that the view model supplied.
                                                  if (!MeasurementAssignmentViewModel.AreMeasurementsValid(
                                                                                                           out reason))
                                                  {
                                                      CreateToastr(reason,
                                                                   whiteLabelService.JobName(),
                                                                   ToastModel.ToastrTypeEnum.Error,
                                                                   ToastModel.ToastrMessageTypeEnum.ToastWarning);
                                                      return false;
                                                  }

                                                  // The original sequence's list index is passed so the new
                                                  // sequence replaces it; null adds it instead.
                                                  TakeMeasurementAssignment(replacementJobSequence: currentJobSequence != null ? ColorQuality.JobSequences.IndexOf(currentJobSequence) : (int?)null);
                                                  await StopAssignmentModalAsync().ConfigureAwait(false);

                                                  return true;
                                              },
                                    cancelAction: async () =>
                                                  {
                                                      await StopAssignmentModalAsync().ConfigureAwait(false);
                                                      return true;
                                                  },
                                    size: ModalDialogSize.Large);
                }
            }
            else
            {
                // When auto-assignment succeeded while a dialog is already on top, nothing is
                // saved here and the method returns. The open dialog keeps the samples for its own
                // OK action.
                if(measureModalDialogVisible)
                {
                    return;
                }

                // Called without an index, so the new sequence is added rather than replacing an
                // existing one.
                TakeMeasurementAssignment();
                await StopAssignmentModalAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Uses the same checks and the same property-window handling as the averaging variant. The
        /// template's delta E limit, single-target auto-assignment, auto-close and forced substrate
        /// settings configure the new view model.
        /// </summary>
        private async Task CreateAndInitializeMeasurementAssignmentViewModelAsync(AbstractJobSequence currentJobSequence, CancellationToken ct)
        {
            var templateData = this.colorQuality?.Settings?.TemplateData;
            if (templateData == null)
            {
                throw new NullReferenceException("template data is null");
            }

            var targetMeasurements = this.colorQuality?.Target?.Measurements;
            if (targetMeasurements == null)
            {
                throw new NullReferenceException("targetMeasurements are null");
            }
            
            List<MeasurementEditableAttributesModel> measurementEditableAttributesPerTarget = null;
            
            var displayMeasurementPropertyWindow = !templateData.SkipMeasurementPropertyWindow;
            if (displayMeasurementPropertyWindow)
            {
                 measurementEditableAttributesPerTarget = await CreateMeasurementEditableAttributesPerTargetAsync(
                                                                                                                 targetMeasurements: targetMeasurements,
                                                                                                                 jobMeasurementsToEdit: currentJobSequence?.Measurements,
                                                                                                                 ct: ct);
            }

            MeasurementAssignmentViewModel = this.objectFactory.Create<JobMeasurementMeasurementAssignmentViewModel>();
            await MeasurementAssignmentViewModel.InitializeAsync(
                                                                 templateData.MaxDeltaE, 
                                                                 templateData.AlwaysAutoAssignSingleTarget,
                                                                 templateData.AutomaticallyCloseDialogWhenAllMeasurementsAreAssigned,
                                                                 targetMeasurements,
                                                                 displayMeasurementPropertyWindow,
                                                                 this.colorQuality.Settings.TemplateData.ForceSubstrateMeasurement,
                                                                 measurementEditableAttributesPerTarget,
                                                                 templateData.MeasurementNameMandatory,
                                                                 this.GetPointsDictionary(), 
                                                                 this.GetImageModels()).ConfigureAwait(false);
            
        }

        /// <summary>
        /// Compares the number of assignments with the number of measurements in the sequence. It
        /// does not compare which targets the assignments point to.
        /// </summary>
        private bool AllMeasurementAssignmentViewModelPatchesAssigned(AbstractJobSequence sequence)
        {
            return MeasurementAssignmentViewModel.RetrieveAssignments().Count == sequence.Measurements.Count;
        }

        /// <summary>
        /// A null index adds the new sequence. A value is passed to AddSequence as the list index
        /// of the sequence to replace. When there are no assignments, a toast is shown and nothing
        /// is saved.
        /// </summary>
        private void TakeMeasurementAssignment(int? replacementJobSequence = null)
        {
            var result = MeasurementAssignmentViewModel.RetrieveAssignments();

            if (result.Count > 0)
            {
                DisplaySuccessfulAssignmentToasterMessage();

                var measurementEditableAttributesModels = MeasurementAssignmentViewModel.RetrieveMeasurementEditableAttributesModel();
                var jobMeasurements = this.GetAssignedJobMeasurements(result, measurementEditableAttributesModels);
                
                SaveAssignedSequence(finalJobMeasurements: jobMeasurements, 
                                     replacementJobSequence: replacementJobSequence);
            }
            else
            {
                DisplayUnsuccessfulAssignmentWithoutMeasurementToasterMessage();
            }
        }
        
        /// <summary>
        /// Each assignment must link, through LinkedOid, to an existing target measurement;
        /// otherwise it is logged and skipped. Concentration, thickness and Kubelka-Munk boundary
        /// condition come from that target's edited attributes when present, and otherwise from the
        /// target itself. The Id and the metadata always come from the target.
        /// </summary>
        private IList<JobMeasurement> GetAssignedJobMeasurements(
            IEnumerable<IMeasurementObjectWithModel<JobMeasurement>> result, 
            Dictionary<Guid, MeasurementEditableAttributesModel> measurementEditableAttributesModels)
        {
            IList<JobMeasurement> finalJobMeasurements = new List<JobMeasurement>();
            foreach (var measurementObjectWithModel in result)
            {
                if (!measurementObjectWithModel.LinkedOid.HasValue)
                {
                    log.WarnFormat("measurementObjectWithModel.LinkedOid is null: Sample '{0}' was skipped.", measurementObjectWithModel.Oid);
                    continue;
                }

                var sourceJobMeasurement = this.colorQuality?.Target?.Measurements.FirstOrDefault(t => t.Oid == measurementObjectWithModel.LinkedOid);
                if (sourceJobMeasurement == null)
                {
                    log.WarnFormat("Sample '{0}' was skipped.", measurementObjectWithModel.Oid);
                    continue;
                }

                // The attributes dictionary is keyed by target Oid. A missing entry leaves the
                // model null, and the target's own values are kept below.
                measurementEditableAttributesModels.TryGetValue(measurementObjectWithModel.LinkedOid.Value, out MeasurementEditableAttributesModel measurementEditableAttributesModel);
                
                var concentration = sourceJobMeasurement.Concentration;
                if (measurementEditableAttributesModel != null)
                {
                    concentration = measurementEditableAttributesModel.Concentration;
                }
                
                var thickness = sourceJobMeasurement.Thickness;
                if (measurementEditableAttributesModel != null)
                {
                    thickness = measurementEditableAttributesModel.Thickness;
                }
                
                var kubelkaMunkBoundaryCondition = sourceJobMeasurement.KubelkaMunkBoundaryCondition;
                if (measurementEditableAttributesModel != null)
                {
                    kubelkaMunkBoundaryCondition = measurementEditableAttributesModel.KubelkaMunkBoundaryCondition;
                }
                
                // For correction jobs whose target needs a thickness, a null thickness or one
                // below 0.0000001 counts as missing; for example, 0 is rejected.
                // Single/multi-color and CMYK jobs then fall back to the default thickness of the
                // target recipe's colorant set. Other job types, or a fallback value that is also
                // missing, throw.
                var measurementShouldHaveThickness = this.colorQuality.MeasurementShouldHaveThickness(sourceJobMeasurement);
                if (this.colorQuality.JobType.IsCorrection && measurementShouldHaveThickness)
                {
                    if (thickness is null or < 0.0000001)
                    {
                        if (this.colorQuality.JobType.IsSingleMultiColor() || this.colorQuality.JobType.IsCmyk())
                        {
                            var colorantSetOid = sourceJobMeasurement.MeasurementRecipe?.ColorantSetOid ?? Guid.Empty;
                            // The cache lookup runs on the thread pool and is waited on through
                            // Result, so this method stays synchronous. An exception from the
                            // lookup therefore surfaces wrapped in an AggregateException.
                            thickness = Task.Run(async () => await colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(colorantSetOid: colorantSetOid, ct: RamphastosCancellationToken)).Result.DefaultThickness;

                            if (thickness is null or < 0.0000001)
                            {
                                throw new Exception(
                                                    $"Invalid thickness '{thickness}' of target '{sourceJobMeasurement.Name}' ({sourceJobMeasurement.Oid}) and no fallback to ColorantSet possible.");
                            }
                        }
                        else
                        {
                            throw new InvalidOperationException(
                                                                $"Invalid thickness '{thickness}' of target '{sourceJobMeasurement.Name}' ({sourceJobMeasurement.Oid}).");
                        }
                    }
                }
                
                // The model from the dialog receives the target's Id, which ties the new
                // measurement to that target, along with the resolved thickness, concentration and
                // boundary condition.
                var jobMeasurement = measurementObjectWithModel.GetModel();
                jobMeasurement.Id = sourceJobMeasurement.Id;
                jobMeasurement.Thickness = thickness;
                jobMeasurement.Concentration = concentration;
                jobMeasurement.KubelkaMunkBoundaryCondition = kubelkaMunkBoundaryCondition;
                
                // When the target has metadata, a new metadata object is built from it through the
                // factory and attached to the new measurement.
                var metaData = sourceJobMeasurement.GetMetaDataAs<AbstractJobMeasurementMetaData>();
                if (metaData != null)
                {
                    var jobMeasurementMetaData = jobMeasurementMetaDataFactory.Create(metaData);
                    jobMeasurement.SetJobMeasurementMetaData(jobMeasurementMetaData);
                }
                
                if (measurementEditableAttributesModel != null)
                {
                    // An empty edited name keeps the model's current name. Custom properties from
                    // the attributes are added one at a time and are skipped when the list is
                    // null.
                    var nameToBeTaken = string.IsNullOrEmpty(measurementEditableAttributesModel.Name);
                    jobMeasurement.Name = nameToBeTaken ? jobMeasurement.Name : measurementEditableAttributesModel.Name;
                    if (measurementEditableAttributesModel.Properties != null)
                    {
                        foreach (var property in measurementEditableAttributesModel.Properties)
                        {
                            jobMeasurement.AddCustomProperties(property);
                        }
                    }
                }
                
                finalJobMeasurements.Add(jobMeasurement);
            }
            
            return finalJobMeasurements;
        }
        
        /// <summary>
        /// Returns one attributes model per target, in target order, or null when there are no
        /// targets. A target that has a measurement with the same Id in the edited sequence gets
        /// attributes taken from that measurement; every other target gets defaults created
        /// asynchronously. Whether a thickness is mandatory is decided per target by the job.
        /// </summary>
        private async Task<List<MeasurementEditableAttributesModel>> CreateMeasurementEditableAttributesPerTargetAsync(IReadOnlyList<JobMeasurement> targetMeasurements, 
                                                                                                                       IList<JobMeasurement> jobMeasurementsToEdit,
                                                                                                                       CancellationToken ct)
        {
            if (targetMeasurements == null || !targetMeasurements.Any())
            {
                return null;
            }
            
            List<MeasurementEditableAttributesModel> averagedMeasurementEditableAttributesModels = new List<MeasurementEditableAttributesModel>(); 
            for (int i = 0; i < targetMeasurements.Count; i++)
            {
                var targetMeasurement = targetMeasurements[i];
                var associatedMeasurement = jobMeasurementsToEdit?.FirstOrDefault(j => j.Id == targetMeasurement.Id);
                
                MeasurementEditableAttributesModel measurementEditableAttributesModel;
                if (associatedMeasurement != null)
                {
                    measurementEditableAttributesModel = this.measurementEditableAttributesModelFactory.CreateForExistingMeasurement(mustHaveThickness: this.colorQuality.MeasurementShouldHaveThickness(targetMeasurement),
                                                                                                                                    jobMeasurementToEdit: associatedMeasurement);
                }
                else
                {
                    measurementEditableAttributesModel = await this.measurementEditableAttributesModelFactory.CreateAsync(mustHaveThickness: this.colorQuality.MeasurementShouldHaveThickness(targetMeasurement),
                                                                                                                           targetMeasurement: targetMeasurement,
                                                                                                                           ct: ct);
                }
                
                averagedMeasurementEditableAttributesModels.Add(measurementEditableAttributesModel);
            }

            return averagedMeasurementEditableAttributesModels;
        }
        
        /// <summary>
        /// Builds a sequence without metadata for the job type, default condition and current
        /// status, then hands it and the optional replacement index to the widgets view model.
        /// Auto-save is then started on the thread pool without being awaited, so the caller
        /// continues while Saving is true.
        /// </summary>
        private void SaveAssignedSequence(IList<JobMeasurement> finalJobMeasurements, 
                                          int? replacementJobSequence = null)
        {
            var sequence = 
                jobSequenceFactory.CreateSequence(jobTypeEnum: colorQuality.JobTypeEnum,
                                                  metaData: null,
                                                  jobMeasurements: finalJobMeasurements,
                                                  condition: ColorQuality.DefaultCondition,
                                                  jobStatusType: ColorQuality.CurrentStatusType);
            
            WidgetsViewModel.AddSequence(sequence, replacementJobSequence);

            // The returned task is discarded. Exceptions inside the auto-save are caught and shown
            // by that method itself.
            Task.Run(() => AutoSaveWhenNotHavingNoAutoSavePermissionAsync(RamphastosCancellationToken), RamphastosCancellationToken);
        }

        /// <summary>
        /// Shown as soon as at least one assignment exists, before the sequence is built and saved.
        /// </summary>
        private void DisplaySuccessfulAssignmentToasterMessage()
        {
            CreateToastr(
                         LiteralsResx.MeasurementsSuccessfullyAssigned,
                         whiteLabelService.JobName(),
                         ToastModel.ToastrTypeEnum.Error,
                         ToastModel.ToastrMessageTypeEnum.ToastSuccess);
        }

        private void DisplayUnsuccessfulAssignmentWithoutMeasurementToasterMessage()
        {
            CreateToastr(
                         LiteralsResx.NoMeasurementsNoSequenceGotAddedToJob,
                         LiteralsResx.NoAssignedMeasurement,
                         ToastModel.ToastrTypeEnum.Error,
                         ToastModel.ToastrMessageTypeEnum.ToastInfo);
        }

        /// <summary>
        /// Returns true without saving when the UI service reports auto-save as disabled. Otherwise
        /// Saving stays true from the start of the wait until the finally block, and incoming
        /// samples are refused during that time. Grid memos are copied into the job before the
        /// save, and the summary refreshes after it. Any exception is shown to the user and gives
        /// false.
        /// </summary>
        private async Task<bool> AutoSaveWhenNotHavingNoAutoSavePermissionAsync(CancellationToken ct = default)
        {
            if (!colorQualityUiService.IsAutoSaveEnabled())
            {
                log.DebugFormat(
                                "Current user has the permission '{0}', so we do NOT auto save.",
                                Permission.ColorQualityAutosaveDisabled);

                return true;
            }

            log.Debug("Starting auto save.");

            bool result;
            try
            {
                Saving = true;

                // This is to give the UI chance to update
                await SleepService.WaitAsync(
                                             waitTime: TimeSpan.FromMilliseconds(200),
                                             cancellationToken: ct)
                                  .ConfigureAwait(false);

                UpdateJobSequenceMemo();
                result = await colorQualityUiService
                               .SaveColorQualityWithCheckAsync(this,
                                                               ColorQuality,
                                                               FolderType.ColorQuality,
                                                               
                                                               // This is no real update from the server, so the best is to do nothing as the list will not refresh anyway. We could consider on refreshing this view. 
                                                               actionBeforeSave: () => Task.CompletedTask,

                                                               actionAfterSave: (oid) =>
                                                                                           {
                                                                                               // We need to do a refresh on the SummaryWithActionsViewModel as the 
                                                                                               // ColorQuality could have been changed on save
                                                                                               SummaryWithActionsViewModel.UpdateColorQualityProperties();
                                                                                               return Task.CompletedTask;
                                                                                           },
                                                               ct: ct)
                               .ConfigureAwait(false);

                log.Debug("Auto save successfully finished.");
            }
            catch (Exception exception)
            {
                ShowErrorAndLogDetails(logger: log,
                                       e: exception,
                                       colibriModule: ColibriModule.ColorQuality.EnumValue,
                                       callerMemberName: nameof(AutoSaveWhenNotHavingNoAutoSavePermissionAsync));

                result = false;
            }
            finally
            {
                Saving = false;
            }

            return result;
        }
        
        /// <summary>
        /// Copies memos edited in the all-sequences grid back into the job's sequences, matched by
        /// Oid. Rows with no matching sequence are ignored, and memos that did not change are not
        /// written.
        /// </summary>
        public void UpdateJobSequenceMemo()
        {
            if (WidgetsViewModel?.AllSequencesGrid?.Options?.data != null)
            {
                foreach (var jobSequenceModel in WidgetsViewModel.AllSequencesGrid.Options.data)
                {
                    var jobSequence = ColorQuality.JobSequences
                                                  .FirstOrDefault(i => i.Oid == jobSequenceModel.Oid);
                    if (jobSequence != null &&
                        jobSequenceModel.Memo != jobSequence.Memo)
                    {
                        jobSequence.Memo = jobSequenceModel.Memo;
                    }
                }
            }
        }

        /// <summary>
        /// Runs before a manual save from the summary, so memo edits made in the grid reach the job
        /// before it is saved.
        /// </summary>
        private void OnManualSaveTriggered(object sender, EventArgs args)
        {
            UpdateJobSequenceMemo();
        }

        /// <summary>
        /// The synchronous entry point from the base class. It runs HandleIncomingMeasurementAsync
        /// on the thread pool and blocks until that finishes, then reports whether the samples were
        /// handled. The runtime type of this instance is named as the responsible type.
        /// </summary>
        public override MeasurementReceivedHandler MeasurementReceived(
            ImprovedObservableCollection<AbstractSample> sampleList,
            SpectroPipelineSourceEnum spectroPipelineSourceEnum)
        {
            bool result = Task.Run(() => this.HandleIncomingMeasurementAsync(sampleList: sampleList, spectroPipelineSourceEnum: spectroPipelineSourceEnum)).GetAwaiter().GetResult();
            return new MeasurementReceivedHandler()
                   {
                       MeasurementWasHandled = result,
                       ResponsibleObjectType = base.GetType()
                   };
        }

        /// <summary>
        /// Metadata goes only to the plain dialog view model. For averaging jobs, or before any
        /// plain dialog has been built, it is reported as not handled, so other receivers may take
        /// it.
        /// </summary>
        public override MeasurementReceivedHandler MeasurementMetaDataReceived(MeasurementMetaData measurementMetaData)
        {
            if(MustUseAveragingMeasurementAssignmentViewModel())
            {
                return new MeasurementReceivedHandler()
                       {
                           MeasurementWasHandled = false
                       };
            }
            
            if (MeasurementAssignmentViewModel != null)
            {
                return MeasurementAssignmentViewModel.MeasurementMetaDataReceived(measurementMetaData);
            }

            return new MeasurementReceivedHandler()
                   {
                       MeasurementWasHandled = false
                   };
        }

        /// <summary>
        /// Closing needs no prompt when no job is loaded, when the close comes from a view switch,
        /// or when the job's tracking state is Unchanged. Any other tracking state makes
        /// TryCloseWithActionAsync ask the user.
        /// </summary>
        public bool CanClose()
        {
            if (this.ColorQuality == null)
            {
                return true;
            }
            
            if (ColorQualityViewSwitchContext.IsViewSwitch)
            {
                return true;
            }

            if (this.ColorQuality.TrackingState == TrackingState.Unchanged)
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// When closing is allowed, this returns without invoking the continuation. Otherwise it
        /// pushes a save/do-not-save/cancel dialog and returns before the user answers. The
        /// continuation runs only after a save that passes the custom property check, through
        /// actionAfterSave, or after Do Not Save.
        /// </summary>
        public async Task TryCloseWithActionAsync(Func<Task> closingActionToBeContinued, CancellationToken ct)
        {
            if (this.CanClose())
            {
                return;
            }
            
            SaveDoNotSaveCancelDialogSettingsAsync saveDoNotSaveCancelSettings =
                CustomDialogUiService.SaveDoNotSaveCancelAsync(
                                                               title: LiteralsResx.QUESTION,
                                                               message: LiteralsResx.DoYouWantToSaveYourChanges,
                                                               response: async (result) =>
                                                                       {
                                                                           if (result.MyResponse ==
                                                                               SaveDoNotSaveCancelDialogSettingsAsync.Save)
                                                                           {
                                                                               try
                                                                               {
                                                                                   // The 200 ms wait starts alongside the save and is
                                                                                   // awaited only afterwards, so Saving stays true for
                                                                                   // at least that long even when the save is quick.
                                                                                   Saving = true;
                                                                                   
                                                                                   Task delayTask = SleepService.WaitAsync(
                                                                                       waitTime: TimeSpan.FromMilliseconds(200),
                                                                                       cancellationToken: ct);

                                                                                   // Copies grid memos into the job before the custom
                                                                                   // property check and the save.
                                                                                   OnManualSaveTriggered(this, EventArgs.Empty);

                                                                                   // Invalid custom properties stop the save with a
                                                                                   // warning toast. The continuation is not run, so the
                                                                                   // view stays open with its changes.
                                                                                   if (this.ColorQuality.GetInvalidProperties(this.selratiaClaimsPrincipalProvider, this.customPropertyBizService).Count > 0)
                                                                                   {
                                                                                       this.log.Warn(LiteralsResx.SavingCustomPropertiesFailed);
                                                                                       CreateToastr(
                                                                                                    LiteralsResx.SavingCustomPropertiesFailed, 
                                                                                                    whiteLabelService.ModuleName(ColibriModule.ColorQuality), 
                                                                                                    ToastModel.ToastrTypeEnum.Error, 
                                                                                                    ToastModel.ToastrMessageTypeEnum.ToastWarning);
                                                                                   }
                                                                                   else
                                                                                   {
                                                                                       await colorQualityUiService
                                                                                           .SaveColorQualityWithCheckAsync(
                                                                                                                           this,
                                                                                                                           ColorQuality,
                                                                                                                           FolderType.ColorQuality,
                                                                                                                           actionBeforeSave: () => Task.CompletedTask,
                                                                                                                           actionAfterSave: (Guid oid) => closingActionToBeContinued.Invoke(),
                                                                                                                           ct)
                                                                                           .ConfigureAwait(false);
                                                                                   }
                                                                                   
                                                                                   await delayTask.ConfigureAwait(false);
                                                                               }
                                                                               finally
                                                                               {
                                                                                   Saving = false;
                                                                               }
                                                                           }
                                                                           else if (result.MyResponse ==
                                                                                    SaveDoNotSaveCancelDialogSettingsAsync.DoNotSave)
                                                                           {
                                                                               // Discarding removes the job from the user cache
                                                                               // that Init filled before the close continues.
                                                                               objectFactory
                                                                                   .Create<IUserState>()
                                                                                   .ColorQualityUserCache
                                                                                   .Remove(this.ColorQuality);

                                                                               await
                                                                                   closingActionToBeContinued
                                                                                       .Invoke()
                                                                                       .ConfigureAwait(false);
                                                                           }
                                                                           else if (result.MyResponse ==
                                                                                    SaveDoNotSaveCancelDialogSettingsAsync.Cancel)
                                                                           {
                                                                               // Cancel neither saves nor closes; the view stays as
                                                                               // it is.
                                                                               log.Debug("Cancel");
                                                                           }
                                                                           else
                                                                           {
                                                                               // Any response other than the three handled above
                                                                               // throws from inside the response callback.
                                                                               throw new Exception("Unknown response: " + result.MyResponse);
                                                                           }
                                                                       },
                                                               showRememberMyResponseMessage: false,
                                                               ColibriModule.ColorQuality);

            this.PushCustomModalDialog(customDialogSettings: saveDoNotSaveCancelSettings);
        }

        /// <summary>
        /// Gets the index of the currently selected target ("selected" meaning that it has the focus / is in the foreground).
        /// Return null if there is no target view or if there is no target / spot tab or if there is no "selected" one.
        /// </summary>
        /// <returns>The index of the currently selected target or null</returns>
        private int? TryGetSelectedTargetViaCurrentTabModel()
        {
            // The tab menu's selected model is checked only for null here. Which tab is current is
            // then taken from the IsCurrentTab flags below.
            if (WidgetsViewModel?.TabMenuViewModel?.GetSelectedTabModel() == null)
            {
                log.Debug("Could not get the current selected tab model - cannot find out which target is 'selected'.");
                return null;
            }

            // Only target and spot tabs count, in tab order, so the result is an index into that
            // filtered list. Example: tabs Target, a non-target tab, then Spot, with the Spot
            // current, give the filtered list [Target, Spot] and index 1.
            var tabModels = WidgetsViewModel.TabMenuViewModel.TabModels.Where(t => (JobLayoutTabType.TryGetFromGuid(t.TabTypeOid)?.IsTargetOrSpot() ?? false)).ToArray();
            if (tabModels.Length == 0)
            {
                log.Debug("Could not get any target/spot tab models - cannot find out which target is 'selected'.");
                return null;
            }

            int? currentIndex = null;
            // The first tab flagged as current wins when more than one is flagged.
            for (var i = 0; i < tabModels.Length; i++)
            {
                if (!tabModels[i].IsCurrentTab)
                {
                    continue;
                }

                currentIndex = i;
                break;
            }

            if (currentIndex == null)
            {
                log.Debug("Could not find a selected target/spot tab - cannot find out which target is 'selected'.");
                return null;
            }
            
            log.DebugFormat("We assume that target on tab model with index '{0}' is 'selected'.", currentIndex);
            return currentIndex;
        }
    }
}
