/*
 * Edits two production-recipe save settings, a destination path and a path schema, and copies them
 * between bound properties and a ProductionRecipeSettings record in the settings repository.
 * InitializeAsync loads the stored record into the properties. Saving fetches the record, copies
 * the properties onto it and persists it. Deleting persists a new, empty record and reloads.
 * Setting defaults assigns the built-in values and then saves. The folder command opens the
 * library dialog and writes the chosen Result folder into the destination property. Command
 * failures are logged and shown to the user, except cancellation in the folder command, which is
 * only debug-logged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;
using ObriLin.Core.Threading;

namespace Selratia.Ui.Settings.DatabaseSettings.ViewModels;

public class ProductionRecipeSettingsViewModel : ColibriViewModel
{
    #region Fields

    /// <summary>
    /// The semaphore has one slot, and Loading compares its free count with this same constant, so
    /// the two must change together.
    /// </summary>
    private const int LoadingSemaphoreCount = 1;

    private readonly IColibriLogger logger;
    private readonly ISettingsRepository settingsRepository;
    private readonly IFolderRepository folderRepository;
    private readonly ILibraryUiService libraryUiService;
    private readonly SemaphoreSlim loadingSemaphoreSlim = new SemaphoreSlim(LoadingSemaphoreCount, LoadingSemaphoreCount);
    /// <summary>
    /// This token feeds only the folder path lookup; the repository calls use
    /// RamphastosCancellationToken.
    /// </summary>
    private readonly SelratiaCancellationTokenSource colibriCancellationTokenSource = new SelratiaCancellationTokenSource();
    #endregion

    #region Constructors

    public ProductionRecipeSettingsViewModel(IColibriLogger logger,
        ISettingsRepository settingsRepository,
        IFolderRepository folderRepository,
        ILibraryUiService libraryUiService)
    {
        this.logger = logger;
        this.settingsRepository = settingsRepository;
        this.folderRepository = folderRepository;
        this.libraryUiService = libraryUiService;
        WatchPropertyChanges = false;
    }

    #endregion

    #region Properties

    private string recipeSaveDestinationPathOverride;

    private string recipeSavePathSchemaOverride;

    /// <summary>
    /// Each read builds a new instance, so a caller that changes it never alters later defaults.
    /// </summary>
    public static ProductionRecipeSettings DefaultProductionRecipeSettings => new()
    {
        RecipeSaveDestinationPathOverride = "ProductionRecipe",
        RecipeSavePathSchemaOverride = "<Date,yyyy>/<Date,MM>/<Date,dd>/<Date,HH:mm:ss>"
    };

    [RamphastosWatchOnClient]
    public string RecipeSaveDestinationPathOverride
    {
        get => recipeSaveDestinationPathOverride;
        set => SetValue(ref recipeSaveDestinationPathOverride, value, nameof(RecipeSaveDestinationPathOverride));
    }

    [RamphastosWatchOnClient]
    public string RecipeSavePathSchemaOverride
    {
        get => recipeSavePathSchemaOverride;
        set => SetValue(ref recipeSavePathSchemaOverride, value, nameof(RecipeSavePathSchemaOverride));
    }

    /// <summary>
    /// True while the single slot is taken, since a free count of 0 is below 1. It has no setter,
    /// so the commands raise its change notification by hand.
    /// </summary>
    public bool Loading => loadingSemaphoreSlim.CurrentCount < LoadingSemaphoreCount;

    private CancellationToken CancellationToken => colibriCancellationTokenSource.CancellationTokenSource.Token;

    #endregion

    #region Commands

    [RamphastosCommand]
    public async Task ChooseRootFolderWithDialogCommand(int folderTypeId)
    {
        var waitSuccess = false;
        try
        {
            // -1 means no timeout, so a second click waits here until the first finishes. If the
            // token cancels first, WaitAsync throws and waitSuccess stays false.
            waitSuccess = await loadingSemaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);
            // Notifying after the slot is taken lets the UI see Loading become true.
            OnPropertyChanged(nameof(Loading));

            var folderType = FolderType.GetFolderType(folderTypeId);
            // The slot stays held until this call returns; a picked folder arrives through
            // OnRootFolderSelectedAsync.
            await libraryUiService.SelectFolderFromModalLibraryAsync(this, OnRootFolderSelectedAsync, new[] { folderType }, null, RamphastosCancellationToken)
                .ConfigureAwait(false);
        }
        catch (OperationCanceledException e)
        {
            logger.Debug(e);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.SettingsUi, nameof(ChooseRootFolderWithDialogCommand));
        }
        finally
        {
            // Releasing only on a successful wait keeps the count from rising above one after a
            // cancelled wait.
            if (waitSuccess)
            {
                loadingSemaphoreSlim.Release();
            }
            // Raised in every outcome so the UI can leave its busy state.
            OnPropertyChanged(nameof(Loading));
        }
    }

    [RamphastosCommand]
    public Task SetDefaultsCommand()
    {
        return SetDefaultsAsync();
    }

    [RamphastosCommand]
    public Task SaveSettingsCommand()
    {
        return TrySaveSettingsAsync();
    }


    [RamphastosCommand]
    public Task DeleteSettingsCommand()
    {
        return TryDeleteSettingsAsync();
    }

    #endregion

    #region Methods

    private async Task OnRootFolderSelectedAsync(object sender, FolderSelectedEventArgs folderSelectedEventArgs)
    {
        await SetSavePathAsync(folderSelectedEventArgs.Folder.Oid, folderSelectedEventArgs.Folder.FolderType).ConfigureAwait(false);
    }

    private async Task SetSavePathAsync(Guid folderOid, FolderType folderType)
    {
        logger.DebugFormat("Selected folder for root: {0}", folderOid);
        var saveRootPath = await folderRepository.GetFolderPathAsync(folderOid, CancellationToken).ConfigureAwait(false);
        // Drops the first character, so "/Results/Recipes" becomes "Results/Recipes". An empty
        // path makes Substring throw, and a null path throws as well.
        saveRootPath = saveRootPath.Substring(1); //remove leading '/'
        // Only Result folders are accepted; any other type throws.
        if (folderType == FolderType.Result)
        {
            RecipeSaveDestinationPathOverride = saveRootPath;
        }
        else
        {
            throw new Exception($"Invalid folder type '{folderType}' encountered in {nameof(SetSavePathAsync)}.");
        }
    }

    public Task InitializeAsync()
    {
        return TryReadSettingsFromConfigurationAsync();
    }

    private async Task SetDefaultsAsync()
    {
        // The properties change before the save, so if saving fails the UI still shows the
        // defaults even though the stored record was not updated.
        AssignSettings(DefaultProductionRecipeSettings);
        await TrySaveSettingsAsync().ConfigureAwait(false);
    }

    #region Private methods

    private async Task TryReadSettingsFromConfigurationAsync()
    {
        try
        {
            var settings = await settingsRepository.GetOrCreateProductionRecipeSettingsAsync(RamphastosCancellationToken)
                .ConfigureAwait(false);
            AssignSettings(settings);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.SettingsUi,
                nameof(TryReadSettingsFromConfigurationAsync));
        }
    }

    /// <summary>
    /// Builds a new record from the current properties; nothing is persisted.
    /// </summary>
    public ProductionRecipeSettings ToSettings()
    {
        var settings = new ProductionRecipeSettings();
        SetSettings(settings);

        return settings;
    }

    public void AssignSettings(ProductionRecipeSettings settings)
    {
        // Nulls become empty strings, so a stored null schema shows as an empty box and is written
        // back as an empty string on the next save.
        RecipeSaveDestinationPathOverride = settings.RecipeSaveDestinationPathOverride ?? string.Empty;
        RecipeSavePathSchemaOverride = settings.RecipeSavePathSchemaOverride ?? string.Empty;
    }

    private async Task TrySaveSettingsAsync()
    {
        try
        {
            // Reuses the stored record and overwrites only the two fields SetSettings sets, so any
            // other fields keep their stored values.
            var settings = await settingsRepository.GetOrCreateProductionRecipeSettingsAsync(RamphastosCancellationToken)
                .ConfigureAwait(false);
            SetSettings(settings);
            await SaveAsync(settings);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.SettingsUi,
                nameof(TrySaveSettingsAsync));
        }
    }

    private async Task TryDeleteSettingsAsync()
    {
        try
        {
            // A new record carries only its initial values. After it is saved, the re-read loads
            // whatever the repository now returns. The re-read catches and reports its own errors.
            var settings = new ProductionRecipeSettings();
            await SaveAsync(settings);
            await TryReadSettingsFromConfigurationAsync().ConfigureAwait(false);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.SettingsUi,
                nameof(TryDeleteSettingsAsync));
        }
    }

    /// <summary>
    /// Shared by ToSettings and the save path, so both write the same two fields.
    /// </summary>
    private void SetSettings(ProductionRecipeSettings settings)
    {
        settings.RecipeSaveDestinationPathOverride = RecipeSaveDestinationPathOverride;
        settings.RecipeSavePathSchemaOverride = RecipeSavePathSchemaOverride;
    }

    private async Task SaveAsync(ProductionRecipeSettings settings)
    {
        await settingsRepository.SaveProductionRecipeSettingsAsync(settings, RamphastosCancellationToken)
            .ConfigureAwait(false);
        // The toast appears only after the save completes. An exception skips the toast and
        // reaches the caller's catch.
        CreateToastr(LiteralsResx.SuccessfullySaved, LiteralsResx.INFORMATION, ToastModel.ToastrTypeEnum.Information, ToastModel.ToastrMessageTypeEnum.ToastSuccess);
    }

    #endregion

    #endregion
}
