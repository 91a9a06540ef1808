/*
 * Edits the production assessment settings inside the stored correction-workflow settings, and
 * loads and saves them through CorrectionWorkflowSettingsSaveLoadService. InitializeAsync loads
 * the stored object, copies its values into field-backed properties, then looks up display names
 * for the stored collection and colour-quality template IDs. Save loads the current stored object,
 * writes the view model's values over it and persists it. Modal pickers fill the folder paths, the
 * template and the collection. Only the folder picker uses the one-slot semaphore that drives
 * Loading.
 */
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Events;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tuples.ColorManager;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Hub.Services;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;
using System.Linq;
using Selratia.Localization.Abstractions;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Domain.Exceptions;

namespace Selratia.Ui.Settings.DatabaseSettings.ViewModels;

public class ProductionAssessmentSettingsViewModel : ColibriViewModel
{

    #region Private fields

    private readonly IColibriLogger logger;
    private readonly ILibraryUiService libraryUiService;
    private readonly IColorQualityRepository colorQualityRepository;
    private readonly IHubCollectionService hubCollectionService;
    private readonly IFolderRepository folderRepository;
    private readonly SelectCollectionUiService selectCollectionUiService;
    private readonly CorrectionWorkflowSettingsSaveLoadService correctionWorkflowSettingsSaveLoadService;
    /// <summary>
    /// One-slot gate held while the folder dialog command runs; Loading reads its count to report
    /// that state.
    /// </summary>
    private readonly SemaphoreSlim loadingSemaphoreSlim = new(LoadingSemaphoreCount, LoadingSemaphoreCount);
    private readonly SelratiaCancellationTokenSource colibriCancellationTokenSource = new();
    private const int LoadingSemaphoreCount = 1;
    private string productionAssessmentUrl;
    private string productionAssessmentApiKey;
    private string recipeSaveDestinationPathOverride;
    private string recipeSavePathSchemaOverride;
    private int minimumNumberOfAverages;
    private string colorQualitySaveDestinationPathOverride;
    private string colorQualitySavePathSchemaOverride;
    private string colorQualityTemplateName;
    /// <summary>
    /// The template is stored and persisted by ID only; ColorQualityTemplateName is a looked-up
    /// label for display and is never written back to settings.
    /// </summary>
    private Guid colorQualityTemplateOid;
    private string standardSaveDestinationPathOverride;
    private string standardSavePathSchemaOverride;
    private bool useSearchMode;
    private string collectionName;
    /// <summary>
    /// Persisted as CollectionOidForStandardPush; CollectionName is only the resolved display label
    /// for this ID.
    /// </summary>
    private Guid collectionOid;

    #endregion

    #region Construction

    public ProductionAssessmentSettingsViewModel(
        IColibriLogger logger,
        ILibraryUiService libraryUiService,
        IColorQualityRepository colorQualityRepository,
        IHubCollectionService hubCollectionService,
        SelectCollectionUiService selectCollectionUiService,
        IFolderRepository folderRepository,
        CorrectionWorkflowSettingsSaveLoadService correctionWorkflowSettingsSaveLoadService)
    {
        this.logger = logger;
        this.libraryUiService = libraryUiService;
        this.colorQualityRepository = colorQualityRepository;
        this.hubCollectionService = hubCollectionService;
        this.selectCollectionUiService = selectCollectionUiService;
        this.folderRepository = folderRepository;
        this.correctionWorkflowSettingsSaveLoadService = correctionWorkflowSettingsSaveLoadService;
        WatchPropertyChanges = false;
    }

    #endregion

    #region Impl

    #region Public properties

    /// <summary>
    /// True while the semaphore's only slot is taken: CurrentCount 0 is below the count of 1.
    /// </summary>
    public bool Loading => loadingSemaphoreSlim.CurrentCount < LoadingSemaphoreCount;

    /// <summary>
    /// Used only for the folder path lookup; the other repository and service calls pass
    /// RamphastosCancellationToken instead.
    /// </summary>
    private CancellationToken CancellationToken => colibriCancellationTokenSource.CancellationTokenSource.Token;

    /// <summary>
    /// Each editable setting below is a field-backed property set through SetValue. AssignSettings
    /// and SetSettings map them to and from ProductionAssessmentSettings.
    /// </summary>
    [RamphastosWatchOnClient]
    public string ProductionAssessmentUrl
    {
        get => productionAssessmentUrl;
        set => SetValue(ref productionAssessmentUrl, value);
    }

    [RamphastosWatchOnClient]
    public string ProductionAssessmentApiKey
    {
        get => productionAssessmentApiKey;
        set => SetValue(ref productionAssessmentApiKey, value);
    }

    [RamphastosWatchOnClient]
    public string RecipeSaveDestinationPathOverride
    {
        get => recipeSaveDestinationPathOverride;
        set => SetValue(ref recipeSaveDestinationPathOverride, value);
    }

    [RamphastosWatchOnClient]
    public string RecipeSavePathSchemaOverride
    {
        get => recipeSavePathSchemaOverride;
        set => SetValue(ref recipeSavePathSchemaOverride, value);
    }

    [RamphastosWatchOnClient]
    public int MinimumNumberOfAverages
    {
        get => minimumNumberOfAverages;
        set => SetValue(ref minimumNumberOfAverages, value);
    }

    [RamphastosWatchOnClient]
    public string ColorQualitySaveDestinationPathOverride
    {
        get => colorQualitySaveDestinationPathOverride;
        set => SetValue(ref colorQualitySaveDestinationPathOverride, value);
    }

    [RamphastosWatchOnClient]
    public string ColorQualitySavePathSchemaOverride
    {
        get => colorQualitySavePathSchemaOverride;
        set => SetValue(ref colorQualitySavePathSchemaOverride, value);
    }

    [RamphastosWatchOnClient]
    public string ColorQualityTemplateName
    {
        get => colorQualityTemplateName;
        set => SetValue(ref colorQualityTemplateName, value);
    }

    [RamphastosWatchOnClient]
    public string StandardSaveDestinationPathOverride
    {
        get => standardSaveDestinationPathOverride;
        set => SetValue(ref standardSaveDestinationPathOverride, value);
    }

    [RamphastosWatchOnClient]
    public string StandardSavePathSchemaOverride
    {
        get => standardSavePathSchemaOverride;
        set => SetValue(ref standardSavePathSchemaOverride, value);
    }

    [RamphastosWatchOnClient]
    public bool UseSearchMode
    {
        get => useSearchMode;
        set => SetValue(ref useSearchMode, value);
    }

    [RamphastosWatchOnClient]
    public string CollectionName
    {
        get => collectionName;
        set => SetValue(ref collectionName, value);
    }

    #endregion

    #region Commands

    /// <summary>
    /// folderTypeId is turned into a FolderType for the picker; SetSavePathAsync later accepts only
    /// Result, ColorQuality and Standard folders.
    /// </summary>
    [RamphastosCommand]
    public async Task ChooseRootFolderWithDialogCommand(int folderTypeId)
    {
        var waitSuccess = false;

        try
        {
            // With an infinite timeout the wait can only end by acquiring the slot or by
            // cancellation. On cancellation it throws and waitSuccess stays false, so the finally
            // block does not release a slot it never took.
            waitSuccess = await loadingSemaphoreSlim.WaitAsync(Timeout.Infinite, RamphastosCancellationToken).ConfigureAwait(false);

            // Raised after the slot is taken so the client sees Loading switch to true.
            OnPropertyChanged(nameof(Loading));

            var folderTypes = new[]
            {
                FolderType.GetFolderType(folderTypeId)
            };

            // Passes a one-element filter so the modal only offers folders of the requested type;
            // OnRootFolderSelectedAsync receives the chosen folder.
            await libraryUiService.SelectFolderFromModalLibraryAsync(
                this,
                OnRootFolderSelectedAsync,
                folderTypes,
                null,
                RamphastosCancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException ocex)
        {
            logger.Debug(ocex);
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.Settings, nameof(ChooseRootFolderWithDialogCommand));
        }
        finally
        {
            // Release only when this call owns the slot; releasing unconditionally would push the
            // count above its maximum of 1.
            if (waitSuccess)
            {
                loadingSemaphoreSlim.Release();
            }

            OnPropertyChanged(nameof(Loading));
        }
    }

    [RamphastosCommand]
    public Task SetDefaultsCommand() => SetDefaultsAsync();

    [RamphastosCommand]
    public Task SaveSettingsCommand() => TrySaveSettingsAsync();

    [RamphastosCommand]
    public Task DeleteSettingsCommand() => TryDeleteSettingsAsync();

    [RamphastosCommand]
    public Task SelectColorQualityTemplateCommand() => SelectColorQualityTemplateAsync();

    [RamphastosCommand]
    public Task ResetColorQualityTemplateCommand() => ResetColorQualityTemplateAsync();

    [RamphastosCommand]
    public Task ResetCollectionCommand() => ResetCollectionAsync();

    [RamphastosCommand]
    public Task SelectCollectionCommand() => SelectCollectionAsync();

    #endregion

    #region Private methods

    /// <summary>
    /// Callback from the folder modal; it forwards the folder's ID and type so the path lands in
    /// the matching override property.
    /// </summary>
    private async Task OnRootFolderSelectedAsync(object? sender, FolderSelectedEventArgs folderSelectedEventArgs)
    {
        await SetSavePathAsync(folderSelectedEventArgs.Folder.Oid, folderSelectedEventArgs.Folder.FolderType).ConfigureAwait(false);
    }

    private async Task SetSavePathAsync(Guid folderOid, FolderType folderType)
    {
        logger.DebugFormat("Selected folder for root: {0}", folderOid);
        // Resolves the folder ID to its path string through the repository, cancellable via this
        // view model's own token source.
        var folderPath = await folderRepository.GetFolderPathAsync(folderOid, CancellationToken).ConfigureAwait(false);
        // Drops the first character of the returned path, so a path of n characters is stored as
        // n-1 characters. An empty result would make this range throw.
        folderPath = folderPath[1..];

        // FolderType values are compared with == in guarded cases rather than used as constant
        // patterns.
        switch (folderType)
        {
            case var _ when folderType == FolderType.Result:
                RecipeSaveDestinationPathOverride = folderPath;
                break;
            case var _ when folderType == FolderType.ColorQuality:
                ColorQualitySaveDestinationPathOverride = folderPath;
                break;
            case var _ when folderType == FolderType.Standard:
                StandardSaveDestinationPathOverride = folderPath;
                break;
            default:
                // Any other folder type is rejected, and the exception propagates to the code that
                // invoked the selection callback.
                throw new Exception($"Invalid folder type '{folderType}' encountered in SetSavePathAsync.");
        }
    }

    /// <summary>
    /// Entry point for first display: reads the stored settings and resolves both display names.
    /// </summary>
    public Task InitializeAsync() => TryReadSettingsFromConfigurationAsync();

    /// <summary>
    /// Null strings become empty and a missing MinimumNumberOfAverages becomes 3. The template and
    /// collection IDs go into fields only, so their names stay unchanged until the lookups in
    /// TryReadSettingsFromConfigurationAsync run.
    /// </summary>
    public void AssignSettings(ProductionAssessmentSettings settings)
    {
        ProductionAssessmentUrl = settings.ProductionAssessmentUrl ?? string.Empty;
        ProductionAssessmentApiKey = settings.ProductionAssessmentApiKey ?? string.Empty;
        RecipeSaveDestinationPathOverride = settings.RecipeSaveDestinationPathOverride ?? string.Empty;
        RecipeSavePathSchemaOverride = settings.RecipeSavePathSchemaOverride ?? string.Empty;
        MinimumNumberOfAverages = settings.MinimumNumberOfAverages ?? 3;
        ColorQualitySaveDestinationPathOverride = settings.ColorQualitySaveDestinationPathOverride ?? string.Empty;
        ColorQualitySavePathSchemaOverride = settings.ColorQualitySavePathSchemaOverride ?? string.Empty;
        colorQualityTemplateOid = settings.ColorQualityTemplateOid ?? Guid.Empty;
        StandardSaveDestinationPathOverride = settings.StandardSaveDestinationPathOverride ?? string.Empty;
        StandardSavePathSchemaOverride = settings.StandardSavePathSchemaOverride ?? string.Empty;
        UseSearchMode = settings.UseSearchMode;
        collectionOid = settings.CollectionOidForStandardPush;
    }

    /// <summary>
    /// Builds a new settings object that holds only the values this view model edits.
    /// </summary>
    public ProductionAssessmentSettings ToSettings()
    {
        var settings = new ProductionAssessmentSettings();
        SetSettings(settings);
        return settings;
    }

    /// <summary>
    /// Copies all twelve edited values onto an existing settings object. Display names are not
    /// copied, because only the two IDs are persisted.
    /// </summary>
    private void SetSettings(ProductionAssessmentSettings settings)
    {
        settings.ProductionAssessmentUrl = ProductionAssessmentUrl;
        settings.ProductionAssessmentApiKey = ProductionAssessmentApiKey;
        settings.RecipeSaveDestinationPathOverride = RecipeSaveDestinationPathOverride;
        settings.RecipeSavePathSchemaOverride = RecipeSavePathSchemaOverride;
        settings.MinimumNumberOfAverages = MinimumNumberOfAverages;
        settings.ColorQualitySaveDestinationPathOverride = ColorQualitySaveDestinationPathOverride;
        settings.ColorQualitySavePathSchemaOverride = ColorQualitySavePathSchemaOverride;
        settings.ColorQualityTemplateOid = colorQualityTemplateOid;
        settings.StandardSaveDestinationPathOverride = StandardSaveDestinationPathOverride;
        settings.StandardSavePathSchemaOverride = StandardSavePathSchemaOverride;
        settings.UseSearchMode = UseSearchMode;
        settings.CollectionOidForStandardPush = collectionOid;
    }

    /// <summary>
    /// Replaces every edited value with the factory defaults and persists them at once, so the
    /// defaults do not wait for an explicit save.
    /// </summary>
    private async Task SetDefaultsAsync()
    {
        AssignSettings(ProductionAssessmentSettings.CreateDefaultProductionAssessmentSettings());
        await TrySaveSettingsAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Loads the stored object first and overwrites only the members SetSettings writes, so any
    /// other members of the loaded object keep their stored values. Errors are shown and logged,
    /// not rethrown.
    /// </summary>
    private async Task TrySaveSettingsAsync()
    {
        try
        {
            var settings = await correctionWorkflowSettingsSaveLoadService
                .LoadSettingsOrCreateDefaultAsync(RamphastosCancellationToken)
                .ConfigureAwait(false);
            SetSettings(settings);
            await SaveAsync(settings);
        }
        catch (Exception exception)
        {
            ShowErrorAndLogDetails(logger, exception, ColibriModule.ColibriModuleEnum.Settings, nameof(TrySaveSettingsAsync));
        }
    }

    /// <summary>
    /// Persists a freshly constructed settings object with its constructor defaults, then reloads
    /// from storage so the view shows what was actually saved, names included.
    /// </summary>
    private async Task TryDeleteSettingsAsync()
    {
        try
        {
            var settings = new ProductionAssessmentSettings();
            await SaveAsync(settings);

            await TryReadSettingsFromConfigurationAsync().ConfigureAwait(false);
        }
        catch (Exception exception)
        {
            ShowErrorAndLogDetails(logger, exception, ColibriModule.ColibriModuleEnum.Settings, nameof(TryDeleteSettingsAsync));
        }
    }

    /// <summary>
    /// Clears the template only in the view model; storage is unchanged until the next save. The
    /// method is synchronous and returns a completed task to fit the command signature.
    /// </summary>
    private Task ResetColorQualityTemplateAsync()
    {
        try
        {
            ColorQualityTemplateName = "";
            colorQualityTemplateOid = Guid.Empty;
        }
        catch (Exception exception)
        {
            ShowErrorAndLogDetails(logger, exception, ColibriModule.ColibriModuleEnum.Settings, nameof(ResetColorQualityTemplateAsync));
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Opens the template library modal. OpenElementEventHandlerColorQualityAsync handles the
    /// selection, and the empty lambda is the second callback.
    /// </summary>
    private async Task SelectColorQualityTemplateAsync()
    {
        try
        {
            await libraryUiService.SelectColorQualityTemplateFromModalLibraryAsync(
                this,
                OpenElementEventHandlerColorQualityAsync,
                () => { },
                RamphastosCancellationToken);
        }
        catch (Exception exception)
        {
            ShowErrorAndLogDetails(logger, exception, ColibriModule.ColibriModuleEnum.Settings, nameof(SelectColorQualityTemplateAsync));
        }
    }

    private Task OpenElementEventHandlerColorQualityAsync(
        object? sender,
        ElementSelectedEventArgsGeneric<IPreviewElement> args)
    {
        try
        {
            // Only the first selected element counts. If it is missing or not a colour-quality
            // preview, NoElementSelectedException is raised, caught below and shown as an error.
            if (args.Elements.FirstOrDefault() is not IPreviewColorQuality colorQualityPreviewElement)
            {
                throw new NoElementSelectedException();
            }

            // The ID of the chosen preview element becomes the stored template ID, and its name is
            // then looked up.
            return OnColorQualityTemplateSelectedAsync(colorQualityPreviewElement.Oid);
        }
        catch (Exception exception)
        {
            ShowErrorAndLogDetails(logger, exception, ColibriModule.ColibriModuleEnum.Settings, nameof(OpenElementEventHandlerColorQualityAsync));
        }

        // Reached only after an error was shown, so the caller still gets a completed task.
        return Task.CompletedTask;
    }

    /// <summary>
    /// Stores the ID before the lookup, so the ID changes even if the name lookup later fails.
    /// </summary>
    private Task OnColorQualityTemplateSelectedAsync(Guid qualityTemplateOid)
    {
        colorQualityTemplateOid = qualityTemplateOid;
        return SetColorQualityTemplateNameAsync(colorQualityTemplateOid);
    }

    private async Task SetColorQualityTemplateNameAsync(Guid newColorQualityTemplateOid)
    {
        // Filters colour qualities by the given ID; ForNavigation is set on the filter for this
        // lookup.
        var colorQualitiesFilterSet = new ColorQualityFilterSet(newColorQualityTemplateOid)
        {
            ForNavigation = true
        };

        var templates = await colorQualityRepository.GetByFilterAsync(
            colorQualitiesFilterSet,
            RamphastosCancellationToken);

        var colorQuality = templates.FirstOrDefault();

        // Uses the first match's name. If no template matches, the label becomes empty while the
        // stored ID stays as it was.
        ColorQualityTemplateName = colorQuality?.Name ?? "";
    }

    /// <summary>
    /// Like ResetColorQualityTemplateAsync, this clears the collection only in memory until the
    /// next save.
    /// </summary>
    private Task ResetCollectionAsync()
    {
        try
        {
            CollectionName = "";
            collectionOid = Guid.Empty;
        }
        catch (Exception exception)
        {
            ShowErrorAndLogDetails(logger, exception, ColibriModule.ColibriModuleEnum.Settings, nameof(ResetCollectionAsync));
        }

        return Task.CompletedTask;
    }

    private async Task SelectCollectionAsync()
    {
        try
        {
            // Root is cast with as to both interfaces, so either argument is null when Root does
            // not implement that interface. The callback takes the ID and name straight from the
            // chosen collection, with no extra lookup.
            await selectCollectionUiService.SelectCollectionAsync(
                this.Root as IModalStackProviderAndMainViewModel,
                this.Root as IModalStackProvider,
                true,
                (_,collection) => {
                    SetCollectionOidAndName(collection.Oid, collection.Name);
                    return Task.CompletedTask;
                },
                RamphastosCancellationToken);
        }
        catch (Exception exception)
        {
            ShowErrorAndLogDetails(logger, exception, ColibriModule.ColibriModuleEnum.Settings, nameof(SelectCollectionAsync));
        }
    }

    /// <summary>
    /// Resolves a stored collection ID to its name by fetching all collections and matching on Oid.
    /// For example, an ID absent from the list leaves the ID in place with an empty name.
    /// </summary>
    private async Task OnCollectionSelectedAsync(Guid selectedCollectionOid)
    {
        var newCollectionName = (await hubCollectionService.GetCollections(RamphastosCancellationToken).ConfigureAwait(false))
            .FirstOrDefault(i => i.Oid == selectedCollectionOid)?.Name ?? "";

        SetCollectionOidAndName(selectedCollectionOid, newCollectionName);
    }

    /// <summary>
    /// Sets the ID and name together, so the persisted ID and the shown label stay paired.
    /// </summary>
    private void SetCollectionOidAndName(Guid selectedCollectionOid, string newCollectionName)
    {
        collectionOid = selectedCollectionOid;
        CollectionName = newCollectionName;
    }
    
    /// <summary>
    /// The order matters: AssignSettings fills the fields first, then the two lookups set display
    /// names from the loaded IDs. A failure in a lookup leaves the assigned values in place and
    /// shows an error.
    /// </summary>
    private async Task TryReadSettingsFromConfigurationAsync()
    {
        try
        {
            var settings = await correctionWorkflowSettingsSaveLoadService.LoadSettingsOrCreateDefaultAsync(RamphastosCancellationToken).ConfigureAwait(false);
            AssignSettings(settings);
            await OnCollectionSelectedAsync(settings.CollectionOidForStandardPush);
            // A missing template ID is looked up as Guid.Empty, which becomes the stored template
            // ID.
            await OnColorQualityTemplateSelectedAsync(settings.ColorQualityTemplateOid ?? Guid.Empty);
        }
        catch (Exception exception)
        {
            ShowErrorAndLogDetails(logger, exception, ColibriModule.ColibriModuleEnum.Settings, nameof(TryReadSettingsFromConfigurationAsync));
        }
    }

    /// <summary>
    /// The success toast appears only after SaveSettingsAsync completes without throwing; failures
    /// propagate to the calling Try method, which shows them.
    /// </summary>
    private async Task SaveAsync(ProductionAssessmentSettings settings)
    {
        await correctionWorkflowSettingsSaveLoadService.SaveSettingsAsync(settings, RamphastosCancellationToken).ConfigureAwait(false);
        CreateToastr(LiteralsResx.SuccessfullySaved, LiteralsResx.INFORMATION, ToastrTypeEnum.Positive, ToastrMessageTypeEnum.Static);
    }

    #endregion

    #endregion
}
