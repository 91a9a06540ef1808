/*
 * Runs a step-by-step editor for one color quality job or template and keeps every step working on
 * the same ColorQuality instance. InitializeAsync checks the user's access against the folder's
 * user groups, caches the entity, builds the progress bar steps (a Recipe step is added only for
 * correction job types) and navigates to the requested step. Each navigation holds the loading
 * semaphore, lets the current step write its values back through OnExitStepAsync, creates the
 * target step view-model on first use and calls OnEnterStepAsync on it. All save paths share one
 * saving semaphore, validate and flush the current step, then hand off to the color quality UI
 * service. The settings and visibility dialogs write into the same entity and push the changes to
 * the step view-models already created. Closing prompts only when TrackingState is not Unchanged,
 * and measurements are forwarded to the target or recipe step while that step is on screen.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Exceptions;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.SpectroServer.Abstraction.Dto;
using Selratia.Spectrometer.Services;
using Selratia.Ui.ColorQualityEditor.ViewModels.Settings;
using Selratia.Ui.Commands;
using Selratia.Ui.GlobalSettings.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.ProgressBar.Models;
using Selratia.Ui.ProgressBar.ViewModels;
using Selratia.Domain;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Notification;
using Selratia.Domain.SpectroAbstraction.Dto;
using ObriLin.Core.Commands;
using ObriLin.Core.Routing;

namespace Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;

/// <summary>
/// The route template carries the entity id, and BuildRoute produces the matching path, so for an
/// oid g it returns "main/colorqualitywizard/g".
/// </summary>
[RamphastosRouting(Route + "/{ColorQualityOid}")]
public class ColorQualityWizardMainViewModel: ColibriViewModel, IDisposable, IClosableAware, IRouting, IWindowName
{
    public const string Route = "colorqualitywizard";
    private readonly IObjectFactory objectFactory;
    private readonly IColibriLogger logger;
    private readonly IWhiteLabelService whiteLabelService;
    private readonly IColorQualityUiService colorQualityUiService;
    private readonly OpenColorQualityCommand openColorQualityCommand;
    private readonly OpenColorQualityTemplateCommand openColorQualityTemplateCommand;
    private readonly SaveColorQualityJobAsTemplateCommand saveColorQualityJobAsTemplateCommand;
    private readonly IUserState userState;

    private ColorQualityWizardJobInformationViewModel jobInformationViewModel;
    private ColorQualityWizardConditionsViewModel conditionsViewModel;
    private ColorQualityWizardTargetViewModel targetViewModel;
    private ColorQualityWizardRecipeViewModel recipeViewModel;
    private ColorQualityWizardLimitsViewModel limitsViewModel;
    private ColorQualityWizardDisplayViewModel displayViewModel;

    private bool colorQualityFromScratch;

    private readonly PropertyChangedHandlerManager propertyChangedHandlerManager = new();
    /// <summary>
    /// Its token is passed to the repository call, every navigation, each save and each open
    /// command in this class. Dispose disposes it last.
    /// </summary>
    private readonly SelratiaCancellationTokenSource selratiaCancellationTokenSource = new();

    private const int SavingSemaphoreMaxCount = 1;
    /// <summary>
    /// A maximum count of 1 turns the semaphore into a mutex. Saving is read from CurrentCount, so
    /// it is true while any of the four save paths holds it.
    /// </summary>
    private readonly SemaphoreSlim savingSemaphoreSlim = new(SavingSemaphoreMaxCount, SavingSemaphoreMaxCount);
    private const int LoadingSemaphoreMaxCount = 1;
    /// <summary>
    /// Held by NavigateToAsync for one step change at a time. Loading is derived from its
    /// CurrentCount in the same way Saving is.
    /// </summary>
    private readonly SemaphoreSlim loadingSemaphoreSlim = new(LoadingSemaphoreMaxCount, LoadingSemaphoreMaxCount);

    public static string BuildRoute(Guid colorQualityOid)
    {
        return $"main/{Route}/{colorQualityOid}";
    }

    /// <summary>
    /// The constructor only stores dependencies and sets placeholders. ColorQuality stays null and
    /// no wizard steps exist until InitializeAsync runs.
    /// </summary>
    public ColorQualityWizardMainViewModel(IObjectFactory objectFactory, IColibriLogger logger, OpenColorQualityCommand openColorQualityCommand, IWhiteLabelService whiteLabelService, IColorQualityUiService colorQualityUiService, OpenColorQualityTemplateCommand openColorQualityTemplateCommand, SaveColorQualityJobAsTemplateCommand saveColorQualityJobAsTemplateCommand, IUserState userState)
    {
        WatchPropertyChanges = false;

        this.objectFactory = objectFactory;
        this.logger = logger;
        this.openColorQualityCommand = openColorQualityCommand;
        this.whiteLabelService = whiteLabelService;
        this.colorQualityUiService = colorQualityUiService;
        this.openColorQualityTemplateCommand = openColorQualityTemplateCommand;
        this.saveColorQualityJobAsTemplateCommand = saveColorQualityJobAsTemplateCommand;
        this.userState = userState;

        // This progress bar is only a placeholder. InitProgressBarAsync replaces it with a new
        // instance that has the real steps.
        ProgressBarViewModel = objectFactory.Create<ProgressBarViewModel>();
        WizardTitleViewModel = new ColorQualityTitleViewModel();
        CurrentStepWidget = new SelratiaEmptyViewModel();
        CurrentHelpText = LiteralsResx.NO_HELP;

        // Assigning the field bypasses the FolderType setter, so no IsTemplate change notification
        // is raised during construction.
        folderType = FolderType.ColorQuality;
    }

    /// <summary>
    /// Order matters here: the access check runs before the entity is cached, and ColorQuality and
    /// FolderType must be set before InitProgressBarAsync creates the first step view-model from
    /// them.
    /// </summary>
    public async Task InitializeAsync(ColorQuality newColorQuality, FolderType newFolderType, bool validateAllSteps, bool aColorQualityFromScratchFlag, ColorQualityWizardStepEnumeration colorQualityWizardStep = ColorQualityWizardStepEnumeration.JobInformation)
    {
        Check.NullCheck(newFolderType, nameof(newFolderType), nameof(InitializeAsync));
        Check.NullCheck(newColorQuality, nameof(newColorQuality), nameof(InitializeAsync));
        FolderType = newFolderType;

        ColorQuality = newColorQuality;

        // When the entity belongs to a folder, the folder is loaded and its user group oids are
        // collected. The list is null when there is no FolderOid or when the repository returns no
        // folder, and HasAccessTo receives that null.
        List<Guid>? userGroupOids = ColorQuality.FolderOid is null ? null : (await objectFactory.Create<IFolderRepository>().GetSingleAsync(ColorQuality.FolderOid.Value, CancellationToken).ConfigureAwait(false))?.UserGroupFolder.Select(group => group.ColibriUserGroupOid).ToList();

        // The exception is thrown after ColorQuality is assigned but before caching or building
        // the steps, so a denied user leaves the wizard without steps.
        if (!userState.HasAccessTo(ColorQuality, userGroupOids))
        {
            throw new NotEnoughPermissionsException();
        }

        // In this class the entity is removed from this cache only in the "do not save" branch of
        // the close dialog.
        userState.ColorQualityUserCache.Add(ColorQuality);


        // Only a new entity (TrackingState Added) whose status is Undefined becomes Idle. Entities
        // loaded from storage keep whatever status they have.
        if (!ExistingColorQuality && ColorQuality.CurrentStatusType == JobStatusTypeEnum.Undefined)
        {
            ColorQuality.CurrentStatusType = JobStatusTypeEnum.Idle;
        }

        // Builds the steps and navigates to the requested step. This is the first point where a
        // step view-model is created and entered with the now-set ColorQuality.
        await InitProgressBarAsync(validateAllSteps, colorQualityWizardStep).ConfigureAwait(false);

        string baseTitle = colorQuality.IsTemplate ? whiteLabelService.TemplateJobName() : whiteLabelService.JobName();
        WizardTitleViewModel.Initialize(baseTitle, LiteralsResx.Wizard);

        // For templates or users holding the permission, the flag is set to true. Nothing in this
        // class sets it back to false.
        if (colorQuality.IsTemplate || userState.Principal.HasColibriPermission(Permission.EditColorQualityJobVisibilitySettingsDuringJobExecutionAllowed))
        {
            AllowEditVisibilitySettings = true;
        }

        // Only templates enable the show-all and hide-all commands. For jobs, AllowShowAllUiParts
        // stays false.
        if (colorQuality.IsTemplate)
        {
            AllowShowAllUiParts = true;
        }

        // Any change to the entity's TrackingState now raises HasUnsavedChanges. The manager
        // removes the handler again when Dispose runs.
        propertyChangedHandlerManager.AddPropertyChangedHandler(ColorQuality, nameof(ColorQuality.TrackingState), OnColorQualityTrackingStateChanged);
        // Set after the first navigation. That navigation's DisplayPreviousAndNextButtons call
        // therefore saw the flag as false, and the SaveMeasureButtonsVisible setter ignored its
        // write; the stored value stays false until the next button update.
        colorQualityFromScratch = aColorQualityFromScratchFlag;
    }

    private void OnColorQualityTrackingStateChanged()
    {
        OnPropertyChanged(nameof(HasUnsavedChanges));
    }

    private CancellationToken CancellationToken
    {
        get { return selratiaCancellationTokenSource.CancellationTokenSource.Token; }
    }

    private ColorQuality colorQuality;

    [DoNotSerializeToUi]
    public ColorQuality ColorQuality
    {
        get { return colorQuality; }
        private set
        {
            colorQuality = value;
            OnPropertyChanged(nameof(ColorQualityOid));
        }
    }

    /// <summary>
    /// Returns Guid.Empty before InitializeAsync has run, so GetRoute then produces a route with an
    /// empty id.
    /// </summary>
    public Guid ColorQualityOid => ColorQuality?.Oid ?? Guid.Empty;

    public String GetRoute()
    {
        return BuildRoute(ColorQualityOid);
    }

    /// <summary>
    /// An empty or missing name gives the "new wizard" title. For example, a job named "A" gives "A
    /// - " followed by the white-label wizard name, and a template gets the template variant
    /// instead.
    /// </summary>
    public string TryGetName()
    {
        bool isTemplate = ColorQuality?.IsTemplate ?? false;
        string name = ColorQuality?.Name ?? "";

        if (string.IsNullOrEmpty(name))
        {
            return isTemplate ? whiteLabelService.NewColorQualityTemplateWizard() : whiteLabelService.NewColorQualityWizard();
        }

        return name + " - " + (isTemplate ? whiteLabelService.ColorQualityTemplateWizard() : whiteLabelService.ColorQualityWizard());
    }

    private ColorQualityTitleViewModel wizardTitleViewModel;

    public ColorQualityTitleViewModel WizardTitleViewModel
    {
        get { return wizardTitleViewModel; }
        private set
        {
            SetValue(ref wizardTitleViewModel, value);
        }
    }

    private ProgressBarViewModel progressBarViewModel;

    public ProgressBarViewModel ProgressBarViewModel
    {
        get { return progressBarViewModel; }
        private set { SetValue(ref progressBarViewModel, value); }
    }


    private ColibriViewModel currentStepWidget;

    public ColibriViewModel CurrentStepWidget
    {
        get { return currentStepWidget; }
        private set { SetValue(ref currentStepWidget, value); }
    }

    private string currentHelpText;

    public string CurrentHelpText
    {
        get { return currentHelpText; }
        private set { SetValue(ref currentHelpText, value); }
    }

    private bool saveMeasureButtonsVisible;

    /// <summary>
    /// When the job was not started from scratch, the getter always returns true and the setter
    /// ignores writes. From scratch, it follows the value that DisplayPreviousAndNextButtons sets,
    /// which is true only on the last step.
    /// </summary>
    public bool SaveMeasureButtonsVisible
    {
        get { return !colorQualityFromScratch || saveMeasureButtonsVisible; }
        private set
        {
            if (!colorQualityFromScratch)
            {
                return;
            }
            SetValue(ref saveMeasureButtonsVisible, value);
        }
    }

    /// <summary>
    /// CurrentCount is 0 while a save holds the semaphore, and 0 &lt; 1 reports true.
    /// </summary>
    public bool Saving
    {
        get { return savingSemaphoreSlim.CurrentCount < SavingSemaphoreMaxCount; }
    }

    public bool Loading
    {
        get { return loadingSemaphoreSlim.CurrentCount < LoadingSemaphoreMaxCount; }
    }
    
    /// <summary>
    /// A null ColorQuality yields a null TrackingState, which differs from Unchanged, so this
    /// reports true before initialization, while CanClose treats null as closable.
    /// </summary>
    public bool HasUnsavedChanges => ColorQuality?.TrackingState != TrackingState.Unchanged;

    private FolderType folderType;

    /// <summary>
    /// Notifies IsTemplate only when the folder type actually changes.
    /// </summary>
    private FolderType FolderType
    {
        get { return folderType; }
        set
        {
            if (folderType != value)
            {
                folderType = value;
                OnPropertyChanged(nameof(IsTemplate));
            }
        }
    }

    public bool IsTemplate => folderType == FolderType.ColorQualityTemplate;

    public bool CanSaveJobAsTemplate => saveColorQualityJobAsTemplateCommand.IsEnabled;


    private bool allowEditVisibilitySettings;

    public bool AllowEditVisibilitySettings
    {
        get { return allowEditVisibilitySettings; }
        set
        {
            SetValue(ref allowEditVisibilitySettings,value);
        }
    }

    /// <summary>
    /// The getter falls back to false when ColorQuality or its Settings is null. The setter
    /// dereferences Settings, TemplateData and JobVisibilitySettings directly, so it needs all
    /// three to be present; it then pushes the new visibility to the step view-models.
    /// </summary>
    public bool ShowAllUiParts
    {
        get { return colorQuality?.Settings?.TemplateData.JobVisibilitySettings.ShowAllUiParts ?? false; }
        set
        {
            colorQuality.Settings.TemplateData.JobVisibilitySettings.ShowAllUiParts = value;
            UpdateVisibility();
            OnPropertyChanged();
        }
    }

    private bool allowShowAllUiParts;

    public bool AllowShowAllUiParts
    {
        get { return allowShowAllUiParts; }
        private set {  SetValue(ref allowShowAllUiParts,value); }
    }

    /// <summary>
    /// This does nothing unless AllowShowAllUiParts is set, and only InitializeAsync sets it, for
    /// templates.
    /// </summary>
    [RamphastosCommand]
    public void ShowAllUiPartsCommand()
    {
        if (!AllowShowAllUiParts)
        {
            return;
        }

        ShowAllUiParts = true;
    }
    
    [RamphastosCommand]
    public void HideAllUiPartsCommand()
    {
        if (!AllowShowAllUiParts)
        {
            return;
        }

        ShowAllUiParts = false;
    }

    /// <summary>
    /// Yields the enum's default value when any link in the chain from ColorQuality to
    /// JobVisibilitySettings is null.
    /// </summary>
    public GuiElementStateEnum JobSettingsVisibility => colorQuality?.Settings?.TemplateData?.JobVisibilitySettings?.JobSettings ?? default;

    public GuiElementStateEnum StartWithoutSavingVisibility => colorQuality?.Settings?.TemplateData?.JobVisibilitySettings?.StartWithoutSaving ?? default;

    /// <summary>
    /// True for every state except Added, including when ColorQuality is null. It decides whether
    /// saves and measurement starts also require all steps to validate.
    /// </summary>
    private bool ExistingColorQuality => !(ColorQuality?.TrackingState == TrackingState.Added);

    /// <summary>
    /// When the step is invalid, this only writes a debug log and returns false. The callers then
    /// stop quietly without saving.
    /// </summary>
    private bool CheckCurrentStepValidWithErrorMessage()
    {
        if (IsCurrentStepValid())
        {
            return true;
        }

        logger.Debug("Not valid.");
        return false;
    }

    /// <summary>
    /// An unnamed entity is diverted to SaveAsNewCommand before the Saving check, so that command
    /// takes the semaphore itself and this one never holds it.
    /// </summary>
    [RamphastosCommand]
    public async Task SaveOnlyCommand()
    {
        if (string.IsNullOrEmpty(ColorQuality.Name))
        {
            await SaveAsNewCommand();
            return;
        }
        // The Saving check is a quick exit. A second call that slips past it before the semaphore
        // is taken waits in WaitAsync instead of running in parallel.
        if (Saving)
        {
            logger.Debug("already saving");
            return;
        }

        // If the token is cancelled, WaitAsync throws before the try block, so the finally block
        // does not release a semaphore that was never taken.
        await savingSemaphoreSlim.WaitAsync(CancellationToken).ConfigureAwait(false);
        OnPropertyChanged(nameof(Saving));

        logger.Info($"ColorQualityWizardMain: saveOnlyCommand");

        try
        {
            // Returning from inside the try block still runs the finally block, which releases the
            // semaphore and notifies Saving.
            if (!CheckCurrentStepValidWithErrorMessage())
            {
                return;
            }

            // Makes the visible step write its UI values into ColorQuality before the service
            // saves the entity.
            await ExitCurrentStepAsync().ConfigureAwait(false);

            // Both callbacks are no-ops, so a plain save leaves the wizard open on the same step.
            await colorQualityUiService.SaveColorQualityWithCheckAsync(this, ColorQuality, FolderType, () => Task.CompletedTask, (_) => Task.CompletedTask, CancellationToken)
                .ConfigureAwait(false);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.ColorQualityEditor, nameof(SaveOnlyCommand));
        }
        finally
        {
            savingSemaphoreSlim.Release();
            OnPropertyChanged(nameof(Saving));
        }
    }

    [RamphastosCommand]
    public async Task SaveAsNewCommand()
    {
        if (Saving)
        {
            logger.Debug("already saving");
            return;
        }

        await savingSemaphoreSlim.WaitAsync(CancellationToken).ConfigureAwait(false);
        OnPropertyChanged(nameof(Saving));
        logger.Debug("ColorQualityWizardMain: SaveAsNewCommand");


        try
        {
            if (!CheckCurrentStepValidWithErrorMessage())
            {
                return;
            }

            await ExitCurrentStepAsync().ConfigureAwait(false);

            // Captured before the save so the callback can open the new entity in the main view.
            // It is null when Root is not an IMainViewModel.
            IMainViewModel? mainViewModel = Root as IMainViewModel;

            // The after-save callback receives the new oid and opens it inside a
            // ColorQualityViewSwitchContext. While that context is active, CanClose returns true,
            // so this wizard can be replaced without the unsaved-changes prompt.
            await colorQualityUiService.SaveAsNewColorQualityAsync(this, ColorQuality, FolderType, () => Task.CompletedTask, async (Guid oid) =>
            {
                using (new ColorQualityViewSwitchContext())
                {
                    await openColorQualityTemplateCommand.ExecuteAsync(new OpenEntityCommandParameters(oid, mainViewModel, FolderType), CancellationToken).ConfigureAwait(false);
                }
            }, CancellationToken).ConfigureAwait(false);
        }
        catch (UserFriendlyException ufe)
        {
            logger.Debug(ufe);
            CreateToastr(ufe.Reason, whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastrTypeEnum.Exclamation, ToastrMessageTypeEnum.Shown);
        }
        catch (Exception exception)
        {
            logger.Error(exception.Message, exception);
            CreateToastr(LiteralsResx.ErrorDuringSaving, whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastrTypeEnum.Exclamation, ToastrMessageTypeEnum.Shown, exception);
        }
        finally
        {
            savingSemaphoreSlim.Release();
            OnPropertyChanged(nameof(Saving));
        }
    }

    [RamphastosCommand]
    public async Task SaveAsTemplateCommand()
    {
        if (Saving)
        {
            logger.Debug("already saving");
            return;
        }

        await savingSemaphoreSlim.WaitAsync(CancellationToken).ConfigureAwait(false);
        OnPropertyChanged(nameof(Saving));
        logger.Debug("ColorQualityWizardMain: SaveAsTemplateCommand");

        try
        {
            if (!CheckCurrentStepValidWithErrorMessage())
            {
                return;
            }

            await ExitCurrentStepAsync().ConfigureAwait(false);

            // The current entity, its folder type, the root main view and its current name are
            // passed as the template command's parameters.
            SaveColorQualityJobAsTemplateCommand.SaveColorQualityJobAsTemplateCommandParameters saveColorQualityJobAsTemplateCommandParameters = new SaveColorQualityJobAsTemplateCommand.SaveColorQualityJobAsTemplateCommandParameters(colorQuality, FolderType, Root as IMainViewModel, null, colorQuality.Name);

            var command = await saveColorQualityJobAsTemplateCommand.ExecuteAsync(saveColorQualityJobAsTemplateCommandParameters, CancellationToken);

            // A failed command result comes back as data rather than as an exception, so its
            // message is shown here as a toast.
            if (!command.Success)
            {
                CreateToastr(command.Message, LiteralsResx.INFORMATION, ToastrTypeEnum.Exclamation, ToastrMessageTypeEnum.Shown);
            }
        }
        catch (UserFriendlyException ufe)
        {
            logger.Debug(ufe);
            CreateToastr(ufe.Reason, whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastrTypeEnum.Exclamation, ToastrMessageTypeEnum.Shown);
        }
        catch (Exception exception)
        {
            logger.Error(exception.Message, exception);
            CreateToastr(LiteralsResx.ErrorDuringSaving, whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastrTypeEnum.Exclamation, ToastrMessageTypeEnum.Shown, exception);
        }
        finally
        {
            savingSemaphoreSlim.Release();
            OnPropertyChanged(nameof(Saving));
        }
    }

    /// <summary>
    /// Shared by SaveAndStartMeasureCommand and the Save option of the close dialog. The log text
    /// names SaveAndStartMeasureCommand in both cases.
    /// </summary>
    private async Task TrySaveWithFurtherActionAsync(Func<Guid, Task> actionAfterSave)
    {
        if (Saving)
        {
            logger.Debug("already saving");
            return;
        }

        await savingSemaphoreSlim.WaitAsync(CancellationToken).ConfigureAwait(false);
        OnPropertyChanged(nameof(Saving));
        logger.Debug("ColorQualityWizardMain: SaveAndStartMeasureCommand");

        try
        {
            // A new entity (Added) needs only the current step to be valid. An existing one must
            // also pass ValidateAllSteps, which runs each step's ValidationAction through
            // StepValidation and can add or remove the Recipe step on the way.
            if (!IsCurrentStepValid() || (ExistingColorQuality && !ProgressBarViewModel.ValidateAllSteps()))
            {
                logger.Debug("Invalid step.");
                return;
            }

            await ExitCurrentStepAsync().ConfigureAwait(false);

            // This is checked after the current step has been flushed. The exception ends up in
            // the generic handler below, which shows it as an error.
            if (Root is not IMainViewModel)
            {
                throw new InvalidOperationException("Root is not main view-model!");
            }

            // actionAfterSave receives the saved entity's oid. Whether and when it is called is
            // decided inside the UI service.
            await colorQualityUiService.TryToSaveAsNewUsingPathAndNameSchemasIfPossible(this, ColorQuality, FolderType, () => Task.CompletedTask, actionAfterSave, CancellationToken).ConfigureAwait(false);
        }
        catch (UserFriendlyException ufe)
        {
            logger.Debug(ufe);
            CreateToastr(ufe.Reason, whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastrTypeEnum.Exclamation, ToastrMessageTypeEnum.Shown);
        }
        catch (Exception exception)
        {
            ShowErrorAndLogDetails(logger, exception, ColibriModule.ColibriModuleEnum.ColorQualityEditor, nameof(TrySaveWithFurtherActionAsync));
        }
        finally
        {
            savingSemaphoreSlim.Release();
            OnPropertyChanged(nameof(Saving));
        }
    }
    
    private RamphastosVoidCommand saveAndStartMeasureCommand;

    public RamphastosVoidCommand SaveAndStartMeasureCommand
    {
        get
        {
            // The command is created on first access and stored in the field through the ref
            // parameter, so later reads return the same instance.
            return saveAndStartMeasureCommand ?? CreateCommand(ref saveAndStartMeasureCommand, async () =>
            {
                // Root is checked up front so the after-save callback captures a non-null main
                // view-model.
                IMainViewModel mainViewModel = Root as IMainViewModel;
                if (mainViewModel == null)
                {
                    throw new InvalidOperationException("Root is not main view-model!");
                }
                await TrySaveWithFurtherActionAsync(async (Guid oid) =>
                {
                    using (new ColorQualityViewSwitchContext())
                    {
                        // Opens the saved entity by oid. A success result returns at once, and a
                        // failure is logged as a warning and shown as a toast.
                        var command = await openColorQualityCommand.ExecuteAsync(new OpenEntityCommandParameters(oid, mainViewModel, FolderType), CancellationToken).ConfigureAwait(false);
                        if (command.Success)
                        {
                            return;
                        }

                        logger.WarnFormat("Could not open ColorQuality: '{0}'.", command.Message);
                        CreateToastr(command.Message, whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastrTypeEnum.Exclamation, ToastrMessageTypeEnum.Shown);
                    }
                }).ConfigureAwait(false);
            }, nameof(SaveAndStartMeasureCommand));
        }
    }
    

    private RamphastosVoidCommand startMeasureCommand;

    public RamphastosVoidCommand StartMeasureCommand
    {
        get
        {
            // Unlike SaveAndStartMeasureCommand, this path saves nothing. It opens the in-memory
            // ColorQuality directly after the same validation and flush steps.
            return startMeasureCommand ?? CreateCommand(ref startMeasureCommand, async () =>
            {
                logger.Info($"ColorQualityWizardMain: StartMeasureCommand");

                try
                {
                    // Uses the same rule as TrySaveWithFurtherActionAsync: the current step must
                    // be valid, and existing entities must also pass validation of every step.
                    if (!IsCurrentStepValid() || (ExistingColorQuality && !ProgressBarViewModel.ValidateAllSteps()))
                    {
                        return;
                    }

                    await ExitCurrentStepAsync().ConfigureAwait(false);

                    using (new ColorQualityViewSwitchContext())
                    {
                        await openColorQualityCommand.ExecuteAsync(new ColorQualityOpenCommandParameters(ColorQuality, Root as IMainViewModel, FolderType,false), CancellationToken).ConfigureAwait(true);
                    }
                }
                catch (UserFriendlyException ufe)
                {
                    logger.Debug(ufe);
                    CreateToastr(ufe.Reason, whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastrTypeEnum.Exclamation, ToastrMessageTypeEnum.Shown);
                }
                catch (Exception exception)
                {
                    ShowErrorAndLogDetails(logger, exception, ColibriModule.ColibriModuleEnum.ColorQualityEditor, nameof(StartMeasureCommand));
                }
            }, nameof(StartMeasureCommand));
        }
    }

    private RamphastosVoidCommand editSettingsCommand;

    public RamphastosVoidCommand EditSettingsCommand
    {
        get
        {
            return editSettingsCommand ?? CreateCommand(ref editSettingsCommand, async () =>
            {
                try
                {
                    await EditSettingsAsync().ConfigureAwait(false);
                }
                catch (Exception exception)
                {
                    ShowErrorAndLogDetails(logger, exception, ColibriModule.ColibriModuleEnum.ColorQualityEditor, nameof(EditSettingsCommand));
                }
            }, nameof(EditSettingsCommand));
        }
    }

    /// <summary>
    /// The permission is re-read from the principal on every access rather than being cached.
    /// </summary>
    public bool EditSettingsEnabled
        => userState.Principal.HasColibriPermission(Permission.EditColorQualitySettingsAllowed);

    /// <summary>
    /// A missing permission throws NotEnoughPermissionsException. The catch block below turns it
    /// into an error display instead of letting it reach the caller.
    /// </summary>
    private async Task EditSettingsWithPreSelectedAttributeAsync(Guid? selectedParameterAttributeTypeOption)
    {
        try
        {
            if (!EditSettingsEnabled)
                throw new NotEnoughPermissionsException();

            var settingsViewModel = objectFactory.Create<ColorQualityGeneralSettingsViewModel>();

            await settingsViewModel.InitAsync(colorQuality, true, true).ConfigureAwait(false);
            settingsViewModel.SettingsTitle = LiteralsResx.EditGeneralSettings;
            settingsViewModel.AttributeGeneralSettingsViewModel.SelectedParameterAttributeTypeOption = selectedParameterAttributeTypeOption;

            // OK runs LimitStrategyModalDialogActionAsync, which writes the dialog's values into
            // the entity. Cancel only returns true and writes nothing back.
            PushModalDialog(
                LiteralsResx.EditGeneralSettings,
                settingsViewModel,
                LiteralsResx.OK,
                LiteralsResx.CANCEL,
                () => LimitStrategyModalDialogActionAsync(settingsViewModel),
                () => Task.FromResult(true),
                ModalDialogSize.Large
            );

            // Scrolls only when a real attribute option was preselected; null and Guid.Empty both
            // skip it. It runs right after the dialog is pushed.
            if (selectedParameterAttributeTypeOption.HasValue && selectedParameterAttributeTypeOption != Guid.Empty)
            {
                settingsViewModel.ScrollToBottom();
            }
        }
        catch (Exception exception)
        {
            ShowErrorAndLogDetails(logger, exception, ColibriModule.ColibriModuleEnum.ColorQualityEditor, nameof(EditSettingsWithPreSelectedAttributeAsync));
        }
    }

    private async Task EditSettingsAsync()
    {
        await EditSettingsWithPreSelectedAttributeAsync(null).ConfigureAwait(false);
    }

    /// <summary>
    /// Order matters: the passed index is validated first (with a toast if it was reset), then the
    /// UI values are written to the entity, the conditions step is refreshed if it is the one
    /// showing, and finally the target and limits steps get the new settings.
    /// </summary>
    private async Task<bool> LimitStrategyModalDialogActionAsync(ColorQualityGeneralSettingsViewModel settingsViewModel)
    {
        if (!settingsViewModel.ValidateAndResetPassedIndex())
        {
            CreateToastr(LiteralsResx.LimitPassedIndexReset, whiteLabelService.Whiten(LiteralsResx.CQDefaultSettings), ToastrTypeEnum.Exclamation, default(ToastrMessageTypeEnum));
        }

        await settingsViewModel.SaveUiValuesToColorQualityAsync().ConfigureAwait(false);
        (currentStepWidget as ColorQualityWizardConditionsViewModel)?.JobConditionsViewModel.UpdateConditionsFromColorQuality();

        // Calling this creates the target and limits view-models if they don't exist yet, so
        // editing settings on the first step already builds them.
        UpdateSettings();

        return true;
    }

    [RamphastosCommand]
    public async Task EditVisibilitySettingsCommand()
    {
        await EditVisibilitySettingsAsync().ConfigureAwait(false);
    }

    private async Task EditVisibilitySettingsAsync()
    {
        try
        {
            var visibilitySettingsViewModel = objectFactory.Create<ColorQualityVisibilitySettingsViewModel>();

            await visibilitySettingsViewModel.InitAsync(colorQuality, true, true).ConfigureAwait(false);

            PushModalDialog(LiteralsResx.JOB_EDIT_VISIBILITY, visibilitySettingsViewModel, LiteralsResx.OK, LiteralsResx.CANCEL, () => JobVisibilityModalDialogActionAsync(visibilitySettingsViewModel), () => Task.FromResult(true), ModalDialogSize.Large);
        }
        catch (Exception exception)
        {
            ShowErrorAndLogDetails(logger, exception, ColibriModule.ColibriModuleEnum.ColorQualityEditor, nameof(EditVisibilitySettingsAsync));
        }
    }

    /// <summary>
    /// This is the OK path of the visibility dialog: the entity is updated first, then the bound
    /// visibility properties and the step view-models already created are refreshed.
    /// </summary>
    private async Task<bool> JobVisibilityModalDialogActionAsync(ISavableUiToColorQuality visibilitySettingsViewModel)
    {
        await visibilitySettingsViewModel.SaveUiValuesToColorQualityAsync().ConfigureAwait(false);
        UpdateVisibility();

        return true;
    }

    /// <summary>
    /// Notifies the two bound visibility properties, then passes the current visibility settings to
    /// each cached step view-model. Steps not yet created are skipped by the null-conditional
    /// calls.
    /// </summary>
    private void UpdateVisibility()
    {
        OnPropertyChanged(nameof(JobSettingsVisibility));
        OnPropertyChanged(nameof(StartWithoutSavingVisibility));

        // colorQuality.Settings is dereferenced without a null check, so this needs initialized
        // settings.
        jobInformationViewModel?.UpdateVisibility(colorQuality.Settings.TemplateData?.JobVisibilitySettings);
        conditionsViewModel?.UpdateVisibility(colorQuality.Settings.TemplateData?.JobVisibilitySettings);
        targetViewModel?.UpdateVisibility(colorQuality.Settings.TemplateData?.JobVisibilitySettings);
        limitsViewModel?.UpdateVisibility(colorQuality.Settings.TemplateData?.JobVisibilitySettings);
        displayViewModel?.UpdateVisibility(colorQuality.Settings.TemplateData?.JobVisibilitySettings);
    }

    /// <summary>
    /// The target call uses ?. because GetOrCreateTargetViewModel returns null when the job has no
    /// DefaultCondition.
    /// </summary>
    private void UpdateSettings()
    {
        GetOrCreateTargetViewModel()?.UpdateSettings(colorQuality.Settings);
        GetOrCreateLimitsViewModel().UpdateSettings(colorQuality.Settings);
    }

    /// <summary>
    /// Always builds a new ProgressBarViewModel, so steps or state from an earlier call are
    /// dropped.
    /// </summary>
    private async Task InitProgressBarAsync(bool validateAllSteps = false, ColorQualityWizardStepEnumeration selectedColorQualityWizardStep = ColorQualityWizardStepEnumeration.JobInformation)
    {
        logger.Debug($"Create Wizard Steps");

        ProgressBarViewModel = objectFactory.Create<ProgressBarViewModel>();
        // Every step starts with index -1. UpdateWizardStepIndexes numbers them only after the
        // optional Recipe step has been inserted.
        ImprovedObservableCollection<ProgressBarStep> wizardSteps = new ImprovedObservableCollection<ProgressBarStep>
        {
            CreateWizardStep(-1, ColorQualityWizardStepEnumeration.JobInformation, LiteralsResx.INFORMATION, selectedColorQualityWizardStep),
            CreateWizardStep(-1, ColorQualityWizardStepEnumeration.Conditions, LiteralsResx.Condition, selectedColorQualityWizardStep),
            CreateWizardStep(-1, ColorQualityWizardStepEnumeration.Targets, LiteralsResx.TARGET, selectedColorQualityWizardStep),
            CreateWizardStep(-1, ColorQualityWizardStepEnumeration.Limits, LiteralsResx.LIMIT, selectedColorQualityWizardStep),
            CreateWizardStep(-1, ColorQualityWizardStepEnumeration.Display, LiteralsResx.DISPLAY, selectedColorQualityWizardStep),
        };

        // For a correction job the list becomes JobInformation, Conditions, Targets, Recipe,
        // Limits, Display. Any other job type keeps the five steps above.
        if (ColorQuality.JobType.IsCorrection)
        {
            AddRecipeWizardStepToList(selectedColorQualityWizardStep, wizardSteps);
        }

        UpdateWizardStepIndexes(wizardSteps);

        ProgressBarViewModel.Steps = wizardSteps;

        // Navigating here creates and enters the view-model of the selected step, which is also
        // the step marked IsActiveStep in the list.
        await NavigateToAsync(selectedColorQualityWizardStep, CancellationToken).ConfigureAwait(false);

        // Runs every step's validation right away. When this is false, steps are validated only
        // later, by the save and start paths.
        if (validateAllSteps)
        {
            ProgressBarViewModel.ValidateAllSteps();
        }
    }

    /// <summary>
    /// The Recipe step is inserted right after Targets. For example, with Targets at index 2 of
    /// five steps, it goes to index 3, ahead of Limits.
    /// </summary>
    private void AddRecipeWizardStepToList(ColorQualityWizardStepEnumeration selectedColorQualityWizardStep
        , ImprovedObservableCollection<ProgressBarStep> wizardSteps)
    {
        var recipeWizardStep = CreateWizardStep(-1
            , ColorQualityWizardStepEnumeration.Recipe
            , LiteralsResx.RECIPE
            , selectedColorQualityWizardStep);

        int recipeTargetIndex = wizardSteps.FindIndex(s => s.StepId == ColorQualityWizardStepEnumeration.Targets.ToString());
        // When Targets is missing (index -1) or is the last entry, the code falls through, logs an
        // error and appends the step at the end.
        if (0 <= recipeTargetIndex && recipeTargetIndex + 1 < wizardSteps.Count)
        {
            wizardSteps.Insert(recipeTargetIndex + 1, recipeWizardStep);
            return;
        }

        logger.ErrorFormat($"target step not found add recipe step at the end");
        wizardSteps.Add(recipeWizardStep);
    }

    /// <summary>
    /// Removes only the first Recipe step found. The caller renumbers the remaining steps
    /// afterwards.
    /// </summary>
    private void RemoveRecipeWizardStepFromWizardSteps()
    {
        var existingRecipeStep = ProgressBarViewModel.Steps.FirstOrDefault(i => i.StepId == ColorQualityWizardStepEnumeration.Recipe.ToString());
        if (existingRecipeStep != null)
        {
            ProgressBarViewModel.Steps.Remove(existingRecipeStep);
        }
    }

    /// <summary>
    /// The navigation and validation closures capture stepEnum, so the progress bar can call back
    /// into this class for a given step without knowing the step types.
    /// </summary>
    private ProgressBarStep CreateWizardStep(int index, ColorQualityWizardStepEnumeration stepEnum, string title, ColorQualityWizardStepEnumeration activeStep)
    {
        return new ProgressBarStep
        {
            StepId = stepEnum.ToString(),
            IsActiveStep = activeStep == stepEnum,
            Index = index,
            Status = ProgressBarStepStatus.Todo,
            Title = title,
            NavigationAction = async () => await NavigateToAsync(stepEnum, CancellationToken).ConfigureAwait(false),
            ValidationAction = (out bool valid) => StepValidation(stepEnum, out valid)
        };
    }

    /// <summary>
    /// Renumbers the steps in list order, starting at 0. It has to run after every insertion or
    /// removal so the indexes stay contiguous.
    /// </summary>
    private static void UpdateWizardStepIndexes(ImprovedObservableCollection<ProgressBarStep> wizardSteps)
    {
        int index = 0;

        foreach (var wizardStep in wizardSteps)
        {
            wizardStep.Index = index++;
        }
    }

    /// <summary>
    /// The semaphore wait uses the class token, while ct is used only for the animation delay.
    /// waitSuccess stays false if the wait throws on cancellation, and the finally block then skips
    /// the release.
    /// </summary>
    private async Task NavigateToAsync(ColorQualityWizardStepEnumeration colorQualityWizardStep, CancellationToken ct)
    {
        bool waitSuccess = false;
        try
        {
            waitSuccess = await loadingSemaphoreSlim.WaitAsync(Timeout.Infinite, CancellationToken).ConfigureAwait(false);
            OnPropertyChanged(nameof(Loading));

            // Waits for the loading animation before any step work starts.
            await SleepService.WaitForLoadingAnimationAsync(ct).ConfigureAwait(false);

            switch (colorQualityWizardStep)
            {
                // Every case follows the same order: exit the old step, get or create the new
                // view-model, set the help text, swap CurrentStepWidget, then enter the new step.
                // Exiting must come before the swap, because ExitCurrentStepAsync acts on whatever
                // CurrentStepWidget holds.
                case ColorQualityWizardStepEnumeration.JobInformation:
                {
                    await ExitCurrentStepAsync().ConfigureAwait(false);
                    
                    var jobInformationVm = GetOrCreateJobInformationViewModel();

                    CurrentHelpText = whiteLabelService.Whiten(LiteralsResx.ColorQualityHelpTextJobInformation);
                    CurrentStepWidget = jobInformationVm;
                    
                    await jobInformationVm.OnEnterStepAsync(colorQuality).ConfigureAwait(false);
                    break;
                }
                case ColorQualityWizardStepEnumeration.Conditions:
                {
                    await ExitCurrentStepAsync().ConfigureAwait(false);

                    var conditionsViewModel = GetOrCreateConditionsViewModel();

                    CurrentHelpText = whiteLabelService.Whiten(LiteralsResx.ColorQualityHelpTextConditions);
                    CurrentStepWidget = conditionsViewModel;
                    
                    await conditionsViewModel.OnEnterStepAsync(colorQuality).ConfigureAwait(false);
                    break;
                }
                case ColorQualityWizardStepEnumeration.Recipe:
                {
                    await ExitCurrentStepAsync().ConfigureAwait(false);
                    
                    var recipeViewModel = GetOrCreateRecipeViewModel();
                    
                    CurrentHelpText = whiteLabelService.Whiten(LiteralsResx.ColorQualityHelpTextRecipe);
                    CurrentStepWidget = recipeViewModel;
                    
                    await recipeViewModel.OnEnterStepAsync(colorQuality).ConfigureAwait(false);
                    break;
                }
                case ColorQualityWizardStepEnumeration.Targets:
                {
                    await ExitCurrentStepAsync().ConfigureAwait(false);
                    
                    // Returns null when the job has no DefaultCondition. Any exception from the
                    // steps that follow is caught below and shown as an error.
                    var targetViewModel = GetOrCreateTargetViewModel();
                    // CMYK job types get their own help text, and the limits and display steps
                    // choose theirs in the same way.
                    CurrentHelpText = whiteLabelService.Whiten(colorQuality.JobType.IsCmyk() ? LiteralsResx.ColorQualityHelpTextCmykTarget : LiteralsResx.ColorQualityHelpTextTarget);
                    CurrentStepWidget = targetViewModel;
                    
                    await targetViewModel.OnEnterStepAsync(colorQuality).ConfigureAwait(false);
                    break;
                }
                case ColorQualityWizardStepEnumeration.Limits:
                {
                    await ExitCurrentStepAsync().ConfigureAwait(false);
                    
                    var limitsViewModel = GetOrCreateLimitsViewModel();
                    CurrentHelpText = whiteLabelService.Whiten(colorQuality.JobType.IsCmyk() ? LiteralsResx.ColorQualityHelpTextCmykLimits : LiteralsResx.ColorQualityHelpTextLimits);
                    CurrentStepWidget = limitsViewModel;
                    
                    await limitsViewModel.OnEnterStepAsync(colorQuality).ConfigureAwait(false);
                    break;
                }
                case ColorQualityWizardStepEnumeration.Display:
                {
                    await ExitCurrentStepAsync().ConfigureAwait(false);
                    
                    var displayViewModel = GetOrCreateDisplayViewModel();
                    CurrentHelpText = whiteLabelService.Whiten(colorQuality.JobType.IsCmyk() ? LiteralsResx.ColorQualityHelpTextDisplayCmyk : LiteralsResx.ColorQualityHelpTextDisplay);
                    CurrentStepWidget = displayViewModel;
                    
                    await displayViewModel.OnEnterStepAsync(colorQuality).ConfigureAwait(false);
                    break;
                }
                // An unknown step value throws here, and the catch block below reports it like any
                // other navigation error.
                default:
                    throw new ArgumentOutOfRangeException(nameof(colorQualityWizardStep), colorQualityWizardStep, null);
            }

            // Recomputes the button states only after a successful switch. A failed navigation
            // leaves the previous button states as they were.
            DisplayPreviousAndNextButtons();
        }
        catch (Exception exception)
        {
            ShowErrorAndLogDetails(logger, exception, ColibriModule.ColibriModuleEnum.ColorQualityEditor, nameof(NavigateToAsync));
        }
        finally
        {
            // The semaphore is released only if this call acquired it. Loading is notified in both
            // cases, so the UI never stays stuck in the loading state.
            if (waitSuccess)
            {
                loadingSemaphoreSlim.Release();
            }
            OnPropertyChanged(nameof(Loading));
        }
    }

    /// <summary>
    /// The initial placeholder widget, and anything else that isn't an IColorQualityWizardStep, is
    /// skipped.
    /// </summary>
    private async Task ExitCurrentStepAsync()
    {
        // Save the changes FROM the current step
        if (CurrentStepWidget is IColorQualityWizardStep previousWizardStepViewModelToTriggerSaveValuesTo)
        {
            await previousWizardStepViewModelToTriggerSaveValuesTo.OnExitStepAsync().ConfigureAwait(false);
        }
    }

    /// <summary>
    /// The view-model is created on demand, so validating a step the user never visited still
    /// builds and initializes its view-model.
    /// </summary>
    private ColibriViewModel GetStepViewModel(ColorQualityWizardStepEnumeration colorQualityWizardStepEnumeration)
    {
        return colorQualityWizardStepEnumeration switch
        {
            ColorQualityWizardStepEnumeration.JobInformation => GetOrCreateJobInformationViewModel(),
            ColorQualityWizardStepEnumeration.Conditions => GetOrCreateConditionsViewModel(),
            ColorQualityWizardStepEnumeration.Recipe => GetOrCreateRecipeViewModel(),
            ColorQualityWizardStepEnumeration.Targets => GetOrCreateTargetViewModel(),
            ColorQualityWizardStepEnumeration.Limits => GetOrCreateLimitsViewModel(),
            ColorQualityWizardStepEnumeration.Display => GetOrCreateDisplayViewModel(),
            _ => throw new ArgumentOutOfRangeException(nameof(colorQualityWizardStepEnumeration), colorQualityWizardStepEnumeration, null)
        };
    }

    private bool IsCurrentStepValid()
    {
        return IsStepValid(currentStepWidget as IColorQualityWizardStep);
    }

    private bool IsStepValid(IColorQualityWizardStep wizardValidator)
    {
        // A null validator counts as valid. A widget that isn't a wizard step, or a null target
        // view-model, therefore passes validation.
        return wizardValidator is null || wizardValidator.IsValid(ColorQuality);
    }

    /// <summary>
    /// Any exception is logged, shown as a toast and reported as invalid, so a failing step blocks
    /// saving instead of propagating.
    /// </summary>
    private void StepValidation(ColorQualityWizardStepEnumeration colorQualityWizardStepEnumeration, out bool isValid)
    {
        try
        {
            var stepViewModel = GetStepViewModel(colorQualityWizardStepEnumeration);

            isValid = IsStepValid(stepViewModel as IColorQualityWizardStep);

            ReInitializeIfWizardStepsDoNotFitToJobType(colorQualityWizardStepEnumeration, isValid);
        }
        catch (Exception exception)
        {
            logger.Error(exception.Message, exception);
            CreateToastr(exception.Message, whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastrTypeEnum.Exclamation, ToastrMessageTypeEnum.Shown, exception);
            isValid = false;
        }
    }

    /// <summary>
    /// For example, if the user switches the job on the information step to a correction type, the
    /// next validation of JobInformation inserts Recipe after Targets. Switching back removes it,
    /// and the steps are renumbered in both cases.
    /// </summary>
    private void ReInitializeIfWizardStepsDoNotFitToJobType(ColorQualityWizardStepEnumeration colorQualityWizardStepEnumeration, bool isValid)
    {
        // when Information step is validated, check if template type (job with sample or target template) has changed.
        // If so, re-init progress buttons
        if (colorQualityWizardStepEnumeration != ColorQualityWizardStepEnumeration.JobInformation)
        {
            return;
        }

        if (!isValid)
        {
            return;
        }

        // Steps are matched by StepId, the enum name that CreateWizardStep stores.
        bool hasRecipeStep = ProgressBarViewModel.Steps.Any(s => s.StepId == ColorQualityWizardStepEnumeration.Recipe.ToString());

        if (colorQuality.JobType.IsCorrection)
        {
            if (hasRecipeStep)
            {
                return;
            }

            // JobInformation is passed as the active step, so the newly added Recipe step is not
            // marked active.
            AddRecipeWizardStepToList(ColorQualityWizardStepEnumeration.JobInformation, ProgressBarViewModel.Steps);
        }
        else
        {
            if (!hasRecipeStep)
            {
                return;
            }

            RemoveRecipeWizardStepFromWizardSteps();
        }

        UpdateWizardStepIndexes(ProgressBarViewModel.Steps);

        DisplayPreviousAndNextButtons();
    }

    private ColorQualityWizardDisplayViewModel GetOrCreateDisplayViewModel()
    {
        return displayViewModel ??= CreateDisplayViewModel();
    }

    private ColorQualityWizardTargetViewModel GetOrCreateTargetViewModel()
    {
        // Task.Run(...).Result blocks the caller until the async initialization finishes. A null
        // result (no DefaultCondition) is not stored, so the next call tries again.
        return targetViewModel ??= Task.Run(() => CreateTargetViewModelAsync(), CancellationToken).Result;
    }

    private ColorQualityWizardRecipeViewModel GetOrCreateRecipeViewModel()
    {
        return recipeViewModel ??= CreateRecipeViewModel();
    }

    private ColorQualityWizardLimitsViewModel GetOrCreateLimitsViewModel()
    {
        return limitsViewModel ??= CreateLimitsViewModel();
    }

    private ColorQualityWizardJobInformationViewModel GetOrCreateJobInformationViewModel()
    {
        // Blocks on the asynchronous initialization, just like the target case. The first call
        // also passes the current folder type into the information step.
        return jobInformationViewModel ??= Task.Run(() => CreateJobInformationViewModelAsync(), CancellationToken).Result;
    }

    private ColorQualityWizardConditionsViewModel GetOrCreateConditionsViewModel()
    {
        // Runs the synchronous factory method on the thread pool and blocks on its result. The
        // created view-model is then kept for the lifetime of the wizard.
        return conditionsViewModel ??= Task.Run(CreateConditionsViewModelAsync, CancellationToken).Result;
    }

    private async Task<ColorQualityWizardJobInformationViewModel> CreateJobInformationViewModelAsync()
    {
        var colorQualityWizardJobInformationViewModel = objectFactory.Create<ColorQualityWizardJobInformationViewModel>();
        await colorQualityWizardJobInformationViewModel.InitializeAsync(colorQuality, folderType);

        return colorQualityWizardJobInformationViewModel;
    }

    private ColorQualityWizardDisplayViewModel CreateDisplayViewModel()
    {
        var displayViewModel = objectFactory.Create<ColorQualityWizardDisplayViewModel>();
        displayViewModel.Initialize(colorQuality);

        return displayViewModel;
    }

    /// <summary>
    /// Unlike the other factory methods, this one only creates the view-model and makes no
    /// initialization call with the entity.
    /// </summary>
    private ColorQualityWizardConditionsViewModel CreateConditionsViewModelAsync()
    {
        var conditionsViewModel = objectFactory.Create<ColorQualityWizardConditionsViewModel>();
        return conditionsViewModel;
    }

    private ColorQualityWizardLimitsViewModel CreateLimitsViewModel()
    {
        var limitsViewModel = objectFactory.Create<ColorQualityWizardLimitsViewModel>();
        limitsViewModel.Initialize(colorQuality);

        return limitsViewModel;
    }


    /// <summary>
    /// Returns null when ColorQuality or its DefaultCondition is null. The callers above cope with
    /// that null through ?. or the null-tolerant IsStepValid.
    /// </summary>
    private async Task<ColorQualityWizardTargetViewModel> CreateTargetViewModelAsync()
    {
        if (colorQuality?.DefaultCondition == null)
        {
            return null;
        }

        ColorQualityWizardTargetViewModel vm = objectFactory.Create<ColorQualityWizardTargetViewModel>();

        await vm.InitializeAsync(colorQuality).ConfigureAwait(false);

        return vm;
    }

    private ColorQualityWizardRecipeViewModel CreateRecipeViewModel()
    {
        ColorQualityWizardRecipeViewModel vm = objectFactory.Create<ColorQualityWizardRecipeViewModel>();

        // Blocks until InitializeAsync completes. If the class token is cancelled while waiting,
        // Wait throws OperationCanceledException to the caller.
        Task.Run(() => vm.InitializeAsync(colorQuality), CancellationToken).Wait(CancellationToken);

        return vm;
    }

    private const int UndefinedIndex = -1;

    private bool previousStepButtonEnabled;

    public bool PreviousStepButtonEnabled
    {
        get { return previousStepButtonEnabled; }
        private set { SetValue(ref previousStepButtonEnabled, value); }
    }

    private bool nextStepButtonEnabled;

    public bool NextStepButtonEnabled
    {
        get { return nextStepButtonEnabled; }
        private set { SetValue(ref nextStepButtonEnabled, value); }
    }


    /// <summary>
    /// The progress bar moves the step itself. The button states are recomputed right after the
    /// move.
    /// </summary>
    [RamphastosCommand]
    public void PreviousStepCommand()
    {
        ProgressBarViewModel.PreviousStep(true);
        DisplayPreviousAndNextButtons();
    }


    [RamphastosCommand]
    public void NextStepCommand()
    {
        ProgressBarViewModel.NextStep(true);
        DisplayPreviousAndNextButtons();
    }

    /// <summary>
    /// With no current step, all buttons are turned off. On the first step only Next is enabled; on
    /// the last step only Previous is enabled and the save/measure buttons are shown; any middle
    /// step enables both.
    /// </summary>
    private void DisplayPreviousAndNextButtons()
    {
        if (progressBarViewModel.CurrentProgressBarStep == null)
        {
            NextStepButtonEnabled = false;
            PreviousStepButtonEnabled = false;
            // These writes are ignored unless the job was started from scratch, because the setter
            // returns early in that case.
            SaveMeasureButtonsVisible = false;
            logger.Warn("No current wizard step defined.");
            return;
        }

        if (progressBarViewModel.AtTheBeginning())
        {
            NextStepButtonEnabled = true;
            PreviousStepButtonEnabled = false;
            SaveMeasureButtonsVisible = false;
            return;
        }

        if (progressBarViewModel.AtTheEnd())
        {
            NextStepButtonEnabled = false;
            PreviousStepButtonEnabled = true;
            SaveMeasureButtonsVisible = true;
            return;
        }

        NextStepButtonEnabled = true;
        PreviousStepButtonEnabled = true;
        SaveMeasureButtonsVisible = false;
    }

    /// <summary>
    /// The property-change handler is removed first, then the step view-models that were created
    /// are disposed, and the cancellation source is disposed last.
    /// </summary>
    public void Dispose()
    {
        propertyChangedHandlerManager.Dispose();

        jobInformationViewModel?.Dispose();
        conditionsViewModel?.Dispose();
        targetViewModel?.Dispose();
        limitsViewModel?.Dispose();
        displayViewModel?.Dispose();

        selratiaCancellationTokenSource.Dispose();
    }

    /// <summary>
    /// Closing is allowed when nothing is loaded, while a ColorQualityViewSwitchContext is active
    /// (a save-and-open or start is replacing the view), or when the entity has no tracked changes.
    /// </summary>
    public bool CanClose()
    {
        if (ColorQuality == null)
        {
            return true;
        }

        if (ColorQualityViewSwitchContext.IsViewSwitch)
        {
            return true;
        }

        if (ColorQuality.TrackingState == TrackingState.Unchanged)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// When CanClose is true, this returns without calling closingActionToBeContinued, so the
    /// caller must handle that case. Otherwise, a three-option dialog is shown with Cancel as the
    /// default choice.
    /// </summary>
    public async Task TryCloseWithActionAsync(Func<Task> closingActionToBeContinued, CancellationToken ct)
    {
        if (CanClose())
        {
            return;
        }
        
        var save = new CustomDialogOption(() => LiteralsResx.SAVE);
        var doNotSave = new CustomDialogOption(() => LiteralsResx.DO_NOT_SAVE);
        var cancelOption = new CustomDialogOption(() => LiteralsResx.CANCEL);

        PushCustomModalDialog(new CustomDialogSettingsAsync(LiteralsResx.INFORMATION, LiteralsResx.DoYouWantToSaveYourChanges,
            [save, doNotSave, cancelOption], cancelOption.Oid, async (result) =>
            {
                if (result.MyResponse == save)
                {
                    // Save runs the full validated save. The closing action runs only if the
                    // service invokes the after-save callback, so an invalid step or a failed save
                    // keeps the wizard open.
                    await TrySaveWithFurtherActionAsync(async oid => await closingActionToBeContinued()).ConfigureAwait(false);
                }
                else if (result.MyResponse == doNotSave)
                {
                    // IUserState is resolved from the object factory here instead of using the
                    // injected field. The entity is removed from its cache before closing without
                    // saving.
                    objectFactory.Create<IUserState>().ColorQualityUserCache.Remove(ColorQuality);

                    await closingActionToBeContinued().ConfigureAwait(false);
                }
                else if (result.MyResponse == cancelOption)
                {
                    logger.Debug("Cancel");
                }
                else
                {
                    // A response that matches none of the three options throws inside the dialog
                    // callback.
                    throw new Exception($"Unknown response: {result.MyResponse}");
                }
            }, false, ColibriModule.ColorQuality));
    }

    /// <summary>
    /// Dispatches on the exact runtime type of the visible step, so subclasses of these types don't
    /// match. Unhandled measurements are reported back with this type as the responsible object.
    /// </summary>
    public override MeasurementReceivedHandler MeasurementReceived(ImprovedObservableCollection<AbstractSample> sampleList, SpectroPipelineSourceEnum spectroPipelineSourceEnum)
    {
        if (CurrentStepWidget.GetType() == typeof(ColorQualityWizardTargetViewModel))
        {
            return targetViewModel.MeasurementReceived(sampleList, spectroPipelineSourceEnum);
        }
        if (CurrentStepWidget.GetType() == typeof(ColorQualityWizardRecipeViewModel))
        {
            return recipeViewModel.MeasurementReceived(sampleList, spectroPipelineSourceEnum);
        }

        return new MeasurementReceivedHandler
        {
            MeasurementWasHandled = false,
            ResponsibleObjectType = GetType()
        };
    }

    /// <summary>
    /// Only the target step receives measurement metadata. Every other step gets a not-handled
    /// result.
    /// </summary>
    public override MeasurementReceivedHandler MeasurementMetaDataReceived(MeasurementMetaData measurementMetaData)
    {
        if (CurrentStepWidget.GetType() == typeof(ColorQualityWizardTargetViewModel))
        {
            return targetViewModel.MeasurementMetaDataReceived(measurementMetaData);
        }

        return new MeasurementReceivedHandler
        {
            MeasurementWasHandled = false,
            ResponsibleObjectType = GetType()
        };
    }
}
