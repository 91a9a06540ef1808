/*
 * Backs the step of a color quality job editor in which the user picks one or more targets and an
 * optional substrate. Targets can come from the library, from a measurement received from the
 * instrument, or from a selected shade. The visible list of TargetModel items mirrors a dictionary
 * of JobMeasurement objects keyed by each model's Id. A second cache, keyed by measurement Oid,
 * keeps the fields edited in the child edit view model. InitAsync must run first, because most
 * members read JobTarget, Condition, jobType or TemplateData. OnExitStep writes the UI state back
 * into JobTarget, and IsValid calls it before validating.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.SpectroAbstraction.Dto;
using Selratia.Domain.Tracking;
using Selratia.Domain.Tuples.Measurements;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using System;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.Produce.Cq.Entities.Sample;
using Selratia.Produce.Cq.Entities.Sample.Enums;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Measurements.ViewModels;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Widgets.SingleAndMultiTargetSelection.Models;
using ObriLin.Core.Commands;
using Selratia.SpectroServer.Abstraction.Dto;
using Selratia.Domain.DomainMethods.ColorQualityAggregate.Jobs;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;

namespace Selratia.Ui.Widgets.SingleAndMultiTargetSelection.ViewModels
{
    /// <summary>
    /// Keeps three pieces of state in step: AllTargets for display,
    /// TargetOidJobMeasurementDataDictionary for the measurement behind each target id, and
    /// EditJobMeasurementViewModel for the one selected target. Every selection change goes through
    /// SelectNewTargetAsync so that these three stay in agreement.
    /// </summary>
    public class SingleAndMultiTargetSelectionViewModel : ColibriViewModel, ITargetDefinitionViewModel
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly ILibraryUiService libraryUiService;
        private readonly IJobSubstrateFactory jobSubstrateFactory;
        protected readonly IJobMeasurementFactory JobMeasurementFactory;
        private readonly IJobTargetUiService jobTargetUiService;
        private readonly IColorQualityUiService colorQualityUiService;
        private readonly IWhiteLabelService whiteLabelService;
        private readonly IDataBrowserBizService dataBrowserBizService;
        private readonly IPropertyTypeService propertyTypeService;
        protected readonly IObjectFactory ObjectFactory;
        private readonly IPropertyFactory propertyFactory;
        private readonly IColorQualityUiValidationService colorQualityUiValidationService;
        private readonly IHubShadeService hubShadeService;
        private readonly TemplateDataAdjuster templateDataAdjuster;
        /// <summary>
        /// Id carried by a job measurement that has not been given a position yet. UpdateJobTargets
        /// replaces it with one more than the highest id already in JobTarget before the
        /// measurement is added.
        /// </summary>
        private const int UndefinedTargetId = -1;
        /// <summary>
        /// Despite the name, the key is the int Id of a TargetModel, not a measurement Oid.
        /// LoadFromExistingJobTarget fills it. The jobTargetUiService calls receive the dictionary
        /// itself and add entries for newly chosen targets. RemoveTarget drops entries, and
        /// SelectNewTargetAsync and UpdateJobTargets read it.
        /// </summary>
        protected readonly Dictionary<int, JobMeasurement> TargetOidJobMeasurementDataDictionary = new Dictionary<int, JobMeasurement>();
        /// <summary>
        /// Its token, exposed through the CancellationToken property, goes to every library,
        /// property type and target service call. Dispose releases the source.
        /// </summary>
        private readonly SelratiaCancellationTokenSource colibriCancellationTokenSource = new SelratiaCancellationTokenSource();
        private JobLimitTemplate? jobLimitTemplate;
        protected JobCondition? Condition;
        private JobType? jobType;
        private JobVisibilitySettings? jobVisibilitySettings;
        protected JobTemplateData? TemplateData;
        protected JobSettings? JobSettings;
        private bool isTemplate;
        /// <summary>
        /// Snapshot of IsSingle taken in InitAsync. MeasurementReceived compares it with the live
        /// value to notice when the single-target option was switched since the last measurement.
        /// </summary>
        private bool previousSingleState;
        /// <summary>
        /// Custom property types for color quality targets, fetched once in InitAsync.
        /// GetOrCreateMeasurementEditableAttributesModel uses them to add any properties a
        /// measurement lacks before its edit model is built.
        /// </summary>
        private IReadOnlyCollection<CustomPropertyTypeReadOnlyModel>? jobMeasurementPropertyTypes;
        private ColibriViewModel editJobMeasurementViewModel;
        /// <summary>
        /// Keyed by measurement Oid rather than target id, so edits made in the child view model
        /// survive switching between targets. AddOrUpdateEditableElement copies them back onto the
        /// measurements when the step is left.
        /// </summary>
        private readonly Dictionary<Guid, MeasurementEditableAttributesModel> measurementEditableAttributesModelsDictionary = new Dictionary<Guid, MeasurementEditableAttributesModel>();

        public SingleAndMultiTargetSelectionViewModel(IColibriLoggerSingleton logger,
                                                      ILibraryUiService libraryUiService,
                                                      IJobMeasurementFactory jobMeasurementFactory,
                                                      IJobTargetUiService jobTargetUiService,
                                                      IWhiteLabelService whiteLabelService,
                                                      IJobSubstrateFactory jobSubstrateFactory,
                                                      IDataBrowserBizService dataBrowserBizService,
                                                      IPropertyTypeService propertyTypeService,
                                                      IObjectFactory objectFactory,
                                                      IPropertyFactory propertyFactory,
                                                      IColorQualityUiValidationService colorQualityUiValidationService,
                                                      IColorQualityUiService colorQualityUiService,
                                                      IHubShadeService hubShadeService,
                                                      TemplateDataAdjuster templateDataAdjuster)
        {
            this.logger = logger;
            this.libraryUiService = libraryUiService;
            JobMeasurementFactory = jobMeasurementFactory;
            this.jobTargetUiService = jobTargetUiService;
            this.whiteLabelService = whiteLabelService;
            this.jobSubstrateFactory = jobSubstrateFactory;
            this.dataBrowserBizService = dataBrowserBizService;
            this.propertyTypeService = propertyTypeService;
            ObjectFactory = objectFactory;
            this.propertyFactory = propertyFactory;
            this.colorQualityUiValidationService = colorQualityUiValidationService;
            this.colorQualityUiService = colorQualityUiService;
            this.hubShadeService = hubShadeService;
            this.templateDataAdjuster = templateDataAdjuster;

            WatchPropertyChanges = true;

            // Starts with an empty placeholder, and every later reset swaps in another
            // placeholder. This keeps the property non-null for bindings and for the
            // ShowEditTarget check.
            EditJobMeasurementViewModel = new SelratiaEmptyViewModel();
            AllTargets = new ImprovedObservableCollection<TargetModel>();
        }

        /// <summary>
        /// Stores every input that later members depend on and fetches the custom property types.
        /// It then rebuilds the target list and substrate model from aJobTarget and makes sure one
        /// target is selected: a fresh undefined placeholder when the job has no measurements,
        /// otherwise the last one loaded.
        /// </summary>
        public async Task InitAsync(JobLimitTemplate aJobLimitTemplate,
                                    JobCondition aCondition,
                                    Func<IReadOnlyCollection<JobCondition>?> getConditionsDelegate,
                                    JobTarget aJobTarget,
                                    JobType aJobType,
                                    JobSettings aJobSettings,
                                    bool aIsTemplateFlag,
                                    JobAttributeSettings aJobAttributeSettings)
        {
            ArgumentNullException.ThrowIfNull(aJobLimitTemplate);
            ArgumentNullException.ThrowIfNull(aJobTarget);
            ArgumentNullException.ThrowIfNull(aCondition);
            ArgumentNullException.ThrowIfNull(aJobSettings);

            // The template data and its visibility settings are required as well, because
            // UpdateVisibility and later TemplateData!.MeasurementNameMandatory read them without
            // further checks.
            var aTemplateData = aJobSettings.TemplateData;
            ArgumentNullException.ThrowIfNull(aJobLimitTemplate);
            ArgumentNullException.ThrowIfNull(aTemplateData);
            var aJobVisibilitySettings = aTemplateData.JobVisibilitySettings;
            Check.ArgumentNullCheck(aJobVisibilitySettings, nameof(aJobVisibilitySettings), nameof(InitAsync));

            // Clearing first lets InitAsync run again on the same instance without leftover
            // targets, cached edit models or an old edit view model. Setting the substrate model
            // to null makes InitSubstrateModelFromJobSubstrate create a new one.
            ClearAllSelectedTargets();
            ResetSubstrateTargetModel();

            JobSettings = aJobSettings;
            jobLimitTemplate = aJobLimitTemplate;
            JobTarget = aJobTarget;
            Condition = aCondition;
            GetConditionsDelegate = getConditionsDelegate;
            jobType = aJobType;
            // Raises the change notifications for all visibility-derived properties, because those
            // are computed and have no setters of their own.
            UpdateVisibility(aJobVisibilitySettings);
            TemplateData = aTemplateData;
            isTemplate = aIsTemplateFlag;
            previousSingleState = IsSingle;

            // Uses ConfigureAwait(false), so the loading and selection steps that follow may
            // continue off the calling thread.
            var customPropertyTypes = await propertyTypeService.GetCustomPropertiesAsync(CustomPropertiesType.ColorQualityTarget, CancellationToken).ConfigureAwait(false);
            jobMeasurementPropertyTypes = customPropertyTypes;

            // Targets must be loaded before the substrate and before selection, because the branch
            // below decides what to select from the resulting AllTargets count.
            LoadFromExistingJobTarget();
            LoadFromExistingSubstrate();

            if (AllTargets.Count == 0)
            {
                await AddEmptyTargetModelAndSelectItAsync().ConfigureAwait(false);
            }
            else
            {
                await SelectLastTargetAsync().ConfigureAwait(false);
            }

            // Raised explicitly because ColorQualityHasMeasurements is computed from JobTarget,
            // which was replaced above.
            OnPropertyChanged(nameof(ColorQualityHasMeasurements));
        }

        /// <summary>
        /// Pushes the UI state into the color quality through OnExitStep before validating, so the
        /// validation service sees the current targets and substrate. Custom properties are checked
        /// only for non-template color qualities. Every warning the service reports is shown as a
        /// toast, whether or not the step is valid.
        /// </summary>
        public virtual bool IsValid(ColorQuality aColorQuality)
        {
            Check.NullCheck(aColorQuality, nameof(aColorQuality), nameof(IsValid));

            OnExitStep();

            //Step 2: Validate custom properties
            if (!aColorQuality.IsTemplate && !ValidateCustomProperties())
            {
                return false;
            }

            var isValidResult = colorQualityUiValidationService.IsSingleAndMultiTargetStepValid(aColorQuality, out var warnings);
            foreach (var warning in warnings)
            {
                DisplayToastrWarningMessage(warning.Description);
            }


            return isValidResult;
        }

        /// <summary>
        /// Returns true unless the current edit view model is a real EditJobMeasurementViewModel
        /// with custom properties that fail validation. The placeholder view model therefore always
        /// passes.
        /// </summary>
        protected bool ValidateCustomProperties()
        {
            var isValidMeasurement = true;
            if (EditJobMeasurementViewModel is EditJobMeasurementViewModel editJobMeasurementViewModel)
            {
                if (editJobMeasurementViewModel.HasCustomProperties)
                {
                    isValidMeasurement = editJobMeasurementViewModel.CustomPropertiesViewModel.IsValid(true);
                }
            }

            return isValidMeasurement;
        }

        /// <summary>
        /// The compound |= is a non-short-circuit OR, so UpdateJobSubstrate runs even when
        /// UpdateJobTargets succeeded. The result is true if either one returns true. Orphan target
        /// limits are removed after both updates, once the measurement list is final.
        /// </summary>
        public bool OnExitStep()
        {
            var isValid = UpdateJobTargets();
            isValid |= UpdateJobSubstrate();
            JobTarget.ColorQuality.DeleteOrphanTargetLimits();
            return isValid;
        }

        /// <summary>
        /// Releases the cancellation source so pending service calls see a disposed token source,
        /// then drops the child edit view model.
        /// </summary>
        public void Dispose()
        {
            colibriCancellationTokenSource.Dispose();
            DisposeEditJobMeasurementViewModel();
        }

        private void DisposeEditJobMeasurementViewModel()
        {
            // Goes through the base helper, which swaps in a new empty view model, instead of
            // assigning null.
            SafeChildPropertyNullAndDispose(() => EditJobMeasurementViewModel, () => EditJobMeasurementViewModel = new SelratiaEmptyViewModel());
        }

        private CancellationToken CancellationToken => colibriCancellationTokenSource.CancellationTokenSource.Token;

        public ColibriViewModel EditJobMeasurementViewModel
        {
            get => editJobMeasurementViewModel;
            private set => SetValue(ref editJobMeasurementViewModel, value);
        }

        protected JobTarget? JobTarget;
        private Func<IReadOnlyCollection<JobCondition>?> GetConditionsDelegate { get; set; }

        /// <summary>
        /// When any link in the chain is null, the lifted comparison of a null int? with 0 yields
        /// false. Before InitAsync the property therefore reads false.
        /// </summary>
        public bool ColorQualityHasMeasurements => JobTarget?.ColorQuality?.JobSequences?.Count > 0;

        /// <summary>
        /// Each permission property creates the user state through the object factory on every
        /// read, so a change of principal is picked up without re-initializing.
        /// </summary>
        private bool MeasureSubstrateAllowed => ObjectFactory.Create<IUserState>().Principal.HasColibriPermissions(Permissions.Permission.ColorQualityMeasureSubstrateAllowed);

        private bool MeasureTargetAllowed => ObjectFactory.Create<IUserState>().Principal.HasColibriPermissions(Permissions.Permission.ColorQualityMeasureStandardAllowed);

        public bool ColorHubUsageAllowed => ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permissions.Permission.ColorHubUsageAllowed);

        public bool ColorHubSelectShadeAllowed => ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permissions.Permission.ColorHubSelectShadeAllowed);

        private ImprovedObservableCollection<TargetModel> allTargets;

        public ImprovedObservableCollection<TargetModel> AllTargets
        {
            get => allTargets;
            private set => SetValue(ref allTargets, value);
        }

        private TargetModel? substrateTargetModel;

        public TargetModel? SubstrateTargetModel
        {
            get => substrateTargetModel;
            private set => SetValue(ref substrateTargetModel, value);
        }

        private bool loading;

        public bool Loading
        {
            get => loading;
            private set => SetValue(ref loading, value);
        }

        /// <summary>
        /// Read live from the color quality template data on every access, so toggling the
        /// single-target option elsewhere is visible here immediately. Defaults to false while
        /// JobTarget is unset.
        /// </summary>
        public bool IsSingle => JobTarget?.ColorQuality?.Settings?.TemplateData?.SingleTargetJob ?? default;

        public bool ShowAllUiParts => jobVisibilitySettings?.ShowAllUiParts ?? default;

        /// <summary>
        /// Visible unless the edit view model is missing. ShowAllUiParts forces it on. Otherwise
        /// only HIDDEN suppresses it, so a DISABLED setting still shows the editor.
        /// </summary>
        public bool ShowEditTarget
        {
            get
            {
                if (EditJobMeasurementViewModel == null)
                {
                    return default;
                }

                if (ShowAllUiParts)
                {
                    return true;
                }

                return EditTargetVisibility != GuiElementStateEnum.HIDDEN;
            }
        }

        /// <summary>
        /// Missing visibility settings fall back to HIDDEN, so the shade button and the other
        /// template-controlled parts default to hidden until settings arrive.
        /// </summary>
        private GuiElementStateEnum SelectShadeVisiblity => jobVisibilitySettings?.JobVisibilityTargetSettings?.SelectShade ?? GuiElementStateEnum.HIDDEN;

        /// <summary>
        /// Hidden when either the template hides it or the user lacks the ColorHub shade-selection
        /// permission.
        /// </summary>
        public bool SelectShadeHidden => SelectShadeVisiblity == GuiElementStateEnum.HIDDEN || (!ColorHubSelectShadeAllowed);

        private GuiElementStateEnum EditTargetVisibility => jobVisibilitySettings?.JobVisibilityTargetSettings?.EditTarget ?? GuiElementStateEnum.HIDDEN;

        /// <summary>
        /// The template-style flags apply only while editing a template, where isTemplate is true.
        /// For a regular job they are always false, whatever the visibility setting.
        /// </summary>
        public bool EditTargetHiddenForTemplateStyle => isTemplate && EditTargetVisibility == GuiElementStateEnum.HIDDEN;

        public bool EditTargetDisabledForTemplateStyle => isTemplate && EditTargetVisibility == GuiElementStateEnum.DISABLED;

        public GuiElementStateEnum SubstrateVisibility => jobVisibilitySettings?.JobVisibilityTargetSettings?.JobSubstrate ?? GuiElementStateEnum.HIDDEN;

        public bool SubstrateHiddenForTemplateStyle => isTemplate && SubstrateVisibility == GuiElementStateEnum.HIDDEN;

        public bool SubstrateDisabledForTemplateStyle => isTemplate && SubstrateVisibility == GuiElementStateEnum.DISABLED;

        /// <summary>
        /// Called by InitAsync and available for later updates of the settings. Each derived
        /// property is notified by name because none of them is backed by a field with a setter.
        /// </summary>
        public void UpdateVisibility(JobVisibilitySettings newJobVisibilitySettings)
        {
            jobVisibilitySettings = newJobVisibilitySettings;

            OnPropertyChanged(nameof(EditTargetHiddenForTemplateStyle));
            OnPropertyChanged(nameof(EditTargetDisabledForTemplateStyle));
            OnPropertyChanged(nameof(ShowEditTarget));
            OnPropertyChanged(nameof(SubstrateVisibility));
            OnPropertyChanged(nameof(SubstrateHiddenForTemplateStyle));
            OnPropertyChanged(nameof(SubstrateDisabledForTemplateStyle));
            OnPropertyChanged(nameof(ShowAllUiParts));
            OnPropertyChanged(nameof(SelectShadeHidden));
        }

        /// <summary>
        /// Picks the smallest non-negative id not yet used by any target model. For example, with
        /// ids {0, 1, 3} the result is 2, and with an empty list it is 0.
        /// </summary>
        private int GetNextAvailableId()
        {
            var usedIds = AllTargets.Select(i => i.Id).ToList();
            return Enumerable.Range(0, int.MaxValue).Except(usedIds).First();
        }

        /// <summary>
        /// The placeholder has no entry in the measurement dictionary, so selecting it leaves the
        /// empty edit view model in place. It becomes the slot that
        /// GetUndefinedSelectedTargetOrCreateAndAdd hands to the next added target.
        /// </summary>
        private async Task AddEmptyTargetModelAndSelectItAsync()
        {
            var targetModel = AddEmptyTargetModel();
            targetModel.IsUndefined = true;

            await SelectNewTargetAsync(targetModel.Id).ConfigureAwait(false);
        }

        private TargetModel AddEmptyTargetModel()
        {
            return CreateAndAddTargetModel(GetNextAvailableId(), string.Empty, false);
        }

        /// <summary>
        /// Created lazily and cached in selectTargetCommand by CreateValueCommand. User-facing
        /// exceptions become error toasts, and anything else is logged and shown through the base
        /// error handler.
        /// </summary>
        public RamphastosParameterCommand<int> SelectTargetCommand => CreateValueCommand<int>(ref selectTargetCommand, async targetId =>
        {
            try
            {
                await SelectNewTargetAsync(targetId).ConfigureAwait(false);
            }
            catch (UserFriendlyException e)
            {
                DisplayToastrErrorMessage(e.Reason);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.UI_EDITOR);
            }
        });

        private RamphastosParameterCommand<int>? selectTargetCommand;

        public RamphastosParameterCommand<int> RemoveTargetCommand => CreateValueCommand<int>(ref removeTargetCommand, RemoveTargetInteraction);

        private RamphastosParameterCommand<int>? removeTargetCommand;

        /// <summary>
        /// Builds a copy of the collection without the target and assigns it, so the AllTargets
        /// setter raises a change for the whole list. The cached edit model keyed by the
        /// measurement's Oid is left alone. When the last target goes, a new undefined placeholder
        /// is added and selected so the list never stays empty.
        /// </summary>
        private async Task RemoveTarget(int targetId)
        {
            var targetToRemove = FindById(targetId);
            if (targetToRemove == null)
            {
                logger.ErrorFormat("Could not find target with ID '{0}'.", targetId);
            }

            var tmpArray = new ImprovedObservableCollection<TargetModel>(AllTargets);
            tmpArray.Remove(targetToRemove);
            TargetOidJobMeasurementDataDictionary.Remove(targetId);

            AllTargets = tmpArray;
            if (AllTargets.Count == 0)
            {
                await AddEmptyTargetModelAndSelectItAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// CanRemoveTarget's result converts to bool implicitly. A refusal shows its reason as a
        /// warning and leaves the target in place.
        /// </summary>
        private async Task RemoveTargetInteraction(int targetId)
        {
            try
            {
                var removeResult = CanRemoveTarget(targetId);
                if (!removeResult)
                {
                    DisplayToastrWarningMessage(removeResult.Reason);
                    return;
                }

                await RemoveTarget(targetId);
            }
            catch (UserFriendlyException e)
            {
                DisplayToastrErrorMessage(e.Reason);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.UI_EDITOR);
            }
        }

        /// <summary>
        /// Marks the substrate as the current selection, so the next measurement received from the
        /// instrument is routed to the substrate instead of a target.
        /// </summary>
        [RamphastosCommand]
        public void SelectSubstrateCommand()
        {
            try
            {
                SelectSubstrate();
            }
            catch (UserFriendlyException e)
            {
                DisplayToastrErrorMessage(e.Reason);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.UI_EDITOR);
            }
        }

        /// <summary>
        /// Removing the substrate is refused once the color quality has measurements, because those
        /// were taken against the current substrate. Otherwise the substrate is cleared and its
        /// model refreshed to the undefined state.
        /// </summary>
        public RamphastosVoidCommand ResetSubstrateCommand => CreateCommand(ref resetSubstrateCommand, () =>
        {
            try
            {
                if (SubstrateTargetModel == null)
                {
                    logger.Error("Could not find substrate");
                    return;
                }

                if (ColorQualityHasMeasurements)
                {
                    DisplayToastrWarningMessage(LiteralsResx.ColorQualityRemoveSubstrateNotAllowedWithMeasurements);
                    return;
                }

                ResetSubstrate();
            }
            catch (UserFriendlyException e)
            {
                DisplayToastrErrorMessage(e.Reason);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.UI_EDITOR);
            }
        });

        private RamphastosVoidCommand? resetSubstrateCommand;

        public RamphastosVoidCommand ResetTargetsCommand => CreateCommand(ref resetTargetsCommand, ResetTargetsInteraction);

        private RamphastosVoidCommand? resetTargetsCommand;

        /// <summary>
        /// The ids are copied with ToList first, because each removal replaces AllTargets.
        /// Undefined placeholders are skipped. Each id goes through the full removal checks, so a
        /// target that cannot be removed shows its own warning while the loop carries on with the
        /// rest.
        /// </summary>
        private async Task ResetTargetsInteraction()
        {
            var targets = AllTargets.Where(x => !x.IsUndefined).Select(x => x.Id).ToList();
            foreach (var measurement in targets)
            {
                await RemoveTargetInteraction(measurement);
            }
        }

        /// <summary>
        /// Checks existing measurements first, then whether the job target measurement with this id
        /// has a recipe attached. A target id with no matching measurement, such as a placeholder,
        /// is allowed to be removed.
        /// </summary>
        private CanRemoveResult CanRemoveTarget(int targetId)
        {
            if (ColorQualityHasMeasurements)
            {
                return new CanRemoveResult(LiteralsResx.ColorQualityRemoveTargetNotAllowedWithMeasurements);
            }

            var target = JobTarget.ColorQuality.Target.GetSingleMultiOrSpotColorMeasurements().WithId(targetId);
            if (target?.MeasurementRecipe != null)
            {
                return new CanRemoveResult(string.Format(LiteralsResx.ColorQualityRemoveTargetNotAllowedWithRecipes, target.Name));
            }

            return new CanRemoveResult();
        }

        /// <summary>
        /// Carries the outcome of a removal check. The parameterless constructor means success with
        /// an empty reason, and the string constructor means refusal with that reason. The implicit
        /// bool conversion lets callers write if (!result).
        /// </summary>
        private sealed record CanRemoveResult
        {
            public CanRemoveResult()
            {
                IsSuccess = true;
                Reason = string.Empty;
            }

            public CanRemoveResult(string reason)
            {
                IsSuccess = false;
                Reason = reason;
            }

            public bool IsSuccess { get; }

            public string Reason { get; }

            public static implicit operator bool(CanRemoveResult item) => item.IsSuccess;
        }

        /// <summary>
        /// Loading guards against opening a second library dialog while one is being prepared. It
        /// is set before the short animation delay and cleared in finally once the modal flow has
        /// returned or failed.
        /// </summary>
        public RamphastosParameterCommand<int> SelectTargetFromLibraryCommand => CreateValueCommand<int>(ref selectTargetFromLibraryCommand, async x =>
        {
            try
            {
                if (Loading)
                {
                    logger.Debug("Loading is already in progress. Please wait.");
                    return;
                }
                Loading = true;

                await libraryUiService.ShortSleepForLoadingAnimationAsync(CancellationToken).ConfigureAwait(false);
                // Each confirmed library selection is forwarded to OnSelectionAsync, the same path
                // used for multi-selection and for analysis results.
                await libraryUiService.SelectSampleFromModalLibraryAsync(this, async (_, e) => await OnSelectionAsync(e), cancelAction: null, cancellationToken: CancellationToken).ConfigureAwait(false);
            }
            catch (UserFriendlyException e)
            {
                DisplayToastrErrorMessage(e.Reason);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.UI_EDITOR);
            }
            finally
            {
                Loading = false;
            }
        });

        private RamphastosParameterCommand<int>? selectTargetFromLibraryCommand;

        public RamphastosVoidCommand SelectSubstrateFromLibraryCommand => CreateCommand(ref selectSubstrateFromLibraryCommand, async () =>
        {
            try
            {
                if (Loading)
                {
                    logger.Debug("Loading is already in progress. Please wait.");
                    return;
                }
                Loading = true;

                await libraryUiService.ShortSleepForLoadingAnimationAsync(CancellationToken).ConfigureAwait(false);
                // Substrate picks go to OnSubstrateSelectionAsync, which loads the chosen element
                // and replaces the job substrate.
                await libraryUiService.SelectSubstrateFromModalLibraryAsync(this, async (_, e) => await OnSubstrateSelectionAsync(e), cancelAction: null, cancellationToken: CancellationToken).ConfigureAwait(false);
            }
            catch (UserFriendlyException e)
            {
                DisplayToastrErrorMessage(e.Reason);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.UI_EDITOR);
            }
            finally
            {
                Loading = false;
            }
        });

        private RamphastosVoidCommand? selectSubstrateFromLibraryCommand;

        [RamphastosCommand]
        public async Task SelectMultipleTargetsFromLibraryCommand()
        {
            try
            {
                if (Loading)
                {
                    logger.Debug("Loading is already in progress. Please wait.");
                    return;
                }
                Loading = true;

                await libraryUiService.ShortSleepForLoadingAnimationAsync(CancellationToken).ConfigureAwait(false);
                // Same flow as the single selection, but through the multi-select dialog, so
                // several samples can become targets in one confirmation.
                await libraryUiService.SelectMultipleSamplesFromModalLibraryAsync(this, async (_, e) => await OnSelectionAsync(e), true, null, cancellationToken: CancellationToken).ConfigureAwait(false);
            }
            catch (UserFriendlyException e)
            {
                DisplayToastrErrorMessage(e.Reason);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.UI_EDITOR);
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// First refuses new targets when single-target mode is on and no undefined slot is left.
        /// Library color quality previews are handed to colorQualityUiService, which calls this
        /// method back with the elements picked from them. Any other elements go to
        /// jobTargetUiService.
        /// </summary>
        private async Task OnSelectionAsync(ElementSelectedEventArgs e)
        {
            try
            {
                if (IsSingle && FindUndefinedTarget() == null)
                {
                    ShowMessage(LiteralsResx.SingleTargetJobOptionEnabledAndTargetDefined, LiteralsResx.Info);
                    return;
                }

                // Done before any target is added, so targets created from a standard use the
                // adjusted limit template in JobSettings.
                AdjustLimitTemplateIfRequired(e);

                var firstElementToBeAdded = e.Elements.FirstOrDefault();
                // Only the first element decides the branch, so a mixed selection is routed by its
                // first item.
                if (firstElementToBeAdded is IPreviewColorQuality)
                {
                    colorQualityUiService.SelectJobMeasurementFromColorQuality(this, e.Elements, OnSelectionAsync);
                    return;
                }

                // The service fills TargetOidJobMeasurementDataDictionary and asks
                // GetUndefinedSelectedTargetOrCreateAndAdd for a target slot per element. When it
                // finishes, the completion callback refreshes AllTargets and selects the last
                // target. New conditions the service reports are added to the color quality
                // through addCondition.
                await jobTargetUiService.OnMultipleElementsSelectedAsync(this,
                                                                         TargetOidJobMeasurementDataDictionary,
                                                                         e.Elements,
                                                                         jobLimitTemplate,
                                                                         Condition,
                                                                         jobType.TypeEnum,
                                                                         GetUndefinedSelectedTargetOrCreateAndAdd,
                                                                         async () =>
                                                                         {
                                                                             OnPropertyChanged(nameof(AllTargets));
                                                                             await SelectLastTargetAsync().ConfigureAwait(false);
                                                                         },
                                                                         null,
                                                                         GetConditionsDelegate() ?? [],
                                                                         optionalFilter: null,
                                                                         optionalIdGenerator: null,
                                                                         cancellationToken: CancellationToken,
                                                                         addCondition: c => 
                                                                         {
                                                                             var colorQuality = JobTarget.ColorQuality;
                                                                             colorQuality.AddNewCondition(c); 
                                                                         }).ConfigureAwait(false);
            }
            catch (AggregateException ae)
            {
                HandleAggregateException(ae);
            }
            catch (UserFriendlyException e1)
            {
                DisplayToastrErrorMessage(e1.Reason);
            }
            catch (Exception exc)
            {
                ShowErrorAndLogDetails(logger, exc, ColibriModule.ColibriModuleEnum.UI_EDITOR);
            }
        }

        /// <summary>
        /// Adjusts the limit template only when the first selected element is a standard and the
        /// adjuster reports that the current job settings need it. Requires JobSettings to be set
        /// by InitAsync.
        /// </summary>
        private void AdjustLimitTemplateIfRequired(ElementSelectedEventArgs elementSelectedEventArgs)
        {
            if (!(elementSelectedEventArgs.Elements.FirstOrDefault() is IPreviewStandard && templateDataAdjuster.IsLimitTemplateAdjustmentRequired(JobSettings!)))
            {
                return;
            }

            templateDataAdjuster.AdjustLimitTemplate(JobSettings!, RamphastosCancellationToken);
        }

        /// <summary>
        /// Only the first element is loaded. If it does not load as a Substrate, an error toast
        /// with a stack-trace exception is shown and the job substrate is left unchanged. Otherwise
        /// the substrate slot is selected and the library substrate is mapped and stored.
        /// </summary>
        private async Task OnSubstrateSelectionAsync(ElementSelectedEventArgs e)
        {
            try
            {
                var element = e.Elements.FirstOrDefault();
                var loadElement = await dataBrowserBizService.LoadElementAsync(element, CancellationToken).ConfigureAwait(false);

                if (loadElement is not Substrate substrate)
                {
                    DisplayToastrErrorMessage(string.Format(LiteralsResx.FAILED_TO_LOAD, LiteralsResx.SUBSTRATE), new ExceptionWithStacktrace());

                    return;
                }

                SelectSubstrate();
                SetSubstrate(SampleMapper.ToCQSubstrate(substrate));
            }
            catch (AggregateException ae)
            {
                HandleAggregateException(ae);
            }
            catch (UserFriendlyException e1)
            {
                DisplayToastrErrorMessage(e1.Reason);
            }
            catch (Exception exc)
            {
                ShowErrorAndLogDetails(logger, exc, ColibriModule.ColibriModuleEnum.UI_EDITOR);
            }
        }

        /// <summary>
        /// Rebuilds the list from the job's measurements in order, so the last measurement ends up
        /// last in AllTargets. Measurement ids must be unique, since Dictionary.Add throws on a
        /// duplicate key.
        /// </summary>
        private void LoadFromExistingJobTarget()
        {
            ClearAllSelectedTargets();

            foreach (var measurement in JobTarget.Measurements)
            {
                AddTargetModelFromJobMeasurementData(measurement);
                TargetOidJobMeasurementDataDictionary.Add(measurement.Id, measurement);
            }
        }

        private void LoadFromExistingSubstrate()
        {
            InitSubstrateModelFromJobSubstrate();
        }

        /// <summary>
        /// Routes an incoming instrument result. Nothing is accepted once the color quality has
        /// measurements. Analysis results are treated like a library pick for the substrate or a
        /// target. Plain measurements first pass the permission checks and the single-target
        /// checks, then fill the substrate when it is selected and a target otherwise. Every
        /// refusal returns MeasurementWasHandled false.
        /// </summary>
        public override MeasurementReceivedHandler MeasurementReceived(ImprovedObservableCollection<AbstractSample> sampleList, SpectroPipelineSourceEnum spectroPipelineSourceEnum)
        {
            try
            {
                if (ColorQualityHasMeasurements)
                {
                    DisplayToastrWarningMessage(LiteralsResx.ColorQualityMeasureTargetAndSubstrateNotAllowedWithMeasurements);
                    return new MeasurementReceivedHandler { MeasurementWasHandled = false, ResponsibleObjectType = GetType() };
                }

                // Analysis results are processed in a background task, and the handler reports
                // them as handled at once without waiting for that task.
                if (spectroPipelineSourceEnum == SpectroPipelineSourceEnum.GetAnalysis)
                {
                    if (SubstrateTargetModel.IsSelected)
                    {
                        // SelectSubstrate is executed already
                        Task.Run(() => OnSubstrateSelectionAsync(new ElementSelectedEventArgs(sampleList.IgnoringCast<IPreviewElement>().ToList(), null)));
                    }
                    else
                    {
                        Task.Run(() => OnSelectionAsync(new ElementSelectedEventArgs(sampleList.IgnoringCast<IPreviewElement>().ToList(), null)));
                    }

                    return new MeasurementReceivedHandler { MeasurementWasHandled = true, ResponsibleObjectType = GetType() };
                }

                if (MeasureTargetAllowed || MeasureSubstrateAllowed)
                {
                    // Detects that the single-target option changed since the last measurement.
                    // When it was switched on while several targets exist, all targets are cleared
                    // and a fresh placeholder is added, so exactly one slot remains.
                    if (previousSingleState != IsSingle)
                    {
                        previousSingleState = IsSingle;
                        if (IsSingle && 1 < AllTargets.Count)
                        {
                            ClearAllSelectedTargets();
                            Task.Run(AddEmptyTargetModelAndSelectItAsync, CancellationToken);
                        }

                        OnPropertyChanged(nameof(IsSingle));
                    }

                    if (SubstrateTargetModel.IsSelected)
                    {
                        if (!MeasureSubstrateAllowed)
                        {
                            DisplayToastrWarningMessage(LiteralsResx.ColorQualityMeasureSubstrateNotAllowed);
                            return new MeasurementReceivedHandler { MeasurementWasHandled = false, ResponsibleObjectType = GetType() };
                        }

                        // Only the first sample's type is checked, and only a classic Sample can
                        // become a substrate.
                        if (sampleList[0] is not Sample)
                        {
                            return new MeasurementReceivedHandler { MeasurementWasHandled = false, ResponsibleObjectType = GetType() };
                        }

                        return TryToAddReceivedMeasurementToSubstrate(sampleList, spectroPipelineSourceEnum);
                    }

                    if (!MeasureTargetAllowed)
                    {
                        DisplayToastrWarningMessage(LiteralsResx.ColorQualityMeasureTargetNotAllowed);
                        return new MeasurementReceivedHandler { MeasurementWasHandled = false, ResponsibleObjectType = GetType() };
                    }

                    // In single-target mode a measurement is accepted only while an undefined slot
                    // exists. With one defined target, the user gets an info message instead.
                    if (IsSingle && FindUndefinedTarget() == null)
                    {
                        ShowMessage(LiteralsResx.SingleTargetJobOptionEnabledAndTargetDefined, LiteralsResx.Info);
                        return new MeasurementReceivedHandler { MeasurementWasHandled = false, ResponsibleObjectType = GetType() };
                    }

                    return TryToAddReceivedMeasureToTarget(sampleList, spectroPipelineSourceEnum);
                }

                DisplayToastrWarningMessage(LiteralsResx.ColorQualityMeasureTargetAndSubstrateNotAllowed);
                return new MeasurementReceivedHandler { MeasurementWasHandled = false, ResponsibleObjectType = GetType() };
            }
            catch (AggregateException ae)
            {
                HandleAggregateException(ae);
            }
            catch (UserFriendlyException e1)
            {
                DisplayToastrErrorMessage(e1.Reason);
            }
            catch (Exception e2)
            {
                ShowErrorAndLogDetails(logger, e2, ColibriModule.ColibriModuleEnum.UI_EDITOR);
            }

            // Reached only after one of the exception handlers above has reported the failure.
            return new MeasurementReceivedHandler { MeasurementWasHandled = false, ResponsibleObjectType = GetType() };
        }

        /// <summary>
        /// Metadata is never consumed here, so other handlers in the pipeline can take it.
        /// </summary>
        public override MeasurementReceivedHandler MeasurementMetaDataReceived(MeasurementMetaData mMetaData)
        {
            return new MeasurementReceivedHandler { MeasurementWasHandled = false, ResponsibleObjectType = GetType() };
        }

        /// <summary>
        /// Uses only the first sample. When no job measurement can be built for the current
        /// condition, the warning has already been shown and the result is reported as not handled.
        /// </summary>
        protected virtual MeasurementReceivedHandler TryToAddReceivedMeasurementToSubstrate(ImprovedObservableCollection<AbstractSample> sampleList, SpectroPipelineSourceEnum spectroPipelineSourceEnum)
        {
            var classicSample = (Sample)sampleList[0];

            var jobMeasurement = ConvertAbstractSampleIntoJobMeasurement(classicSample);
            if (jobMeasurement == null)
            {
                return new MeasurementReceivedHandler { MeasurementWasHandled = false, ResponsibleObjectType = GetType() };
            }

            SetSubstrate(jobMeasurement);

            return new MeasurementReceivedHandler { MeasurementWasHandled = true, ResponsibleObjectType = GetType() };
        }

        protected virtual MeasurementReceivedHandler TryToAddReceivedMeasureToTarget(ImprovedObservableCollection<AbstractSample> sampleList, SpectroPipelineSourceEnum spectroPipelineSourceEnum)
        {
            return SetNewTarget(sampleList);
        }

        /// <summary>
        /// Starts the measured-sample flow in a background task and returns handled without
        /// waiting. The target list and selection change later through
        /// GetUndefinedSelectedTargetOrCreateAndAdd and the SelectLastTargetAsync callback.
        /// </summary>
        protected MeasurementReceivedHandler SetNewTarget(IList<AbstractSample> samples)
        {
            _ = Task.Run(() => jobTargetUiService.OnMultipleElementsMeasuredAsync(this,
                                                                                  TargetOidJobMeasurementDataDictionary,
                                                                                  samples,
                                                                                  jobLimitTemplate,
                                                                                  Condition,
                                                                                  jobType.TypeEnum,
                                                                                  GetUndefinedSelectedTargetOrCreateAndAdd,
                                                                                  async () => await SelectLastTargetAsync().ConfigureAwait(false),
                                                                                  null,
                                                                                  GetConditionsDelegate() ?? [],
                                                                                  cancellationToken: CancellationToken),
                         CancellationToken).ConfigureAwait(false);

            return new MeasurementReceivedHandler { MeasurementWasHandled = true, ResponsibleObjectType = GetType() };
        }

        /// <summary>
        /// Overload for a ready JobMeasurement. It is wrapped in a one-element collection and sent
        /// through the selection flow, which can also add new conditions to the color quality.
        /// </summary>
        protected MeasurementReceivedHandler SetNewTarget(JobMeasurement jobMeasurement)
        {
            _ = Task.Run(() => jobTargetUiService.OnMultipleElementsSelectedAsync(this,
                                                                                  TargetOidJobMeasurementDataDictionary,
                                                                                  [jobMeasurement],
                                                                                  jobLimitTemplate,
                                                                                  Condition,
                                                                                  jobType.TypeEnum,
                                                                                  GetUndefinedSelectedTargetOrCreateAndAdd,
                                                                                  async () => await SelectLastTargetAsync().ConfigureAwait(false),
                                                                                  null,
                                                                                  GetConditionsDelegate() ?? [],
                                                                                  optionalFilter: null,
                                                                                  optionalIdGenerator: null,
                                                                                  cancellationToken: CancellationToken,
                                                                                  addCondition: c => JobTarget.ColorQuality.AddNewCondition(c)),
                         CancellationToken).ConfigureAwait(false);

            return new MeasurementReceivedHandler { MeasurementWasHandled = true, ResponsibleObjectType = GetType() };
        }

        /// <summary>
        /// Asks the factory for measurements of the mapped sample under the current condition and
        /// job type, and keeps the first. When none match, it shows a warning naming the
        /// condition's facts and returns null, which callers treat as not handled.
        /// </summary>
        private JobMeasurement ConvertAbstractSampleIntoJobMeasurement(AbstractSample sample)
        {
            var jobMeasurement = JobMeasurementFactory.CreateFromClassicSample(SampleMapper.ToCQAbstractSample(sample), Condition!, jobType!.TypeEnum).FirstOrDefault();
            if (jobMeasurement != null)
            {
                return jobMeasurement;
            }

            DisplayToastrWarningMessage(string.Format(LiteralsResx.NoMeasurementForCondition0, Condition!.FactsDisplayString()));
            return null;
        }

        /// <summary>
        /// Unwraps the aggregate to a single inner exception where possible. A user-facing reason
        /// is shown as a plain error toast, and anything else goes to the base error handler with
        /// details.
        /// </summary>
        private void HandleAggregateException(AggregateException ae)
        {
            var innerEx = ae.GetSingleInnerExceptionIfPossible();
            logger.Debug(innerEx);

            if (innerEx is UserFriendlyException exc)
            {
                DisplayToastrErrorMessage(exc.Reason);
                return;
            }

            ShowErrorAndLogDetails(logger, innerEx, ColibriModule.ColibriModuleEnum.UI_EDITOR);
        }

        /// <summary>
        /// Writes the visible targets back into JobTarget. New measurements without a color
        /// standard are rejected up front when the user may not measure targets. For each target
        /// id, an existing measurement that was dropped or replaced in the UI is deleted. The
        /// selected measurement is then added as new or updated with its cached edits. Finally, ids
        /// no longer shown are removed.
        /// </summary>
        public bool UpdateJobTargets()
        {
            if (!MeasureTargetAllowed && TargetOidJobMeasurementDataDictionary.Values.Any(i => i.TrackingState == TrackingState.Added && i.ColorStandard == null))
            {
                DisplayToastrWarningMessage(LiteralsResx.ColorQualityMeasureTargetNotAllowed);
                return false;
            }

            foreach (var targetId in AllTargets.Select(target => target.Id).ToArray())
            {
                var selectedMeasurement = GetSelectedMeasurementWithId(targetId);
                var existingMeasurementCandidate = JobTarget!.GetById(targetId);

                // Two cases delete the stored measurement. Either JobTarget has one for this id
                // and the dictionary has none, or the dictionary holds a different object, judged
                // by Oid. Clearing the candidate afterwards makes the selected one be added as new
                // below.
                var wasSelectedAndDoesNotExist = selectedMeasurement == null && existingMeasurementCandidate != null;
                var selectedDiffersFromExisting = existingMeasurementCandidate != null && selectedMeasurement?.Oid != existingMeasurementCandidate.Oid;
                if (wasSelectedAndDoesNotExist || selectedDiffersFromExisting)
                {
                    // User delete and souch add the same
                    JobTarget.Measurements.DeleteItem(existingMeasurementCandidate);
                    existingMeasurementCandidate = null;
                }

                if (selectedMeasurement != null)
                {
                    if (existingMeasurementCandidate == null)
                    {
                        // This is a newly added Job Measurement, we should update the db entities
                        AddOrUpdateEditableElement(selectedMeasurement.Oid, selectedMeasurement);

                        // A measurement still at -1 gets one more than the highest id in
                        // JobTarget. For example, with stored ids {0, 2} it becomes 3. With no
                        // stored ids, DefaultIfEmpty(-1) gives -1, so it becomes 0.
                        if (selectedMeasurement.Id == UndefinedTargetId)
                        {
                            selectedMeasurement.Id = JobTarget.Measurements.GetIds().DefaultIfEmpty(UndefinedTargetId).Max() + 1;
                        }

                        JobTarget.AddMeasurement(selectedMeasurement, JobTarget.ColorQuality.DefaultCondition);
                    }
                    else
                    {
                        // update existing item possibly with other values entered in UI
                        AddOrUpdateEditableElement(selectedMeasurement.Oid, existingMeasurementCandidate);

                        // Check if id was changed due to set to single target option
                        // Make use of Id to reference measurements internally (instead of db ids which are first created when saving the colorquality)
                        if (IsSingle)
                        {
                            selectedMeasurement.Id = 0;
                            JobTarget.Measurements[0] = selectedMeasurement;
                        }
                    }
                }
            }

            // Runs after the loop, so a measurement added above under a new id is kept only if
            // that id is among the target model ids.
            DeleteRemovedMeasurements();

            return true;
        }

        /// <summary>
        /// Deletes every stored measurement whose id is not the id of any visible target model. The
        /// ids are copied with ToList before deleting, because DeleteItem changes the collection
        /// being enumerated.
        /// </summary>
        private void DeleteRemovedMeasurements()
        {
            var idsFromView = AllTargets.Select(i => i.Id).ToList();
            foreach (var idToRemove in JobTarget.Measurements.GetIds().Except(idsFromView).ToList())
            {
                var measurementToRemove = JobTarget.GetById(idToRemove);
                JobTarget.Measurements.DeleteItem(measurementToRemove);
            }
        }

        /// <summary>
        /// Copies the cached edits for this Oid onto the given measurement: name, thickness,
        /// concentration, memo, boundary condition and then custom property values. Nothing happens
        /// for a null measurement, an empty Oid or an Oid with no cached model, such as a target
        /// that was never selected for editing.
        /// </summary>
        private void AddOrUpdateEditableElement(Guid oid, JobMeasurement measurement)
        {
            if (measurement == null || TargetOidJobMeasurementDataDictionary == null || oid.Equals(Guid.Empty))
            {
                logger.Debug("measurement is null or oid is null or empty");
                return;
            }

            if (!measurementEditableAttributesModelsDictionary.ContainsKey(oid))
            {
                logger.DebugFormat("measurementEditableAttributesModels does not contains {0}", oid);
                return;
            }

            var editableAttributesModel = measurementEditableAttributesModelsDictionary[oid];
            measurement.Name = editableAttributesModel.Name;
            measurement.Thickness = editableAttributesModel.Thickness;
            measurement.Concentration = editableAttributesModel.Concentration;
            measurement.Memo = editableAttributesModel.Memo;
            measurement.KubelkaMunkBoundaryCondition = editableAttributesModel.KubelkaMunkBoundaryCondition;

						// With no custom properties in the edit model, only the plain fields above
						// are written.
						if (editableAttributesModel.Properties == null)
						{
							return;
						}

            // Custom properties are matched by PropertyTypeId. A property missing from the edit
            // model keeps its value and is logged as an error.
            foreach (var property in measurement.DomainCustomProperties)
            {
                var matchingEditableAttribute = editableAttributesModel.Properties?.FirstOrDefault(p => p.PropertyTypeId == property.PropertyTypeId);

                if (matchingEditableAttribute != null)
                {
                    property.PropertyValue = matchingEditableAttribute.PropertyValue;
                }
                else
                {
                    logger.ErrorFormat("property {0} not found in model ({1})", property.PropertyTypeId, oid);
                }
            }
        }

        /// <summary>
        /// Returns false when there is no substrate, which only logs at debug level. It also
        /// returns false with a warning when a newly added substrate has no color standard and the
        /// user lacks the substrate measuring permission.
        /// </summary>
        public bool UpdateJobSubstrate()
        {
            if (JobTarget.ColorQuality.Substrate == null)
            {
                logger.Debug("No substrate available in target selection.");
                return false;
            }

            if (!MeasureSubstrateAllowed && JobTarget.ColorQuality.Substrate.Measurement.TrackingState == TrackingState.Added && JobTarget.ColorQuality.Substrate.Measurement.ColorStandard == null)
            {
                DisplayToastrWarningMessage(LiteralsResx.ColorQualityMeasureSubstrateNotAllowed);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Target models for existing measurements reuse the measurement's Id, which keeps them
        /// aligned with the dictionary key. They are marked defined and get a patch tooltip.
        /// </summary>
        private void AddTargetModelFromJobMeasurementData(JobMeasurement jobMeasurement)
        {
            var targetModel = CreateAndAddTargetModel(jobMeasurement.Id, jobMeasurement.ColorPreview, jobMeasurement.HasOverBlackMeasurement);
            targetModel.Tooltip = jobTargetUiService.CreatePatchTooltip(jobMeasurement);
            targetModel.IsUndefined = false;
        }

        /// <summary>
        /// Supplies the slot for the next added target. In single-target mode it returns only an
        /// existing undefined target, so it can return null and never grows the list. Otherwise it
        /// prefers the selected undefined slot, then any undefined slot, and finally appends a new
        /// target with the next free id.
        /// </summary>
        private TargetModel GetUndefinedSelectedTargetOrCreateAndAdd()
        {
            if (IsSingle)
            {
                return FindUndefinedTarget();
            }

            var result = FindUndefinedSelectedTarget();
            if (result != null)
            {
                return result;
            }

            result = FindUndefinedTarget();
            if (result != null)
            {
                return result;
            }

            return CreateAndAddTargetModel(GetNextAvailableId(), string.Empty, false);
        }

        private TargetModel? FindUndefinedSelectedTarget() =>
            AllTargets.FirstOrDefault(p => p.IsUndefined && p.IsSelected);

        private TargetModel? FindUndefinedTarget() =>
            AllTargets.FirstOrDefault(p => p.IsUndefined);

        private TargetModel? FindSelectedTarget() => AllTargets.FirstOrDefault(p => p.IsSelected);

        private TargetModel? FindById(int id) => AllTargets.FirstOrDefault(t => t.Id == id);

        /// <summary>
        /// Appends at the end of AllTargets, which is why SelectLastTargetAsync selects a target
        /// that was just created.
        /// </summary>
        private TargetModel CreateAndAddTargetModel(int id, string colorPreview, bool hasOverBlackMeasurement)
        {
            var newTargetModel = new TargetModel
            {
                Id = id,
                ColorPreview = colorPreview,
                HasOverBlackMeasurement = hasOverBlackMeasurement
            };

            AllTargets.Add(newTargetModel);
            return newTargetModel;
        }

        /// <summary>
        /// Creates the substrate model when it is missing and refreshes it from the job substrate.
        /// It reads as undefined, with no preview and no over-black flag, whenever the color
        /// quality has no substrate.
        /// </summary>
        private void InitSubstrateModelFromJobSubstrate()
        {
            if (SubstrateTargetModel == null)
            {
                logger.Debug("Reset substrate model.");
                SubstrateTargetModel = new TargetModel();
            }

            SubstrateTargetModel.ColorPreview = JobTarget?.ColorQuality?.Substrate?.ColorPreview;
            SubstrateTargetModel.IsUndefined = JobTarget?.ColorQuality?.Substrate == null;
            SubstrateTargetModel.Tooltip = jobTargetUiService.CreatePatchTooltip(JobTarget?.ColorQuality?.Substrate?.Measurement);
            SubstrateTargetModel.HasOverBlackMeasurement = JobTarget?.ColorQuality?.Substrate?.HasOverBlackMeasurement == true;
        }

        /// <summary>
        /// Starts the loading-animation wait first and awaits it in finally, so the animation runs
        /// at least that long. An already selected target returns early. The finally block raises
        /// the selection and visibility notifications on every path, early returns included, and
        /// ignores cancellation of the animation wait.
        /// </summary>
        private async Task SelectNewTargetAsync(int targetId)
        {
            var t1 = SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken);
            try
            {
                var alreadySelectedMeasurement = FindSelectedTarget();
                if (alreadySelectedMeasurement != null && targetId == alreadySelectedMeasurement.Id)
                {
                    logger.DebugFormat("Job measurement is already selected.");
                    return;
                }

                DisposeEditJobMeasurementViewModel();
                foreach (var target in AllTargets)
                {
                    // Selection is exclusive: exactly the matching target is flagged, and the
                    // substrate is deselected below. An unknown id therefore leaves nothing
                    // selected.
                    target.IsSelected = target.Id == targetId;
                }

                if (SubstrateTargetModel != null)
                {
                    SubstrateTargetModel.IsSelected = false;
                }

                var selectedTargetModel = AllTargets.FirstOrDefault(i => i.IsSelected);
                if (selectedTargetModel == null)
                {
                    logger.DebugFormat("Could not find any selected target job measurement.");
                    return;
                }

                // Placeholders have no dictionary entry, so they end up selected with the empty
                // edit view model in place.
                if (!TargetOidJobMeasurementDataDictionary.TryGetValue(selectedTargetModel.Id, out var selectedJobMeasurement))
                {
                    logger.DebugFormat("Could not select target measurement for '{0}'.", selectedTargetModel.Id);
                    return;
                }

                var measurementEditableAttributesModel = GetOrCreateMeasurementEditableAttributesModel(selectedJobMeasurement);
                var newEditJobMeasurementViewModel = ObjectFactory.Create<EditJobMeasurementViewModel>();
                // Requires InitAsync to have set TemplateData. It decides whether the name field
                // is mandatory in the new editor.
                var nameMandatory = TemplateData!.MeasurementNameMandatory;
                newEditJobMeasurementViewModel.Initialize(measurementEditableAttributesModel, nameMandatory, selectedJobMeasurement);
                SafeChildPropertyNullAndDispose(() => EditJobMeasurementViewModel,
                                                () => EditJobMeasurementViewModel = newEditJobMeasurementViewModel);
            }
            finally
            {
                try
                {
                    await t1.ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                }

                OnPropertyChanged(nameof(AllTargets));
                OnPropertyChanged(nameof(SubstrateTargetModel));
                OnPropertyChanged(nameof(EditJobMeasurementViewModel));
                OnPropertyChanged(nameof(ShowEditTarget));
                OnPropertyChanged(nameof(EditTargetHiddenForTemplateStyle));
                OnPropertyChanged(nameof(SubstrateHiddenForTemplateStyle));
                OnPropertyChanged(nameof(EditTargetDisabledForTemplateStyle));
                OnPropertyChanged(nameof(SubstrateDisabledForTemplateStyle));
                OnPropertyChanged(nameof(SelectShadeHidden));
            }
        }

        /// <summary>
        /// Does nothing on an empty list. Otherwise it selects the most recently appended target.
        /// </summary>
        private async Task SelectLastTargetAsync()
        {
            if (AllTargets == null || !AllTargets.Any())
            {
                return;
            }

            await SelectNewTargetAsync(AllTargets.Last().Id).ConfigureAwait(false);
        }

        /// <summary>
        /// Counterpart of SelectLastTargetAsync for the first target in the list.
        /// </summary>
        private async Task SelectFirstTargetAsync()
        {
            if (AllTargets == null || !AllTargets.Any())
            {
                return;
            }

            await SelectNewTargetAsync(AllTargets.First().Id).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the cached edit model for this Oid, so edits are preserved across reselection.
        /// On first use it adds any missing custom properties to the measurement, then snapshots
        /// the measurement's fields into a new model. The property list stays null when the
        /// measurement has none.
        /// </summary>
        private MeasurementEditableAttributesModel GetOrCreateMeasurementEditableAttributesModel(JobMeasurement jobMeasurement)
        {
            if (measurementEditableAttributesModelsDictionary.TryGetValue(jobMeasurement.Oid, out var measurementFromDictionary))
            {
                return measurementFromDictionary;
            }

            propertyTypeService.AddMissingCustomProperties(jobMeasurement, jobMeasurementPropertyTypes);

            List<ColorQualityJobMeasurementDomainCustomProperty>? properties = null;
            if (jobMeasurement.DomainCustomProperties != null && jobMeasurement.DomainCustomProperties.Any())
            {
                properties = new List<ColorQualityJobMeasurementDomainCustomProperty>();
                foreach (var property in jobMeasurement.DomainCustomProperties)
                {
                    properties.Add(property);
                }
            }

            var measurementEditableAttributesModel =
                new MeasurementEditableAttributesModel(jobMeasurement.Name, false, jobMeasurement.Thickness, jobMeasurement.Concentration, jobMeasurement.Memo, jobMeasurement.KubelkaMunkBoundaryCondition, properties, jobMeasurement.GetGloss());
            measurementEditableAttributesModelsDictionary[jobMeasurement.Oid] = measurementEditableAttributesModel;
            return measurementEditableAttributesModel;
        }

        /// <summary>
        /// Resets all target-related state together: the edit view model, both dictionaries and the
        /// visible list. This prevents stale measurements from surviving a reload.
        /// </summary>
        private void ClearAllSelectedTargets()
        {
            DisposeEditJobMeasurementViewModel();
            TargetOidJobMeasurementDataDictionary.Clear();
            measurementEditableAttributesModelsDictionary.Clear();
            AllTargets.Clear();
        }

        /// <summary>
        /// Clears every target's selection and drops the edit view model, so nothing
        /// target-specific is left being edited while the substrate is active.
        /// </summary>
        private void UnselectTargets()
        {
            foreach (var target in AllTargets)
            {
                target.IsSelected = false;
            }

            DisposeEditJobMeasurementViewModel();
            OnPropertyChanged(nameof(AllTargets));
        }

        /// <summary>
        /// Clears the substrate on the color quality, then refreshes the model, which turns it
        /// undefined.
        /// </summary>
        private void ResetSubstrate()
        {
            JobTarget.ColorQuality.Substrate = null;
            InitSubstrateModelFromJobSubstrate();
        }

        private void ResetSubstrateTargetModel()
        {
            SubstrateTargetModel = null;
        }

        /// <summary>
        /// Deselects all targets before flagging the substrate. MeasurementReceived and the
        /// GetAnalysis branch use that flag to send data to the substrate.
        /// </summary>
        private void SelectSubstrate()
        {
            UnselectTargets();

            if (SubstrateTargetModel != null)
            {
                SubstrateTargetModel.IsSelected = true;
            }

            OnPropertyChanged(nameof(SubstrateTargetModel));
        }

        /// <summary>
        /// All SetSubstrate overloads build a JobSubstrate through jobSubstrateFactory and end in
        /// the JobSubstrate overload. This one takes a measured job measurement.
        /// </summary>
        protected void SetSubstrate(JobMeasurement jobMeasurement)
        {
            SetSubstrate(jobSubstrateFactory.CreateSubstrate(jobMeasurement));
        }

        /// <summary>
        /// Takes a library substrate that was already mapped to CQSubstrate and builds it under the
        /// current condition and job type.
        /// </summary>
        private void SetSubstrate(CQSubstrate substrate)
        {
            SetSubstrate(jobSubstrateFactory.CreateSubstrate(substrate, Condition, jobType.TypeEnum));
        }

        /// <summary>
        /// Stores the substrate, clears the color standard on its measurement and refreshes the
        /// substrate model. UpdateJobSubstrate's permission check looks at that color standard.
        /// </summary>
        private void SetSubstrate(JobSubstrate substrate)
        {
            JobTarget.ColorQuality.Substrate = substrate;
            JobTarget.ColorQuality.Substrate.Measurement.SetColorStandard(null);
            InitSubstrateModelFromJobSubstrate();
        }

        /// <summary>
        /// Looks up the measurement for a target id and stamps that id onto it before returning it.
        /// UpdateJobTargets therefore compares and stores it under the same id as the visible
        /// target.
        /// </summary>
        private JobMeasurement? GetSelectedMeasurementWithId(int targetId)
        {
            if (TargetOidJobMeasurementDataDictionary.TryGetValue(targetId, out var measurement) && measurement is { } existingMeasurementCandidate)
            {
                var selectedMeasurement = existingMeasurementCandidate;
                selectedMeasurement.Id = targetId;
                return selectedMeasurement;
            }

            return null;
        }

        protected void DisplayToastrSuccessMessage(string message)
        {
            DisplayToastrMessage(message, ToastrMessageTypeEnum.ToastSuccess);
        }

        /// <summary>
        /// Warnings are also logged at info level and errors at error level, so toast messages
        /// leave a trace in the log.
        /// </summary>
        protected void DisplayToastrWarningMessage(string message)
        {
            logger.Info(message);
            DisplayToastrMessage(message, ToastrMessageTypeEnum.ToastWarning);
        }

        protected void DisplayToastrErrorMessage(string message, Exception? exception = null)
        {
            logger.Error(message);
            DisplayToastrMessage(message, ToastrMessageTypeEnum.ToastError, exception);
        }

        /// <summary>
        /// Every toast is a fly-over whose title is the job name supplied by the white label
        /// service.
        /// </summary>
        private void DisplayToastrMessage(string message, ToastrMessageTypeEnum messageType, Exception? exception = null)
        {
            CreateToastr(message,
                         whiteLabelService.JobName(),
                         ToastrTypeEnum.FlyOver,
                         messageType: messageType,
                         exception: exception);
        }

        /// <summary>
        /// Without the ColorHub shade-selection permission the command does nothing and shows no
        /// message.
        /// </summary>
        [RamphastosCommand]
        public void SelectShadeCommand()
        {
            try
            {
                if (ColorHubSelectShadeAllowed)
                {
                    SelectShade();
                }
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.UI_EDITOR);
            }
        }

        /// <summary>
        /// Opens the shade picker as a modal. Its close delegate returns true when no shade is
        /// chosen. Otherwise it runs OnShadeSelectionAsync on a background task and blocks on
        /// .Result, so the dialog's close result is that method's return value.
        /// </summary>
        private void SelectShade()
        {
            try
            {
                var selectViewModel = ObjectFactory.Create<ColorQualityWizardShadeSelectionViewModel>();
                bool CloseActionDelegate()
                {
                    var shadeDto = selectViewModel.GetSelectedShade();

                    return shadeDto == null || Task.Run(() => OnShadeSelectionAsync(shadeDto)).Result;
                }

                PushModalDialog(LiteralsResx.SelectShade, selectViewModel, LiteralsResx.OK, CloseActionDelegate, ModalDialogSize.Medium);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.UI_EDITOR);
            }
        }

        /// <summary>
        /// Turns the shade into a standard and adds it through the same selection flow as library
        /// targets. It returns false only when single-target mode has no free slot, and true
        /// otherwise, including after an error has been reported.
        /// </summary>
        private async Task<bool> OnShadeSelectionAsync(ColorHub.Abstractions.Dtos.PosShadeDto? shadeDto)
        {
            try
            {
                var standard = hubShadeService.CreateStandard(shadeDto);
                var standards = new List<Standard> { standard };
                // The standard is created before this check, so a failure while creating it is
                // reported even in single-target mode.
                if (IsSingle && FindUndefinedTarget() == null)
                {
                    ShowMessage(LiteralsResx.SingleTargetJobOptionEnabledAndTargetDefined, LiteralsResx.Info);
                    return false;
                }

                await jobTargetUiService.OnMultipleElementsSelectedAsync(this,
                                                                         TargetOidJobMeasurementDataDictionary,
                                                                         standards,
                                                                         jobLimitTemplate,
                                                                         Condition,
                                                                         jobType.TypeEnum,
                                                                         GetUndefinedSelectedTargetOrCreateAndAdd,
                                                                         async () =>
                                                                         {
                                                                             OnPropertyChanged(nameof(AllTargets));
                                                                             await SelectLastTargetAsync().ConfigureAwait(false);
                                                                         },
                                                                         null,
                                                                         GetConditionsDelegate() ?? [],
                                                                         optionalFilter: null,
                                                                         optionalIdGenerator: null,
                                                                         cancellationToken: CancellationToken,
                                                                         addCondition: c => 
                                                                         {
                                                                             var colorQuality = JobTarget.ColorQuality;
                                                                             colorQuality.AddNewCondition(c); 
                                                                         }).ConfigureAwait(false);
            }
            catch (AggregateException ae)
            {
                HandleAggregateException(ae);
            }
            catch (UserFriendlyException e1)
            {
                DisplayToastrErrorMessage(e1.Reason);
            }
            catch (Exception exc)
            {
                ShowErrorAndLogDetails(logger, exc, ColibriModule.ColibriModuleEnum.UI_EDITOR);
            }

            return true;
        }
    }
}
