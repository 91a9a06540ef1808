/*
 * Edits which job UI parts of one color quality are enabled, disabled or hidden, and saves those
 * choices. InitAsync must run first. It stores the color quality, obtains a working
 * JobVisibilitySettings object from GetCopyOrCreate, and builds the attribute selection view model
 * from that object and the readable custom property types. The "set all" commands change the
 * working object in place and raise change notifications by hand. Saving first writes the
 * attribute selection into the hidden attribute set, then attaches the working object to the color
 * quality's template data and persists it through the repository. Two single-slot semaphores keep
 * loading and saving from running twice at once, and their counts drive the Loading and Saving
 * flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Tuples.CustomProperties;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.GlobalSettings.ViewModels;
using Selratia.Ui.Modal;
using Selratia.Ui.Widgets.AttributeSelection.ViewModels;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.Domain.Events;
using static Selratia.Domain.Constants.ToastModel;
using ObriLin.Core.Commands;

namespace Selratia.Ui.ColorQualityEditor.ViewModels.Settings;

/// <summary>
/// Acts as a modal submit dialog through OnSubmit and SubmitCommand. Through
/// SaveUiValuesToColorQualityAsync, a host can also write the UI values into the color quality
/// without persisting them.
/// </summary>
public class ColorQualityVisibilitySettingsViewModel : ColibriViewModel, IModalSubmitDialogViewModel, ISavableUiToColorQuality, IDisposable
{
    // Semaphore is used to make sure this command cannot be run in concurrently by multiple threads
    private readonly SemaphoreSlim loadingSemaphoreSlim = new(LoadingSemaphoreCount, LoadingSemaphoreCount);
    /// <summary>
    /// A count of 1 makes the semaphore a mutex. Loading compares CurrentCount with this value, so
    /// while one caller holds it, CurrentCount is 0 &lt; 1 and Loading reads true.
    /// </summary>
    private const int LoadingSemaphoreCount = 1;
    /// <summary>
    /// Separate from the loading semaphore, so a save and an init never wait on each other.
    /// </summary>
    private readonly SemaphoreSlim savingSemaphoreSlim = new(SavingSemaphoreCount, SavingSemaphoreCount);
    private const int SavingSemaphoreCount = 1;
    /// <summary>
    /// One token source is shared by both semaphore waits, the property type query and the
    /// repository save; Dispose releases it.
    /// </summary>
    private readonly SelratiaCancellationTokenSource colibriCancellationTokenSource = new();
    /// <summary>
    /// Read on every use from the wrapped source, so each call gets that source's current token.
    /// </summary>
    private CancellationToken CancellationToken => colibriCancellationTokenSource.CancellationTokenSource.Token;
    private readonly IColorQualityRepository colorQualityRepository;
    private readonly IColibriLoggerSingleton log;
    private readonly IWhiteLabelService whiteLabelService;
    private readonly IObjectFactory objectFactory;
    private readonly IColorQualityService colorQualityService;
    private readonly IPropertyTypeService propertyTypeService;
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;

    public ColorQualityVisibilitySettingsViewModel(
        IColibriLoggerSingleton log,
        IColorQualityRepository colorQualityRepository,
        IWhiteLabelService whiteLabelService,
        IObjectFactory objectFactory,
        IColorQualityService colorQualityService,
        IPropertyTypeService propertyTypeService,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
    {
        WatchPropertyChanges = true;
        this.colorQualityRepository = colorQualityRepository;
        this.log = log;
        this.whiteLabelService = whiteLabelService;
        this.objectFactory = objectFactory;
        this.colorQualityService = colorQualityService;
        this.propertyTypeService = propertyTypeService;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;

        // Three fixed option lists built once: every state, only enabled/disabled states, and only
        // enabled/hidden states.
        AllGuiElementStates = new ImprovedObservableCollection<GuiElementState>(GuiElementState.AllGuiElementStateTypes().ToList());
        EnabledDisabledGuiElementStates = new ImprovedObservableCollection<GuiElementState>(GuiElementState.EnabledDisabledGuiElementStateTypes().ToList());
        EnabledHiddenGuiElementStates = new ImprovedObservableCollection<GuiElementState>(GuiElementState.EnabledHiddenGuiElementStateTypes().ToList());
        // Gives bindings a non-null instance before InitAsync; InitAsync replaces it with a fully
        // initialized one.
        AttributeSelectionViewModel = objectFactory.Create<AttributeSelectionViewModel>();

        // The title depends on the global settings context. In that context it becomes the
        // whitened color quality label, " - ", then the visibility label; otherwise it is only the
        // job visibility label.
        string visibilityTitle = GlobalSettingsContext.GlobalSettingsContextActive
            ? whiteLabelService.Whiten(LiteralsResx.VisibilitySettings)
            : whiteLabelService.Whiten(LiteralsResx.JobVisibilitySettings);
        SettingsTitle = GlobalSettingsContext.GlobalSettingsContextActive
            ? whiteLabelService.Whiten(LiteralsResx.ColorQuality) + " - " + visibilityTitle
            : visibilityTitle;
    }

    private string settingsTitle;
    public string SettingsTitle
    {
        get => settingsTitle;
        private set => SetValue(ref settingsTitle, value);
    }

    /// <summary>
    /// Assigned only in InitAsync. Until then it is null, so every JobType-based "disabled"
    /// property below returns false.
    /// </summary>
    private ColorQuality colorQuality;

    /// <summary>
    /// Set by InitAsync from its argument; nothing else here changes it.
    /// </summary>
    public bool ModalModeActive { get; private set; }

    // WARN! No underlying field. Only notification.
    public bool Loading => loadingSemaphoreSlim.CurrentCount < LoadingSemaphoreCount;

    // WARN! No underlying field. Only notification.
    public bool Saving => savingSemaphoreSlim.CurrentCount < SavingSemaphoreCount;

    private bool hideSaveButton;
    public bool HideSaveButton
    {
        get => hideSaveButton;
        private set => SetValue(ref hideSaveButton, value);
    }

    private ImprovedObservableCollection<GuiElementState> allGuiElementStates;
    public ImprovedObservableCollection<GuiElementState> AllGuiElementStates
    {
        get => allGuiElementStates;
        private set => SetValue(ref allGuiElementStates, value);
    }

    private ImprovedObservableCollection<GuiElementState> enabledDisabledGuiElementStates;
    public ImprovedObservableCollection<GuiElementState> EnabledDisabledGuiElementStates
    {
        get => enabledDisabledGuiElementStates;
        private set => SetValue(ref enabledDisabledGuiElementStates, value);
    }

    private ImprovedObservableCollection<GuiElementState> enabledHiddenGuiElementStates;
    public ImprovedObservableCollection<GuiElementState> EnabledHiddenGuiElementStates
    {
        get => enabledHiddenGuiElementStates;
        private set => SetValue(ref enabledHiddenGuiElementStates, value);
    }

    private AttributeSelectionViewModel attributeSelectionViewModel;

    /// <summary>
    /// Cannot setup command in InitAsync since it is addition to the constructor.
    /// Makes no sense with MVVM.
    /// That means, SetAllJobAttributeSettings is unbound in many "Save as template" views.
    /// </summary>
    public AttributeSelectionViewModel AttributeSelectionViewModel
    {
        get => attributeSelectionViewModel;
        private set => SetValue(ref attributeSelectionViewModel, value);
    }

    /// <summary>
    /// Like the other section properties, this returns null until InitAsync has assigned
    /// JobVisibilitySettings.
    /// </summary>
    public JobVisibilityConditionSettings JobVisibilityConditionSettings => JobVisibilitySettings?.JobVisibilityConditionSettings;

    private RamphastosParameterCommand<GuiElementStateEnum> setAllJobLimitSettings;

    /// <summary>
    /// Each command is created on first read and cached in its field. The action changes the
    /// section in place, so it needs InitAsync to have run, or the section is null.
    /// </summary>
    public RamphastosParameterCommand<GuiElementStateEnum> SetAllJobLimitSettings =>
        setAllJobLimitSettings ?? CreateValueCommand(ref setAllJobLimitSettings, state => {
            JobVisibilityConditionSettings.SetAllLimits(state);
            // The section object stays the same reference, so bindings only refresh because of
            // this explicit notification.
            OnPropertyChanged(nameof(JobVisibilityConditionSettings));
        });

    private RamphastosParameterCommand<GuiElementStateEnum> setAllJobConditionSettings;

    public RamphastosParameterCommand<GuiElementStateEnum> SetAllJobConditionSettings =>
        setAllJobConditionSettings ?? CreateValueCommand(ref setAllJobConditionSettings, state => {
            JobVisibilityConditionSettings.SetAllConditions(state);
            OnPropertyChanged(nameof(JobVisibilityConditionSettings));
        });

    public JobVisibilityLayoutSettings JobVisibilityLayoutSettings => JobVisibilitySettings?.JobVisibilityLayoutSettings;

    private RamphastosParameterCommand<GuiElementStateEnum> setAllJobLayoutSettings;

    public RamphastosParameterCommand<GuiElementStateEnum> SetAllJobLayoutSettings =>
        setAllJobLayoutSettings ?? CreateValueCommand(ref setAllJobLayoutSettings, state => {
            JobVisibilityLayoutSettings.SetAllSettings(state);
            OnPropertyChanged(nameof(JobVisibilityLayoutSettings));
        });

    public JobVisibilityJobExecutionSettings JobVisibilityJobExecutionSettings => JobVisibilitySettings?.JobVisibilityJobExecutionSettings;

    private RamphastosParameterCommand<GuiElementStateEnum> setAllJobExecutionSettings;

    public RamphastosParameterCommand<GuiElementStateEnum> SetAllJobExecutionSettings =>
        setAllJobExecutionSettings ?? CreateValueCommand(ref setAllJobExecutionSettings, state => {
            // Besides its own section, the execution command also sets the two sequence options on
            // the target section, so both sections are notified.
            JobVisibilityJobExecutionSettings.SetAllSettings(state);
            JobVisibilityTargetSettings.AllSequences = state;
            JobVisibilityTargetSettings.EditSequence = state;
            OnPropertyChanged(nameof(JobVisibilityJobExecutionSettings));
            OnPropertyChanged(nameof(JobVisibilityTargetSettings));
        });

    public JobVisibilityJobInformationSettings JobVisibilityJobInformationSettings => JobVisibilitySettings?.JobVisibilityJobInformationSettings;

    private RamphastosParameterCommand<GuiElementStateEnum> setAllJobInformationSettings;

    public RamphastosParameterCommand<GuiElementStateEnum> SetAllJobInformationSettings =>
        setAllJobInformationSettings ?? CreateValueCommand(ref setAllJobInformationSettings, state => {
            JobVisibilityJobInformationSettings.SetAllSettings(state);
            OnPropertyChanged(nameof(JobVisibilityJobInformationSettings));
        });

    public JobVisibilityLimitStrategySettings JobVisibilityLimitStrategySettings => JobVisibilitySettings?.JobVisibilityLimitStrategySettings;

    private RamphastosParameterCommand<GuiElementStateEnum> setAllJobLimitStrategySettings;

    public RamphastosParameterCommand<GuiElementStateEnum> SetAllJobLimitStrategySettings =>
        setAllJobLimitStrategySettings ?? CreateValueCommand(ref setAllJobLimitStrategySettings, state => {
            JobVisibilityLimitStrategySettings.SetAllSettings(state);
            OnPropertyChanged(nameof(JobVisibilityLimitStrategySettings));
        });

    public JobVisibilityTargetSettings JobVisibilityTargetSettings => JobVisibilitySettings?.JobVisibilityTargetSettings;

    private RamphastosParameterCommand<GuiElementStateEnum> setAllJobLimitTargetSettings;

    /// <summary>
    /// Despite the field name, this command acts on the target section.
    /// </summary>
    public RamphastosParameterCommand<GuiElementStateEnum> SetAllJobLimitTargetSettings =>
        setAllJobLimitTargetSettings ?? CreateValueCommand(ref setAllJobLimitTargetSettings, state => {
            JobVisibilityTargetSettings.SetAllSettings(state);
            OnPropertyChanged(nameof(JobVisibilityTargetSettings));
        });

    public JobVisibilityWidgetVisibilitySettings JobVisibilityWidgetVisibilitySettings => JobVisibilitySettings?.JobVisibilityWidgetVisibilitySettings;

    private RamphastosParameterCommand<GuiElementStateEnum> setAllJobWidgetVisibilitySettings;

    public RamphastosParameterCommand<GuiElementStateEnum> SetAllJobWidgetVisibilitySettings =>
        setAllJobWidgetVisibilitySettings ?? CreateValueCommand(ref setAllJobWidgetVisibilitySettings, state => {
            JobVisibilityWidgetVisibilitySettings.SetAllSettings(state);
            OnPropertyChanged(nameof(JobVisibilityWidgetVisibilitySettings));
        });

    public JobVisibilityAttributeSettings JobVisibilityAttributeSettings => JobVisibilitySettings?.JobVisibilityAttributeSettings;

    private RamphastosParameterCommand<GuiElementStateEnum> setAllJobAttributeSettings;

    public RamphastosParameterCommand<GuiElementStateEnum> SetAllJobAttributeSettings =>
        setAllJobAttributeSettings ?? CreateValueCommand(ref setAllJobAttributeSettings, state => {
            JobVisibilityAttributeSettings.SetAllSettings(state);
            OnPropertyChanged(nameof(JobVisibilityAttributeSettings));
        });

    /// <summary>
    /// Plain auto-property without change notification; the commands and SetAllJobSettings raise it
    /// manually.
    /// </summary>
    public JobVisibilitySettings JobVisibilitySettings { get; set; }

    private RamphastosParameterCommand<GuiElementStateEnum> setAllJobVisibilitySettings;

    public RamphastosParameterCommand<GuiElementStateEnum> SetAllJobVisibilitySettings =>
        setAllJobVisibilitySettings ?? CreateValueCommand(ref setAllJobVisibilitySettings, state => {
            JobVisibilitySettings.SetAllSettings(state);
            OnPropertyChanged(nameof(JobVisibilitySettings));
        });

    public bool JobSubstrateOptionDisabled
    {
        // True only when a job type is known and it is neither industrial nor single/multi color.
        // For example, with no color quality loaded, this is false and the option stays enabled.
        get => colorQuality?.JobType != null && !colorQuality.JobType.IsIndustrial() && !colorQuality.JobType.IsSingleMultiColor();
    }
    
    public string JobSubstrateOptionDisabledTooltip
    {
        // Empty while the option is enabled, so a tooltip appears only for the disabled case.
        get => !JobSubstrateOptionDisabled ? string.Empty : LiteralsResx.OptionNotApplicableForThisTypeOfJob;
    }
    /// <summary>
    /// Same rule as JobSubstrateOptionDisabled, kept as its own property for its own binding.
    /// </summary>
    public bool EditTargetJobOptionDisabled
    {
        get => colorQuality?.JobType != null && !colorQuality.JobType.IsIndustrial() && !colorQuality.JobType.IsSingleMultiColor();
    }

    /// <summary>
    /// Independent of the color quality. Each read creates an IUserState through the factory and
    /// checks the select-shade permission on its principal.
    /// </summary>
    public bool SelectShadeOptionDisabled => !objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ColorHubSelectShadeAllowed);

    public string EditTargetJobOptionDisabledTooltip
    {
        get => !EditTargetJobOptionDisabled ? string.Empty : LiteralsResx.OptionNotApplicableForThisTypeOfJob;
    }

    public string SelectShadeOptionDisabledTooltip
    {
        get => !SelectShadeOptionDisabled ? string.Empty : LiteralsResx.OptionNotApplicableForThisTypeOfJob;
    }

    /// <summary>
    /// All six CMYK-only options share MustBeDisabledIfJobIsNotCmyk, so they switch together.
    /// </summary>
    public bool PatchMeasurementButtonDisabled => MustBeDisabledIfJobIsNotCmyk();
    public string PatchMeasurementButtonDisabledTooltip => PatchMeasurementButtonDisabled ? LiteralsResx.OptionOnlyApplicableForCmykJob : string.Empty;

    public bool PatchCxfButtonDisabled => MustBeDisabledIfJobIsNotCmyk();
    public string PatchCxfButtonDisabledTooltip => PatchCxfButtonDisabled ? LiteralsResx.OptionOnlyApplicableForCmykJob : string.Empty;

    public bool PatchDatabaseButtonDisabled => MustBeDisabledIfJobIsNotCmyk();
    public string PatchDatabaseButtonDisabledTooltip => PatchDatabaseButtonDisabled ? LiteralsResx.OptionOnlyApplicableForCmykJob : string.Empty;

    public bool PatchCieLabButtonDisabled => MustBeDisabledIfJobIsNotCmyk();
    public string PatchCieLabButtonDisabledTooltip => PatchCieLabButtonDisabled ? LiteralsResx.OptionOnlyApplicableForCmykJob : string.Empty;

    public bool NominalTviDisabled => MustBeDisabledIfJobIsNotCmyk();
    public string NominalTviDisabledTooltip => NominalTviDisabled ? LiteralsResx.OptionOnlyApplicableForCmykJob : string.Empty;

    public bool NominalSctvDisabled => MustBeDisabledIfJobIsNotCmyk();
    public string NominalSctvDisabledTooltip => NominalSctvDisabled ? LiteralsResx.OptionOnlyApplicableForCmykJob : string.Empty;

    private bool MustBeDisabledIfJobIsNotCmyk()
    {
        // Returns false when no color quality or job type is loaded, leaving these options enabled
        // until InitAsync supplies a non-CMYK job.
        return colorQuality?.JobType != null && !colorQuality.JobType.IsCmyk();
    }

    [RamphastosCommand]
    // The state is sent as string, since value types are not supported
    public void SetAllJobSettings(string state)
    {
        // The cast below does not check that the number is a defined enum member. For example, "2"
        // becomes (GuiElementStateEnum)2, while "abc" is only logged and leaves the settings
        // untouched.
        if (!int.TryParse(state, out int parsedState))
        {
            log.ErrorFormat("SetAllJobSettings: Cannot parse {0}", state);
            return;
        }

        // Applies the state through the recursive variant, so all nested sections change. Every
        // section property must then be notified, which the nine calls below do.
        JobVisibilitySettings.SetAllSettingsRecursive((GuiElementStateEnum)parsedState);
        OnPropertyChanged(nameof(JobVisibilityAttributeSettings));
        OnPropertyChanged(nameof(JobVisibilityConditionSettings));
        OnPropertyChanged(nameof(JobVisibilityLayoutSettings));
        OnPropertyChanged(nameof(JobVisibilityTargetSettings));
        OnPropertyChanged(nameof(JobVisibilityJobExecutionSettings));
        OnPropertyChanged(nameof(JobVisibilityWidgetVisibilitySettings));
        OnPropertyChanged(nameof(JobVisibilitySettings));
        OnPropertyChanged(nameof(JobVisibilityJobInformationSettings));
        OnPropertyChanged(nameof(JobVisibilityLimitStrategySettings));
    }

    public event SubmitEventHandler OnSubmit;

    private RamphastosVoidCommand submitCommand;
    /// <summary>
    /// Raises OnSubmit. Any exception from a handler is shown to the user and logged instead of
    /// reaching the command caller.
    /// </summary>
    public RamphastosVoidCommand SubmitCommand => submitCommand ?? CreateCommand(ref submitCommand, () =>
    {
        try
        {
            OnSubmit?.Invoke(new SubmitEventArgs());
        }
        catch (Exception exc)
        {
            ShowErrorAndLogDetails(log, exc, ColibriModule.ColibriModuleEnum.ColorHub, nameof(SubmitCommand));
        }
    });

    [RamphastosCommand]
    public async Task SaveCommand()
    {
        // Thin command wrapper; all error handling happens in SaveSettingsAsync.
        await SaveSettingsAsync().ConfigureAwait(false);
    }

    // Semaphore prevents concurrent save. No need to lock the object.
    // ReSharper disable once InconsistentlySynchronizedField
    private async Task SaveSettingsAsync()
    {
        bool waitSuccess = false;
        try
        {
            // Skips a second save while one runs. The check and the wait are separate steps, so
            // two callers can both pass; the infinite wait then makes the second one run after the
            // first.
            if (Saving)
            {
                log.Info("Saving already in progress.");
                return;
            }

            // With an infinite timeout, the wait returns true once the slot is acquired. If the
            // token is cancelled, it throws instead, waitSuccess stays false, and the finally
            // block does not release.
            waitSuccess = await savingSemaphoreSlim.WaitAsync(Timeout.Infinite, CancellationToken).ConfigureAwait(false);
            // Raised after acquiring the slot, so Saving now reads true for the view.
            OnPropertyChanged(nameof(Saving));

            // The attribute selection and working settings must be in the color quality before it
            // is persisted; otherwise the save would store stale template data.
            await SaveUiValuesToColorQualityAsync().ConfigureAwait(false);

            // Needs colorQuality from InitAsync; if it is null, the generic catch below shows the
            // save error toast.
            await colorQualityRepository.SaveAsync(colorQuality, CancellationToken).ConfigureAwait(false);

            CreateToastrInternal(LiteralsResx.JobVisibilitySettingsSuccessfullySaved, ToastrMessageTypeEnum.ToastInfo);
        }
        catch (UserFriendlyException userFriendlyException)
        {
            // A UserFriendlyException's own Reason is shown to the user; any other exception gets
            // the generic save error text plus the exception.
            log.Debug(userFriendlyException);
            CreateToastrInternal(userFriendlyException.Reason, ToastrMessageTypeEnum.ToastError);
        }
        catch (Exception e)
        {
            log.Error(e);
            CreateToastrInternal(LiteralsResx.JobVisibilitySettingsErrorSaving, ToastrMessageTypeEnum.ToastError, e);
        }
        finally
        {
            // Releases only if this call acquired the slot. The early return and a cancelled wait
            // also pass through here, and releasing past the maximum count of 1 would throw
            // SemaphoreFullException.
            if (waitSuccess)
            {
                savingSemaphoreSlim.Release();
            }

            // Raised on every path, so the view's Saving flag ends up reflecting the released
            // slot.
            OnPropertyChanged(nameof(Saving));
        }
    }

    private void CreateToastrInternal(string message, ToastrMessageTypeEnum messageType, Exception e = null)
    {
        // Every toast from this view uses the whitened default settings label as its title and the
        // system toast type.
        CreateToastr(message, whiteLabelService.Whiten(LiteralsResx.CQDefaultSettings), ToastrTypeEnum.System, messageType, e);
    }

    public async Task InitAsync(ColorQuality newColorQuality, bool doHideSaveButton, bool modalModeActive)
    {
        Check.ArgumentNullCheck(newColorQuality, nameof(newColorQuality), "InitAsync");
        bool waitSuccess = false;
        try
        {
            // Both flags are assigned before the Loading check, so they take effect even when the
            // init is rejected.
            HideSaveButton = doHideSaveButton;
            ModalModeActive = modalModeActive;

            // A concurrent init throws here; the catch below shows it as an error, and since
            // waitSuccess is still false the semaphore is left alone.
            if (Loading)
            {
                throw new InvalidOperationException();
            }

            waitSuccess = await loadingSemaphoreSlim.WaitAsync(Timeout.Infinite, CancellationToken).ConfigureAwait(false);
            OnPropertyChanged(nameof(Loading));

            // Ensures TemplateData exists on the passed object, because
            // SaveUiValuesToColorQualityAsync later assigns the working settings straight into it.
            if (newColorQuality.Settings.TemplateData == null)
            {
                newColorQuality.Settings.TemplateData = new JobTemplateData();
            }

            // Fetched before any assignment, so if this call throws, colorQuality and
            // JobVisibilitySettings keep their previous values.
            SmallCustomPropertyTypeContainer colorQualityCustomPropertyTypeContainerContainer = await CreateCustomPropertyContainerForColorQualityAsync().ConfigureAwait(false);

            // Assign
            colorQuality = newColorQuality;
            // From here on, edits go to this working object. It is attached to the color quality
            // only by SaveUiValuesToColorQualityAsync.
            JobVisibilitySettings = JobVisibilitySettings.GetCopyOrCreate(colorQuality.Settings?.TemplateData?.JobVisibilitySettings);

            // Create AttributeSelectionViewModel
            AttributeSelectionViewModel attributeSelectionViewModel = objectFactory.Create<AttributeSelectionViewModel>();
            // Built in a local and published only after Initialize.
            // CreateAttributeSelectionSettings reads JobVisibilitySettings, so this must follow
            // the assignment above.
            attributeSelectionViewModel.ShowTargetAndSample = false;
            attributeSelectionViewModel.Initialize(
                CreateAttributeSelectionSettings(),
                null,
                false,
                colorQuality.JobType,
                colorQualityCustomPropertyTypeContainerContainer,
                colorQuality.Settings?.TemplateData?.JobVisibilitySettings?.ShowAllUiParts ?? false,
                true,
                colorQuality.Settings?.JobAttributeSettings,
                new EvaluationConditionFilterSettings(),
                colorQuality.Settings?.TemplateData?.JobVisibilitySettings,
                colorQuality.IsTemplate,
                colorQuality.DefaultCondition.GetSpecularGeometryType(),
                colorQuality.Conditions,
                colorQuality.DefaultConditionOid.GetValueOrDefault());
            // One property assignment swaps in the fully initialized instance, so bindings never
            // see a half-initialized one.
            AttributeSelectionViewModel = attributeSelectionViewModel;
        }
        catch (Exception e)
        {
            // Errors are shown and logged, not rethrown, so the caller's await finishes normally
            // even when loading failed.
            ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.ColorHub, nameof(InitAsync));
        }
        finally
        {
            if (waitSuccess)
            {
                loadingSemaphoreSlim.Release();
            }

            OnPropertyChanged(nameof(Loading));
        }
    }

    private async Task<SmallCustomPropertyTypeContainer> CreateCustomPropertyContainerForColorQualityAsync()
    {
        // Only property types the current user may read are requested, covering the job, target
        // and sample kinds.
        IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> customPropertyTypes = await propertyTypeService.GetPropertyTypesWithReadPermissionAsync(new[]
        {
            CustomPropertiesType.ColorQualityJob,
            CustomPropertiesType.ColorQualityTarget,
            CustomPropertiesType.ColorQualitySample,
        }, CancellationToken).ConfigureAwait(false);

        // The read-only result is copied into a new List to match the service's parameter.
        return colorQualityService.CreateCustomPropertyContainerForColorQuality(new List<CustomPropertyTypeReadOnlyModel>(customPropertyTypes));
    }

    private AttributeSelectionSettings CreateAttributeSelectionSettings()
    {
        List<AttributeSelectionColumnItem> itemList = new();
        // Offers only the attributes that the current principal may select for this job type's
        // attribute list, in their defined order.
        foreach (AttributeType attributeType in AttributeType.GetOrderedAttributeTypesForUserSelection(
                     colibriClaimsPrincipalProvider.ClaimsPrincipal, colorQuality.JobType.AttributeListEnum))
        {
            AttributeSelectionColumnItem item = new AttributeSelectionColumnItem(attributeType);

            // Checked unless its Oid is in the hidden set. For example, if HiddenAttributes
            // contains B's Oid, then among A, B and C only B starts unchecked.
            item.IsSelected = !JobVisibilitySettings.JobVisibilityAttributeSettings.HiddenAttributes.Contains(item.Oid);
            itemList.Add(item);
        }

        // No custom property columns are offered, so this list stays empty.
        List<AttributeSelectionCustomPropertyColumnItem> customPropertiesList = new();
        AttributeSelectionSettings attributeSelectionSettings = new AttributeSelectionSettings();
        attributeSelectionSettings.Initialize(itemList, customPropertiesList);
        return attributeSelectionSettings;
    }

    /// <inheritdoc cref="ISavableUiToColorQuality.SaveUiValuesToColorQualityAsync"/>
    public Task SaveUiValuesToColorQualityAsync()
    {
        // Reverses CreateAttributeSelectionSettings: an offered attribute whose id is among the
        // checked columns counts as visible, and every other offered attribute is hidden. For
        // example, with A, B and C offered and A and C checked, the hidden set is {B's Oid}.
        HashSet<Guid> attributeTypesOfHiddenAttributes = new();
        IEnumerable<AttributeType> attributeTypes =
            AttributeType.GetOrderedAttributeTypesForUserSelection(colibriClaimsPrincipalProvider.ClaimsPrincipal, colorQuality.JobType.AttributeListEnum);
        HashSet<string> visibleAttributes = new(
                                              AttributeSelectionViewModel.AttributeSelectionSettings.Columns
                                                                         .Where(i => i.IsSelected)
                                                                         .Select(i => i.GetAttributeType().GetAttributeId())
                                             );
        // Visibility is matched by attribute id, but the hidden set stores each attribute's Oid,
        // which is the key CreateAttributeSelectionSettings checks against.
        foreach (AttributeType attributeType in attributeTypes)
        {
            if (!visibleAttributes.Contains(attributeType.GetAttributeId()))
            {
                attributeTypesOfHiddenAttributes.Add(attributeType.AttributeOid);
            }
        }

        // The hidden set is replaced, not merged, so only attributes offered to the current
        // principal can end up in it.
        JobVisibilitySettings.JobVisibilityAttributeSettings.HiddenAttributes = attributeTypesOfHiddenAttributes;

        // Relies on TemplateData having been created in InitAsync. The repository write happens
        // only in SaveSettingsAsync, not here.
        colorQuality.Settings.TemplateData.JobVisibilitySettings = JobVisibilitySettings;

        // The work is synchronous, so a completed task is returned to satisfy the interface.
        return Task.CompletedTask;
    }

    public void Dispose()
    {
        // Disposes the shared token source, so later loads or saves that read CancellationToken
        // can no longer use it.
        colibriCancellationTokenSource.Dispose();
    }
}
