/*
 * Hosts a global settings page that shows one of many settings sub-pages at a time, grouped into
 * four permission-filtered sections. InitAsync fills the four section lists and opens the first
 * entry of the first non-empty section. After that, assigning CurrentSetting runs
 * SetCurrentSettingsCommand, which calls SetCurrentSettingsViewModel. That method saves the
 * outgoing page when it can, loads or lazily creates and initialises the requested page, and hands
 * it to SetCurrentViewModel. SetCurrentViewModel may ask the outgoing page for permission to close
 * before swapping. InitAsync and the command share a one-slot semaphore, so only one load runs at
 * a time, and Loading is derived from that semaphore.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Time;
using Selratia.SpectroServer.Abstraction.Dto;
using Selratia.Ui.ColorQualityEditor.ViewModels.Settings;
using Selratia.Ui.Commands;
using Selratia.Ui.CustomPropertyEditor.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Settings.DatabaseSettings.ViewModels;
using ObriLin.Core.Commands;
using ObriLin.Core.Routing;
using ObriLin.Core.Serialization;
#endregion

namespace Selratia.Ui.GlobalSettings.ViewModels;


/// <summary>
/// The view model for global settings
/// </summary>
[RamphastosRouting(Route)]
public class GlobalSettingsViewModel : ColibriViewModel,
    IDisposable,
    IRouting,
    IWindowName
{
    /// <summary>
    /// Receives the info, debug, warning and error messages written by the loading paths below.
    /// </summary>
    private readonly IColibriLoggerSingleton logger;
    /// <summary>
    /// Supplies the white-labelled job and module names, and the Whiten call that is applied to
    /// list display names and to the sub title.
    /// </summary>
    private readonly IWhiteLabelService whiteLabelService;
    /// <summary>
    /// Source of the default color quality template; EnsureDefaultTemplate queries it and caches
    /// the result.
    /// </summary>
    private readonly IColorQualityRepository colorQualityRepository;

    /// <summary>
    /// Set by SetCurrentSettingsViewModel to the whitened display name of the page being opened.
    /// </summary>
    private string? _subTitle;
    /// <summary>
    /// Backing fields for the four *Hidden properties; all of their setters are private to this
    /// class.
    /// </summary>
    private bool _colorQualitySettingsHidden;
    private bool _colorQualityReportSettingsHidden;
    private bool _colorMatchSettingsHidden;
    private bool _colorToolsSettingsHidden;

    /// <summary>
    /// Get route for global settings page
    /// </summary>
    /// <returns></returns>
    public static string BuildRoute() => "main" + "/" + Route;

    /// <summary>
    /// Route for global settings page
    /// Need a constant for RamphastosRoutingAttribute to work
    /// </summary>
    public const string Route = "globalsettings";

    /// <summary>
    /// One-slot gate shared by InitAsync and SetCurrentSettingsCommand. While a load holds the
    /// slot, CurrentCount is 0, which is below LoadingSemaphoreCount (1), so Loading reads true.
    /// </summary>
    private readonly SemaphoreSlim _loadingSemaphoreSlim = new(1, 1);
    /// <summary>
    /// Its token cancels semaphore waits, the start-up pause, repository lookups, command
    /// executions and one editor's InitAsync. Dispose disposes it.
    /// </summary>
    private readonly SelratiaCancellationTokenSource _colibriCancellationTokenSource = new();
    /// <summary>
    /// Cached default color quality template, fetched once and then passed to each of the seven
    /// color quality default pages every time one of them is opened.
    /// </summary>
    private Domain.DbEntities.ColorQualityAggregate.ColorQuality? _defaultTemplate;
    /// <summary>
    /// Cached default report template, fetched once and shared in the same way by the four report
    /// template default pages.
    /// </summary>
    private Domain.DbEntities.ColorQualityReportTemplateAggregate.ColorQualityReportTemplate? _defaultColorQualityReportTemplate;
    /// <summary>
    /// Must match the initial count given to _loadingSemaphoreSlim; otherwise Loading would report
    /// the wrong state.
    /// </summary>
    private const int LoadingSemaphoreCount = 1;

    /// <summary>
    /// Creates the view model for global settings
    /// </summary>
    public GlobalSettingsViewModel(
        IWhiteLabelService whiteLabelService,
        ColorQualityGeneralSettingsViewModel colorQualityGeneralSettingsViewModel,
        ColorQualityVisibilitySettingsViewModel colorQualityVisibilitySettingsViewModel,
        ColorQualityDefaultJobInformationViewModel colorQualityDefaultJobInformationViewModel,
        ColorQualityDefaultTargetViewModel colorQualityDefaultTargetViewModel,
        ColorQualityDefaultConditionsViewModel colorQualityDefaultConditionsViewModel,
        ColorQualityDefaultLimitsViewModel colorQualityDefaultLimitsViewModel,
        ColorQualityDefaultDisplayViewModel colorQualityDefaultDisplayViewModel,
        IColibriLoggerSingleton logger,
        IColorQualityRepository colorQualityRepository,
        IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
        ColorQualityReportTemplateDefaultInformationViewModel colorQualityReportTemplateDefaultInformationViewModel,
        ColorQualityReportTemplateDefaultHeaderViewModel colorQualityReportTemplateDefaultHeaderViewModel,
        ColorQualityReportTemplateDefaultFooterViewModel colorQualityReportTemplateDefaultFooterViewModel,
        ColorQualityReportTemplateDefaultLayoutViewModel colorQualityReportTemplateDefaultLayoutViewModel,
        ThicknessDefinitionEditor.ViewModels.ThicknessDefinitionEditorBaseViewModel thicknessDefinitionEditorBaseViewModel,
        AniloxRollerEditor.ViewModels.AniloxRollerEditorBaseViewModel aniloxRollerEditorBaseViewModel,
        EditIngredientCombiList.ViewModels.IngredientCombiListEditorViewModel ingredientCombiListEditorViewModel,
        CustomPropertyEditorBaseViewModel customPropertyEditorBaseViewModel,
        FileContainerSettingsViewModel fileContainerSettingsViewModel,
        B01SettingsViewModel b01SettingsViewModel,
        AbsorbencyDefinitionEditor.ViewModels.AbsorbencyDefinitionEditorMainViewModel absorbencyDefinitionEditorMainViewModel,
        Commands.CxF3SettingsCommand cxF3SettingsCommand,
        Commands.EditDatabaseDefaultSettingsCommand editDatabaseDefaultSettingsCommand,
        Commands.EditProductionAssessmentSettingsCommand editProductionAssessmentSettingsCommand,
        Commands.EditProductionRecipeSettingsCommand editProductionRecipeSettingsCommand,
        IObjectFactory objectFactory,
        Commands.GlobalMaintenanceMessageSettingsCommand globalMaintenanceMessageSettingsCommand)
    {
        // Stores the injected services, page view models and page-creating commands. The CxF,
        // database default, production and maintenance message pages are not built here; they are
        // created on first selection.
        this.whiteLabelService = whiteLabelService;
        this.colorQualityGeneralSettingsViewModel = colorQualityGeneralSettingsViewModel;
        this.colorQualityVisibilitySettingsViewModel = colorQualityVisibilitySettingsViewModel;
        this.colorQualityDefaultJobInformationViewModel = colorQualityDefaultJobInformationViewModel;
        this.colorQualityDefaultTargetViewModel = colorQualityDefaultTargetViewModel;
        this.colorQualityDefaultConditionsViewModel = colorQualityDefaultConditionsViewModel;
        this.colorQualityDefaultLimitsViewModel = colorQualityDefaultLimitsViewModel;
        this.colorQualityDefaultDisplayViewModel = colorQualityDefaultDisplayViewModel;
        this.logger = logger;
        this.colorQualityRepository = colorQualityRepository;
        this.colorQualityReportTemplateRepository = colorQualityReportTemplateRepository;
        this.colorQualityReportTemplateDefaultInformationViewModel = colorQualityReportTemplateDefaultInformationViewModel;
        this.colorQualityReportTemplateDefaultHeaderViewModel = colorQualityReportTemplateDefaultHeaderViewModel;
        this.colorQualityReportTemplateDefaultFooterViewModel = colorQualityReportTemplateDefaultFooterViewModel;
        this.colorQualityReportTemplateDefaultLayoutViewModel = colorQualityReportTemplateDefaultLayoutViewModel;
        this.thicknessDefinitionEditorBaseViewModel = thicknessDefinitionEditorBaseViewModel;
        this.aniloxRollerEditorBaseViewModel = aniloxRollerEditorBaseViewModel;
        this.ingredientCombiListEditorViewModel = ingredientCombiListEditorViewModel;
        this.customPropertyEditorBaseViewModel = customPropertyEditorBaseViewModel;
        this.fileContainerSettingsViewModel = fileContainerSettingsViewModel;
        this.b01SettingsViewModel = b01SettingsViewModel;
        this.absorbencyDefinitionEditorMainViewModel = absorbencyDefinitionEditorMainViewModel;
        this.cxF3SettingsCommand = cxF3SettingsCommand;
        this.editDatabaseDefaultSettingsCommand = editDatabaseDefaultSettingsCommand;
        this.editProductionAssessmentSettingsCommand = editProductionAssessmentSettingsCommand;
        this.editProductionRecipeSettingsCommand = editProductionRecipeSettingsCommand;
        this.objectFactory = objectFactory;
        this.globalMaintenanceMessageSettingsCommand = globalMaintenanceMessageSettingsCommand;

        // An empty placeholder is shown until InitAsync opens a real page, so MeasurementReceived
        // has a target from the start. The four section lists start empty and are filled by
        // InitAsync.
        CurrentSettingsViewModel = new SelratiaEmptyViewModel();
        ColorToolsSettings = new ImprovedObservableCollection<IGlobalSettingsModel>();
        ColorMatchSettings = new ImprovedObservableCollection<IGlobalSettingsModel>();
        ColorQualitySettings = new ImprovedObservableCollection<IGlobalSettingsModel>();
        ColorQualityReportTemplateSettings = new ImprovedObservableCollection<IGlobalSettingsModel>();
        WatchPropertyChanges = false;
    }

    #region Settings

    /// <summary>
    /// Get route for global settings page
    /// </summary>
    public string GetRoute()
    {
        // Returns "main/globalsettings", the same value BuildRoute produces.
        return BuildRoute();
    }

    /// <summary>
    /// Name of the currently selected page, used for the window name. It is null when FromEnum
    /// finds no settings type for CurrentSetting.
    /// </summary>
    public string? TryGetName() => GlobalSettingsType.FromEnum(CurrentSetting)?.DisplayName;

    /// <summary>
    /// White labelled job name
    /// </summary>
    public string JobName => whiteLabelService.JobName();

    /// <summary>
    /// Display name of color quality report templates
    /// </summary>
    public string ColorQualityReportTemplateName => FolderType.ColorQualityReportTemplate.DisplayName;

    /// <summary>
    /// White labelled name of the color match module
    /// </summary>
    public string ColorMatchModuleName => whiteLabelService.ModuleName(ColibriModule.ColorMatch);

    /// <summary>
    /// White labelled name of the color tools module
    /// </summary>
    public string ColorToolsModuleName => whiteLabelService.ModuleName(ColibriModule.ColorTools);

    /// <summary>
    /// Current settings view model
    /// </summary>
    private ColibriViewModel? currentSettingsViewModel;

    /// <summary>
    /// Color quality general tools page view model
    /// </summary>
    private readonly ColorQualityGeneralSettingsViewModel colorQualityGeneralSettingsViewModel;

    /// <summary>
    /// Color quality visibility settings page view model
    /// </summary>
    private readonly ColorQualityVisibilitySettingsViewModel colorQualityVisibilitySettingsViewModel;

    /// <summary>
    /// Color quality default job information page
    /// </summary>
    private readonly ColorQualityDefaultJobInformationViewModel colorQualityDefaultJobInformationViewModel;

    /// <summary>
    /// Color quality default target settings page view model
    /// </summary>
    private readonly ColorQualityDefaultTargetViewModel colorQualityDefaultTargetViewModel;

    /// <summary>
    /// Color quality default conditions settings page view model
    /// </summary>
    private readonly ColorQualityDefaultConditionsViewModel colorQualityDefaultConditionsViewModel;

    /// <summary>
    /// Color quality default limits settings page view model
    /// </summary>
    private readonly ColorQualityDefaultLimitsViewModel colorQualityDefaultLimitsViewModel;

    /// <summary>
    /// Color quality display defaults
    /// </summary>
    private readonly ColorQualityDefaultDisplayViewModel colorQualityDefaultDisplayViewModel;

    /// <summary>
    /// Report default information
    /// </summary>
    private readonly ColorQualityReportTemplateDefaultInformationViewModel colorQualityReportTemplateDefaultInformationViewModel;

    /// <summary>
    /// Report default header settings
    /// </summary>
    private readonly ColorQualityReportTemplateDefaultHeaderViewModel colorQualityReportTemplateDefaultHeaderViewModel;

    /// <summary>
    /// Report default footer settings
    /// </summary>
    private readonly ColorQualityReportTemplateDefaultFooterViewModel colorQualityReportTemplateDefaultFooterViewModel;

    /// <summary>
    /// Report default layout settings
    /// </summary>
    private readonly ColorQualityReportTemplateDefaultLayoutViewModel colorQualityReportTemplateDefaultLayoutViewModel;

    /// <summary>
    /// Thickness definition editor
    /// </summary>
    private readonly ThicknessDefinitionEditor.ViewModels.ThicknessDefinitionEditorBaseViewModel thicknessDefinitionEditorBaseViewModel;

    /// <summary>
    /// Anilox roller editor
    /// </summary>
    private readonly AniloxRollerEditor.ViewModels.AniloxRollerEditorBaseViewModel aniloxRollerEditorBaseViewModel;

    /// <summary>
    /// Source of the default report template, used by EnsureDefaultColorQualityReportTemplate.
    /// </summary>
    private readonly IColorQualityReportTemplateRepository colorQualityReportTemplateRepository;

    /// <summary>
    /// Absorbency Definition Editor Main View Model 
    /// </summary>
    private readonly AbsorbencyDefinitionEditor.ViewModels.AbsorbencyDefinitionEditorMainViewModel absorbencyDefinitionEditorMainViewModel;

    /// <summary>
    /// Edit ingredient combi lists
    /// </summary>
    private readonly EditIngredientCombiList.ViewModels.IngredientCombiListEditorViewModel ingredientCombiListEditorViewModel;

    /// <summary>
    /// Edit custom properties
    /// </summary>
    private readonly CustomPropertyEditorBaseViewModel customPropertyEditorBaseViewModel;

    /// <summary>
    /// Edit storage configuration
    /// </summary>
    private readonly FileContainerSettingsViewModel fileContainerSettingsViewModel;

    /// <summary>
    /// DORRORO settings
    /// </summary>
    private readonly B01SettingsViewModel b01SettingsViewModel;

    /// <summary>
    /// Produces the CxF3 settings page on its first selection; the result is cached in the field
    /// below and reused afterwards.
    /// </summary>
    private readonly CxF3SettingsCommand cxF3SettingsCommand;
    private CxF3SettingsBaseViewModel? cxfSettingsViewModel;

    /// <summary>
    /// The commands and fields below follow the same pattern: each command is executed only while
    /// its paired field is null, and the page it returns is then kept for later selections.
    /// </summary>
    private readonly EditDatabaseDefaultSettingsCommand editDatabaseDefaultSettingsCommand;
    private DatabaseDefaultSettingsBaseViewModel? databaseDefaultSettingsBaseViewModel;
    private readonly EditProductionAssessmentSettingsCommand editProductionAssessmentSettingsCommand;
    private ProductionAssessmentSettingsViewModel? productionAssessmentSettingsViewModel;

    private readonly EditProductionRecipeSettingsCommand editProductionRecipeSettingsCommand;
    private ProductionRecipeSettingsViewModel? productionRecipeSettingsViewModel;

    /// <summary>
    /// Creates a user state object for each settings type that InitSettingsList checks, so that the
    /// permission check reads the current principal.
    /// </summary>
    private readonly IObjectFactory objectFactory;

    /// <summary>
    /// Creates the maintenance message settings page once; it is cached in the field below.
    /// </summary>
    private readonly GlobalMaintenanceMessageSettingsCommand globalMaintenanceMessageSettingsCommand;
    private GlobalMaintenanceMessageSettingsViewModel? globalMaintenanceMessageSettingsViewModel;

    /// <summary>
    /// Current settings view model
    /// </summary>
    public ColibriViewModel? CurrentSettingsViewModel
    {
        // Bound by the view as the page currently displayed. It is replaced by
        // SetCurrentViewModel's continuation, or by a placeholder when a setting is unknown.
        get => currentSettingsViewModel;
        // SetValue raises the change notification so the host view swaps its content.
        private set => SetValue(ref currentSettingsViewModel, value);
    }


    /// <summary>
    /// Currently selected setting type
    /// </summary>
    private GlobalSettingsTypeEnum currentSetting;

    /// <summary>
    /// Currently selected setting type
    /// </summary>
    [RamphastosWatchOnClient]
    public GlobalSettingsTypeEnum CurrentSetting
    {
        // The backing field is also written directly by the command and by
        // SetCurrentSettingsViewModel, without a change notification.
        get => currentSetting;
        set
        {
            // The value is stored first, so the command reads the new selection from the field.
            SetValue(ref currentSetting, value);
            // Runs the command on the thread pool without awaiting, so the setter returns at once.
            // If a load already holds the semaphore, the command returns early: the field keeps
            // the new value, but this call does not change the shown page.
            _ = Task.Run(() => SetCurrentSettingsCommand.Execute(currentSetting));
        }
    }

    /// <summary>
    /// Is page loading?
    /// </summary>
    public bool Loading => _loadingSemaphoreSlim.CurrentCount < LoadingSemaphoreCount;


    /// <summary>
    /// All color generator settings
    /// </summary>
    private ImprovedObservableCollection<IGlobalSettingsModel> colorToolsSettings;

    /// <summary>
    /// All color generator settings
    /// </summary>
    public ImprovedObservableCollection<IGlobalSettingsModel> ColorToolsSettings
    {
        // The section list objects are created once in the constructor; InitSettingsList clears
        // and refills them in place instead of replacing them.
        get => colorToolsSettings;
        private set => SetValue(ref colorToolsSettings, value);
    }

    /// <summary>
    /// All color matcher settings
    /// </summary>
    private ImprovedObservableCollection<IGlobalSettingsModel> colorMatchSettings;

    /// <summary>
    /// All color matcher settings
    /// </summary>
    public ImprovedObservableCollection<IGlobalSettingsModel> ColorMatchSettings
    {
        get => colorMatchSettings;
        private set => SetValue(ref colorMatchSettings, value);
    }

    /// <summary>
    /// All color evaluator settings
    /// </summary>
    private ImprovedObservableCollection<IGlobalSettingsModel> colorQualitySettings;

    /// <summary>
    /// All report template settings
    /// </summary>
    private ImprovedObservableCollection<IGlobalSettingsModel> colorQualityReportTemplateSettings;

    /// <summary>
    /// All report template settings
    /// </summary>
    public ImprovedObservableCollection<IGlobalSettingsModel> ColorQualityReportTemplateSettings
    {
        get => colorQualityReportTemplateSettings;
        private set => SetValue(ref colorQualityReportTemplateSettings, value);
    }

    /// <summary>
    /// All color evaluator settings
    /// </summary>
    public ImprovedObservableCollection<IGlobalSettingsModel> ColorQualitySettings
    {
        get => colorQualitySettings;
        private set => SetValue(ref colorQualitySettings, value);
    }

    /// <summary>
    /// Page sub title
    /// </summary>
    public string? SubTitle
    {
        get => _subTitle;
        private set => SetValue(ref _subTitle, value);
    }

    /// <summary>
    /// Should color quality settings be hidden?
    /// </summary>
    public bool ColorQualitySettingsHidden
    {
        get => _colorQualitySettingsHidden;
        private set => SetValue(ref _colorQualitySettingsHidden, value);
    }

    /// <summary>
    /// Should color report settings be hidden?
    /// </summary>
    public bool ColorQualityReportSettingsHidden
    {
        get => _colorQualityReportSettingsHidden;
        private set => SetValue(ref _colorQualityReportSettingsHidden, value);
    }

    /// <summary>
    /// Should color match settings be hidden?
    /// </summary>
    public bool ColorMatchSettingsHidden
    {
        get => _colorMatchSettingsHidden;
        private set => SetValue(ref _colorMatchSettingsHidden, value);
    }

    /// <summary>
    /// Should color tools settings be hidden?
    /// </summary>
    public bool ColorToolsSettingsHidden
    {
        get => _colorToolsSettingsHidden;
        private set => SetValue(ref _colorToolsSettingsHidden, value);
    }

    /// <summary>
    /// Command for setting settings value
    /// </summary>
    private RamphastosParameterCommand<GlobalSettingsTypeEnum>? setCurrentSettingsCommand;

    /// <summary>
    /// Cancellation token of this view model
    /// </summary>
    private CancellationToken CancellationToken => _colibriCancellationTokenSource.CancellationTokenSource.Token;

    /// <summary>
    /// Command for setting settings value
    /// </summary>
    public RamphastosParameterCommand<GlobalSettingsTypeEnum> SetCurrentSettingsCommand => setCurrentSettingsCommand ??= CreateValueCommand<GlobalSettingsTypeEnum>(ref setCurrentSettingsCommand, async newSetting =>
    {
        // Records whether this call actually holds the slot, so the finally block releases only
        // what was taken. If the wait is cancelled, the flag stays false.
        var waitSuccess = false;
        try
        {
            // A selection that arrives while InitAsync or another selection is loading is dropped
            // with an info log instead of being queued behind it.
            if (Loading)
            {
                logger.Info("Loading already in progress.");
                return;
            }

            // Because of the infinite timeout, the wait can only return true or throw on
            // cancellation.
            waitSuccess = await _loadingSemaphoreSlim.WaitAsync(Timeout.Infinite, CancellationToken).ConfigureAwait(false);
            // Tells the view that Loading has become true now that the slot is taken.
            OnPropertyChanged(nameof(Loading));
            // Writes the field rather than the property, so the property setter's Task.Run is not
            // triggered again by this command.
            currentSetting = newSetting;

            // Awaited inside the lock, so the next selection cannot start until this page has been
            // saved, loaded and swapped.
            await SetCurrentSettingsViewModel(currentSetting).ConfigureAwait(false);
        }
        catch (Exception e)
        {
            // Shows a short warning toast naming the page that failed, or "<?>" when the enum has
            // no settings type. The exception is logged as well.
            CreateToastr(string.Format(Localization.Abstractions.LiteralsResx.FailedToLoadGlobalSettingsPage, GlobalSettingsType.FromEnum(currentSetting)?.DisplayName ?? "<?>"),
                Localization.Abstractions.LiteralsResx.GlobalSettings,
                ToastModel.ToastrTypeEnum.Warning,
                ToastModel.ToastrMessageTypeEnum.Short,
                e);
            logger.Error(e);
        }
        finally
        {
            // Releases only if the wait succeeded, so a cancelled wait never raises the semaphore
            // count above one.
            if (waitSuccess)
            {
                _loadingSemaphoreSlim.Release();
            }

            // Raised on every exit, whether the call succeeded, failed or was dropped, so the
            // view's loading indicator is cleared.
            OnPropertyChanged(nameof(Loading));
        }
    });

    /// <summary>
    /// Reload settings task
    /// </summary>
    /// <returns></returns>
    public async Task InitAsync()
    {
        // Same acquire and release pattern as the command, but a concurrent load is treated as an
        // error instead of being ignored.
        var waitSuccess = false;
        try
        {
            if (Loading)
            {
                // This is thrown inside the try, so it is caught below and shown through
                // ShowErrorAndLogDetails; waitSuccess is still false, so nothing is released.
                throw new InvalidOperationException();
            }

            // The slot is held for the whole refill and first page load, so a CurrentSetting
            // change made meanwhile is dropped by the command.
            waitSuccess = await _loadingSemaphoreSlim.WaitAsync(Timeout.Infinite, CancellationToken).ConfigureAwait(false);
            OnPropertyChanged(nameof(Loading));

            // Cancellable 100 ms pause, taken after the slot is acquired and before the lists are
            // rebuilt.
            await SleepService.WaitAsync(TimeSpan.FromMilliseconds(100), CancellationToken).ConfigureAwait(false);

            // Fill tools settings section
            InitSettingsList(ColorToolsSettings, GlobalSettingsType.ColorToolsSettingsTypes());

            // Fill color matcher settings section
            InitSettingsList(ColorMatchSettings, GlobalSettingsType.ColorMatchSettingsTypes());

            // Fill color quality settings section
            InitSettingsList(ColorQualitySettings, GlobalSettingsType.ColorQualitySettingsTypes());

            // Fill report template settings section
            InitSettingsList(ColorQualityReportTemplateSettings, GlobalSettingsType.ColorQualityReportTemplateSettingsTypes());

            // Opens the first entry of the first non-empty section, in the order tools, match,
            // quality, report. For example, a user without permission for any tools or match entry
            // starts on the first permitted color quality page. If all four lists are empty, the
            // current page is left unchanged.
            if (ColorToolsSettings.Count > 0)
            {
                // Called directly rather than through the command, so only the backing field of
                // CurrentSetting changes and no property notification is raised for it.
                await SetCurrentSettingsViewModel(ColorToolsSettings[0].TypeEnum);
            }
            else if (ColorMatchSettings.Count > 0)
            {
                await SetCurrentSettingsViewModel(ColorMatchSettings[0].TypeEnum);
            }
            else if (ColorQualitySettings.Count > 0)
            {
                await SetCurrentSettingsViewModel(ColorQualitySettings[0].TypeEnum);
            }
            else if (ColorQualityReportTemplateSettings.Count > 0)
            {
                await SetCurrentSettingsViewModel(ColorQualityReportTemplateSettings[0].TypeEnum);
            }
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e);
        }
        finally
        {
            if (waitSuccess)
            {
                _loadingSemaphoreSlim.Release();
            }

            OnPropertyChanged(nameof(Loading));
        }
    }

    /// <summary>
    /// The repository is queried only while the field is null. If the call throws, the field stays
    /// null and the next color quality page selection tries again.
    /// </summary>
    private async Task EnsureDefaultTemplate()
    {
        _defaultTemplate ??= await colorQualityRepository.GetOrCreateDefaultTemplateAsync(CancellationToken)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Same lazy pattern as EnsureDefaultTemplate, for the report template cache.
    /// </summary>
    private async Task EnsureDefaultColorQualityReportTemplate()
    {
        _defaultColorQualityReportTemplate ??= await colorQualityReportTemplateRepository.GetOrCreateDefaultTemplateAsync(CancellationToken)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Clearing first means repeated InitAsync calls rebuild the list rather than append
    /// duplicates. The order of settingsTypes is kept among the permitted entries.
    /// </summary>
    private void InitSettingsList(ImprovedObservableCollection<IGlobalSettingsModel> settingsList, IReadOnlyCollection<GlobalSettingsType> settingsTypes)
    {
        settingsList.Clear();

        foreach (var settingsType in settingsTypes)
        {
            // A new user state is requested for each type, and its principal is checked against
            // the permissions that type declares; types the principal lacks are skipped.
            if (!objectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>()
                .Principal
                .HasColibriPermissions(settingsType.GetPermissions()))
            {
                continue;
            }

            logger.DebugFormat("Added global settings '{0}'.", settingsType.DisplayName);
            // The list entry keeps the enum used for navigation and a whitened name for display.
            settingsList.Add(new GlobalSettingsModel(settingsType.TypeEnum, whiteLabelService.Whiten(settingsType.DisplayName)));
        }
    }

    /// <summary>
    /// Set the specified view model to current settings view model
    /// </summary>
    /// <param name="newViewModel"></param>
    /// <param name="forceClosing"></param>
    private bool SetCurrentViewModel(ColibriViewModel newViewModel, bool forceClosing)
    {
        // Same-instance comparison: reselecting the page already shown needs no close check and
        // reports success.
        if (CurrentSettingsViewModel == newViewModel)
        {
            return true;
        }

        // Deferred swap, passed to the outgoing page so it can finish the switch later. The
        // zero-length delay throws if the token is already cancelled, in which case the assignment
        // is skipped.
        Func<Task> closingActionToBeContinued = async () =>
        {
            await Task.Delay(0, RamphastosCancellationToken).ConfigureAwait(false);
            CurrentSettingsViewModel = newViewModel;
        };

        // Skips asking the outgoing page; every call in this file passes false.
        if (forceClosing)
        {
            closingActionToBeContinued.Invoke();
            return true;
        }

        // Runs TryCloseAsync on the thread pool and blocks on its result. A page that does not
        // implement IClosableAware is passed as null, which counts as closable.
        var tryClose = Task.Run(() => TryCloseAsync(CurrentSettingsViewModel as IClosableAware, closingActionToBeContinued, RamphastosCancellationToken), CancellationToken).Result;

        // On true the swap happens here. On false the outgoing page has already received the
        // continuation and decides whether to run it.
        if (tryClose)
        {
            closingActionToBeContinued.Invoke();
        }

        return tryClose;
    }

    /// <summary>
    /// Returns false only when a page exists and its CanClose reports false; a null page or a true
    /// CanClose returns true.
    /// </summary>
    private static async Task<bool> TryCloseAsync(IClosableAware? closableAware, Func<Task> actionToBeContinued, CancellationToken ct)
    {
        if (closableAware?.CanClose() == false)
        {
            // Hands the swap continuation to the page that refused to close, so it can run the
            // continuation itself once its own close handling completes.
            await closableAware.TryCloseWithActionAsync(actionToBeContinued, ct);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Shared by InitAsync and the command, and expected to run while the loading slot is held.
    /// Each branch initialises its page and then requests the swap.
    /// </summary>
    private async Task SetCurrentSettingsViewModel(GlobalSettingsTypeEnum setting)
    {
        var settingsType = GlobalSettingsType.FromEnum(setting);

        // An enum value with no settings type shows the placeholder and leaves currentSetting and
        // SubTitle unchanged.
        if (settingsType is null)
        {
            logger.WarnFormat("No settings for '{0}'!", setting);
            CurrentSettingsViewModel = new SelratiaEmptyViewModel();
            return;
        }

        // Selection and sub title are updated before any loading, so the window title refresh
        // reads the new name through TryGetName.
        currentSetting = setting;
        SubTitle = whiteLabelService.Whiten(settingsType.DisplayName);
        (Root as IMainViewModel)?.WindowTitleUpdate();

        // The outgoing page writes its UI values back before anything else loads. This also
        // happens when the same page is selected again.
        if (CurrentSettingsViewModel is ISavableUiToColorQuality savableCurrentViewModel)
        {
            await savableCurrentViewModel.SaveUiValuesToColorQualityAsync().ConfigureAwait(false);
        }

        // Each color quality default page is initialised from the one cached default template
        // every time it is opened, so it reflects values saved by the previously shown page.
        if (settingsType == GlobalSettingsType.ColorQualityGeneralSettings)
        {
            await EnsureDefaultTemplate().ConfigureAwait(false);
            // The general and visibility pages take two extra flags; both are passed as false
            // here.
            await colorQualityGeneralSettingsViewModel.InitAsync(_defaultTemplate!, false, false).ConfigureAwait(false);
            SetCurrentViewModel(colorQualityGeneralSettingsViewModel, false);
        }
        else if (settingsType == GlobalSettingsType.ColorQualityVisibilitySettings)
        {
            await EnsureDefaultTemplate().ConfigureAwait(false);
            await colorQualityVisibilitySettingsViewModel.InitAsync(_defaultTemplate!, false, false).ConfigureAwait(false);
            SetCurrentViewModel(colorQualityVisibilitySettingsViewModel, false);
        }
        else if (settingsType == GlobalSettingsType.ColorQualityDefaultJobInformation)
        {
            await EnsureDefaultTemplate().ConfigureAwait(false);
            await colorQualityDefaultJobInformationViewModel.InitAsync(_defaultTemplate!).ConfigureAwait(false);
            SetCurrentViewModel(colorQualityDefaultJobInformationViewModel, false);
        }
        else if (settingsType == GlobalSettingsType.ColorQualityDefaultCondition)
        {
            await EnsureDefaultTemplate().ConfigureAwait(false);
            await colorQualityDefaultConditionsViewModel.InitAsync(_defaultTemplate!).ConfigureAwait(false);
            SetCurrentViewModel(colorQualityDefaultConditionsViewModel, false);
        }
        else if (settingsType == GlobalSettingsType.ColorQualityDefaultLimit)
        {
            await EnsureDefaultTemplate().ConfigureAwait(false);
            await colorQualityDefaultLimitsViewModel.InitAsync(_defaultTemplate!).ConfigureAwait(false);
            SetCurrentViewModel(colorQualityDefaultLimitsViewModel, false);
        }
        else if (settingsType == GlobalSettingsType.ColorQualityDefaultDisplay)
        {
            await EnsureDefaultTemplate().ConfigureAwait(false);
            await colorQualityDefaultDisplayViewModel.InitAsync(_defaultTemplate!).ConfigureAwait(false);
            SetCurrentViewModel(colorQualityDefaultDisplayViewModel, false);
        }
        else if (settingsType == GlobalSettingsType.ColorQualityDefaultTarget)
        {
            await EnsureDefaultTemplate().ConfigureAwait(false);
            await colorQualityDefaultTargetViewModel.InitAsync(_defaultTemplate!).ConfigureAwait(false);
            SetCurrentViewModel(colorQualityDefaultTargetViewModel, false);
        }
        else if (settingsType == GlobalSettingsType.ColorQualityReportTemplateDefaultInformation)
        {
            // The four report template pages share _defaultColorQualityReportTemplate in the same
            // way.
            await EnsureDefaultColorQualityReportTemplate().ConfigureAwait(false);
            await colorQualityReportTemplateDefaultInformationViewModel.InitAsync(_defaultColorQualityReportTemplate!).ConfigureAwait(false);
            SetCurrentViewModel(colorQualityReportTemplateDefaultInformationViewModel, false);
        }
        else if (settingsType == GlobalSettingsType.ColorQualityReportTemplateDefaultHeader)
        {
            await EnsureDefaultColorQualityReportTemplate().ConfigureAwait(false);
            await colorQualityReportTemplateDefaultHeaderViewModel.InitAsync(_defaultColorQualityReportTemplate!).ConfigureAwait(false);
            SetCurrentViewModel(colorQualityReportTemplateDefaultHeaderViewModel, false);
        }
        else if (settingsType == GlobalSettingsType.ColorQualityReportTemplateDefaultFooter)
        {
            await EnsureDefaultColorQualityReportTemplate().ConfigureAwait(false);
            await colorQualityReportTemplateDefaultFooterViewModel.InitAsync(_defaultColorQualityReportTemplate!).ConfigureAwait(false);
            SetCurrentViewModel(colorQualityReportTemplateDefaultFooterViewModel, false);
        }
        else if (settingsType == GlobalSettingsType.ColorQualityReportTemplateDefaultLayout)
        {
            await EnsureDefaultColorQualityReportTemplate().ConfigureAwait(false);
            await colorQualityReportTemplateDefaultLayoutViewModel.InitAsync(_defaultColorQualityReportTemplate!).ConfigureAwait(false);
            SetCurrentViewModel(colorQualityReportTemplateDefaultLayoutViewModel, false);
        }
        else if (settingsType == GlobalSettingsType.EditThicknessDefinitions)
        {
            // The editor pages below are initialised again on every selection, not only the first.
            await thicknessDefinitionEditorBaseViewModel.InitAsync().ConfigureAwait(false);
            SetCurrentViewModel(thicknessDefinitionEditorBaseViewModel, false);
        }
        else if (settingsType == GlobalSettingsType.EditAniloxRollers)
        {
            await aniloxRollerEditorBaseViewModel.InitAsync().ConfigureAwait(false);
            SetCurrentViewModel(aniloxRollerEditorBaseViewModel, false);
        }
        else if (settingsType == GlobalSettingsType.EditAbsorbencyDefinitions)
        {
            // This is the only editor whose initialisation receives this view model's cancellation
            // token.
            await absorbencyDefinitionEditorMainViewModel.InitAsync(CancellationToken).ConfigureAwait(false);
            SetCurrentViewModel(absorbencyDefinitionEditorMainViewModel, false);
        }
        else if (settingsType == GlobalSettingsType.EditIngredientCombiLists)
        {
            await ingredientCombiListEditorViewModel.InitAsync().ConfigureAwait(false);
            SetCurrentViewModel(ingredientCombiListEditorViewModel, false);
        }
        else if (settingsType == GlobalSettingsType.EditCustomProperties)
        {
            await customPropertyEditorBaseViewModel.InitAsync().ConfigureAwait(false);
            SetCurrentViewModel(customPropertyEditorBaseViewModel, false);
        }
        else if (settingsType == GlobalSettingsType.EditStorageConfiguration)
        {
            // The storage page uses a synchronous Init, repeated on each selection.
            fileContainerSettingsViewModel.Init();
            SetCurrentViewModel(fileContainerSettingsViewModel, false);
        }
        else if (settingsType == GlobalSettingsType.CxfSettings)
        {
            // Created through the command on first selection and cached. Init still runs on every
            // selection, so the page is refreshed each time it is opened.
            if (cxfSettingsViewModel is null)
            {
                var result = await cxF3SettingsCommand.ExecuteAsync(CancellationToken).ConfigureAwait(false);
                cxfSettingsViewModel = result.Result;
            }

            cxfSettingsViewModel.Init();

            SetCurrentViewModel(cxfSettingsViewModel, false);
        }
        else if (settingsType == GlobalSettingsType.DatabaseDefaultSettings)
        {
            // Created once and then reused as is; later selections do not reinitialise it.
            if (databaseDefaultSettingsBaseViewModel is null)
            {
                var result = await editDatabaseDefaultSettingsCommand.ExecuteAsync(CancellationToken).ConfigureAwait(false);
                databaseDefaultSettingsBaseViewModel = result.Result;
            }

            SetCurrentViewModel(databaseDefaultSettingsBaseViewModel, false);
        }
        else if (settingsType == GlobalSettingsType.CorrectionWorkflowSettings)
        {
            // The field is assigned only after InitializeAsync completes, so a failure leaves it
            // null and the next selection creates the page again. Later selections reuse it
            // without reinitialising.
            if (productionAssessmentSettingsViewModel is null)
            {
                var result = await editProductionAssessmentSettingsCommand.ExecuteAsync(CancellationToken).ConfigureAwait(false);
                await result.Result.InitializeAsync().ConfigureAwait(false);
                productionAssessmentSettingsViewModel = result.Result;
            }

            SetCurrentViewModel(productionAssessmentSettingsViewModel, false);
        }
        else if (settingsType == GlobalSettingsType.ProductionRecipeSettings)
        {
            // Same create, initialise and cache sequence as the production assessment page.
            if (productionRecipeSettingsViewModel is null)
            {
                var result = await editProductionRecipeSettingsCommand.ExecuteAsync(CancellationToken).ConfigureAwait(false);
                await result.Result.InitializeAsync().ConfigureAwait(false);
                productionRecipeSettingsViewModel = result.Result;
            }

            SetCurrentViewModel(productionRecipeSettingsViewModel, false);
        }
        else if (settingsType == GlobalSettingsType.GlobalMaintenanceMessageSettings)
        {
            // Same create, initialise and cache sequence, for the maintenance message page.
            if (globalMaintenanceMessageSettingsViewModel is null)
            {
                var result = await globalMaintenanceMessageSettingsCommand.ExecuteAsync(CancellationToken).ConfigureAwait(false);
                await result.Result.InitializeAsync().ConfigureAwait(false);
                globalMaintenanceMessageSettingsViewModel = result.Result;
            }

            SetCurrentViewModel(globalMaintenanceMessageSettingsViewModel, false);
        }
        else if (settingsType == GlobalSettingsType.B01Settings)
        {
            // Initialised on every selection, like the editor pages.
            await b01SettingsViewModel.InitializeAsync().ConfigureAwait(false);
            SetCurrentViewModel(b01SettingsViewModel, false);
        }
        else
        {
            // The current page stays as it is, although currentSetting and SubTitle were already
            // updated above.
            logger.ErrorFormat("Unknown setting '{0}'.", setting);
        }
    }

    /// <summary>
    /// Forwards measurements to whichever page is shown. The constructor installs a placeholder, so
    /// this has a target before any page is opened.
    /// </summary>
    public override MeasurementReceivedHandler MeasurementReceived(Framework.Collections.ImprovedObservableCollection<Domain.DbEntities.SampleAggregate.AbstractSample> sampleList, SpectroPipelineSourceEnum spectroPipelineSourceEnum)
    {
        return CurrentSettingsViewModel!.MeasurementReceived(sampleList, spectroPipelineSourceEnum);
    }

    /// <summary>
    /// Disposes the injected page view models listed here and the cached CxF and database default
    /// pages if they were created, then the token source.
    /// </summary>
    public void Dispose()
    {
        colorQualityGeneralSettingsViewModel?.Dispose();
        colorQualityDefaultJobInformationViewModel?.Dispose();
        colorQualityDefaultTargetViewModel?.Dispose();
        colorQualityDefaultConditionsViewModel?.Dispose();
        colorQualityDefaultLimitsViewModel?.Dispose();
        colorQualityDefaultDisplayViewModel?.Dispose();
        colorQualityReportTemplateDefaultInformationViewModel?.Dispose();
        colorQualityReportTemplateDefaultHeaderViewModel?.Dispose();
        colorQualityReportTemplateDefaultFooterViewModel?.Dispose();
        colorQualityReportTemplateDefaultLayoutViewModel?.Dispose();
        thicknessDefinitionEditorBaseViewModel?.Dispose();
        aniloxRollerEditorBaseViewModel?.Dispose();
        ingredientCombiListEditorViewModel?.Dispose();
        customPropertyEditorBaseViewModel?.Dispose();
        cxfSettingsViewModel?.Dispose();
        databaseDefaultSettingsBaseViewModel?.Dispose();
        _colibriCancellationTokenSource.Dispose();
    }

    #endregion

    /// <summary>
    /// Immutable section list entry. InitAsync reads TypeEnum from the first entry of a section to
    /// choose the opening page, and DisplayName holds the already whitened name.
    /// </summary>
    private class GlobalSettingsModel(GlobalSettingsTypeEnum typeEnum, string displayName) : Domain.Abstractions.Notification.NotifyingObject, IGlobalSettingsModel
    {
        public GlobalSettingsTypeEnum TypeEnum { get; } = typeEnum;

        public string DisplayName { get; } = displayName;
    }
}
