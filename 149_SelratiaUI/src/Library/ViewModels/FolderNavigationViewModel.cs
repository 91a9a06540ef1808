/*
 * Backs a library folder tree view whose JavaScript side calls the commands here when folders are
 * selected, opened or closed and when the view is ready. Root folders for the allowed folder types
 * are loaded through the folder load manager, kept in a filtered cache, and published by raising a
 * change notification for RootFolders. Selecting a folder finds it among the roots or in the
 * loaded tree, stores it, and raises SelectFolderChanged with its display path. Opened and closed
 * folders are mirrored into nested dictionaries in the user's library state settings, which are
 * read back when JavaScript reports ready so the same folders reopen. Commands, initialization and
 * full refreshes replace one shared cancellation token source before they start, so work still
 * holding an older token sees cancellation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Commands;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main.Models;
using Selratia.Ui.Modal;
using Newtonsoft.Json;
using ObriLin.Core.Commands;
using ObriLin.Core.Files;
using ObriLin.Core.Node;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Library.ViewModels;

public class FolderNavigationViewModel :
ColibriViewModel,
IHasContextMenu,
IDataViewModel,
IDisposable
{
    /// <summary>
    /// Raised by OnSelectFolder with the current token. The constructor subscribes
    /// OnFolderSelectedHandlerAsync so SelectedFolderPath follows each raised selection, and
    /// Dispose clears all subscribers.
    /// </summary>
    public event SelectedFolderEventHandler? SelectFolderChanged;

    /// <summary>
    /// Shared by selection, initialization, refresh and context menu actions. Cancel disposes it
    /// and installs a fresh one, so anything holding an earlier token observes cancellation once a
    /// newer operation starts.
    /// </summary>
    private CancellationTokenSource cancellationTokenSource = new();

    private readonly IColibriLogger logger;
    private readonly FolderNavigationContextMenuUiService folderNavigationContextMenuUiService;
    private readonly ILibraryFolderLoadManager libraryFolderLoadManager;
    private readonly IFolderRepository folderRepository;
    private readonly IObjectFactory objectFactory;

    private ColibriModule colibriModule;

    private LibraryFolder? selectedFolder;

    private string? selectedFolderPath;

    private bool loading;

    private bool loadingFolderContent;

    /// <summary>
    /// Unfiltered roots from the last load or refresh. RootFolders exposes only those whose type is
    /// in allowedFolderTypes.
    /// </summary>
    private readonly List<LibraryFolder> rootFolders = [];

    /// <summary>
    /// Filled by SetModuleAndFolderTypeAsync from the load manager. An empty list hides the view.
    /// </summary>
    private readonly List<FolderType> allowedFolderTypes = [];

    /// <summary>
    /// Built lazily by the RootFolders getter. It must be reset to null whenever rootFolders or
    /// allowedFolderTypes change, or the getter keeps returning the old filtered list.
    /// </summary>
    private List<LibraryFolder>? filteredRootFoldersCache;

    private bool visible;

    private bool showFolderIcon;

    public FolderNavigationViewModel(
        IColibriLogger logger,
        FolderNavigationContextMenuUiService folderNavigationContextMenuUiService,
        ILibraryFolderLoadManager libraryFolderLoadManager,
        IFolderRepository folderRepository, IObjectFactory objectFactory)
    {
        WatchPropertyChanges = false;
        this.logger = logger;
        this.folderNavigationContextMenuUiService = folderNavigationContextMenuUiService;
        this.libraryFolderLoadManager = libraryFolderLoadManager;
        this.folderRepository = folderRepository;
        this.objectFactory = objectFactory;
        ColibriModule = ColibriModule.General;
        // Subscribes the handler that copies each raised selection's path into SelectedFolderPath.
        SelectFolderChanged += OnFolderSelectedHandlerAsync;
    }

    private void CancelAndDisposeCancellationTokenSource()
    {
        try
        {
            // Cancel is requested only if it has not been requested already. The source is
            // disposed in either case. Any exception is shown to the user and logged instead of
            // being thrown.
            if(cancellationTokenSource?.IsCancellationRequested == false)
            {
                cancellationTokenSource?.Cancel();
            }
            cancellationTokenSource?.Dispose();
        }
        catch(Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.Library,
                nameof(CancelAndDisposeCancellationTokenSource));
        }
    }

    public void Dispose()
    {
        // Removes the own handler, then cancels and disposes the token source. Setting the event
        // to null afterwards drops any remaining subscriber.
        SelectFolderChanged -= OnFolderSelectedHandlerAsync;
        CancelAndDisposeCancellationTokenSource();
        SelectFolderChanged = null;
    }

    /// <summary>
    /// Serialized for the session only. It is changed only through SetModuleAndFolderTypeAsync.
    /// </summary>
    [JsonProperty]
    [RamphastosSerializeSessionOnly]
    public ColibriModule ColibriModule
    {
        get => colibriModule;
        private set => SetValue(ref colibriModule, value);
    }

    public ColibriModule.ColibriModuleEnum ColibriModuleEnum
        => ColibriModule.EnumValue;

    public LibraryFolder? SelectedFolder
    {
        get => selectedFolder;
        set => SetValue(ref selectedFolder, value);
    }

    /// <summary>
    /// Written by OnFolderSelectedHandlerAsync from the event arguments rather than directly by the
    /// selection code.
    /// </summary>
    public string? SelectedFolderPath
    {
        get => selectedFolderPath;
        private set => SetValue(ref selectedFolderPath, value);
    }

    /// <summary>
    /// This value is only used for saving and loading via RamphastosSerializable.
    /// </summary>
    [JsonProperty]
    [RamphastosSerializeSessionOnly]
    public bool Loading
    {
        get => loading;
        private set => SetValue(ref loading, value);
    }

    public bool LoadingFolderContent
    {
        get => loadingFolderContent;
        set => SetValue(ref loadingFolderContent, value);
    }

    /// <summary>
    ///  Returns all cached root folders of this treeview.
    /// The cached folder list is reset when the root folders are reloaded or when the colibri module changes.
    /// </summary>
    public IReadOnlyCollection<LibraryFolder> RootFolders =>
        filteredRootFoldersCache ??= rootFolders.Where(r => allowedFolderTypes.Contains(r.FolderTypeClass)).ToList();

    /// <summary>
    /// Evaluated on every read by asking the factory for the user state and checking its
    /// principal's permission.
    /// </summary>
    public bool BrowsingAllowed =>
        objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.BrowseWorkingDbAllowed);

    public bool Visible
    {
        get => visible;
        private set => SetValue(ref visible, value);
    }

    public bool ShowFolderIcon
    {
        get => showFolderIcon;
        set => SetValue(ref showFolderIcon, value);
    }

    /// <summary>
    /// Get current selected folder object if available.
    /// </summary>
    /// <returns>LibraryFolder or null</returns>
    public LibraryFolder? CurrentSelectedFolder => selectedFolder;

    /// <summary>
    /// Get current selected folder as partially loaded folder (child folders cleared).
    /// </summary>
    /// <returns>LibraryFolder or null</returns>
    public async Task<IPreviewFolder?> CurrentSelectedFolderLoadForNavigation(CancellationToken ct)
    {
        // No selection yields null.
        if(CurrentSelectedFolder == null)
        {
            return null;
        }

        // A root is returned from memory in partially loaded form. Any other folder is fetched
        // again from the repository without child folders, using the current claims principal.
        if(CurrentSelectedFolder.IsRootFolder)
        {
            return CurrentSelectedFolder.GetUnderLyingFolderPartiallyLoaded();
        }

        return await folderRepository.GetWithoutChildFoldersAsync(
            objectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal,
            CurrentSelectedFolder.Oid, RamphastosCancellationToken);
    }

    public RamphastosVoidCommand UpdateContextMenuCommand =>
        updateContextMenuCommand ?? CreateCommand(ref updateContextMenuCommand, TriggerContextMenuUpdate);

    /// <summary>
    /// Rebuilds ContextMenuItems from the current selection and passes them to the JavaScript side
    /// through a dynamic call. Any failure is only logged, not shown.
    /// </summary>
    private void TriggerContextMenuUpdate()
    {
        try
        {
            InitContextMenu();
            ((dynamic)JavaScriptViewModel).renderContextMenuCallBackWithMenuItems(ContextMenuItems);
        }
        catch(Exception e)
        {
            logger.Error(e);
        }
    }

    public RamphastosCommand ExecuteContextMenuCommand =>
        executeContextMenuCommand ?? CreateCommand<string>(
            ref executeContextMenuCommand,
            itemId => ExecuteContextMenuCommandItem(itemId));

    /// <summary>
    /// Javascript calls this method when the user selects a folder.
    /// </summary>
    public RamphastosParameterCommand<List<string>> SelectFolderCommand =>
        selectFolderCommand ?? CreateCommand<List<string>>(
            ref selectFolderCommand, async elementOidTree =>
            {
                try
                {
                    // Cancels work started by earlier operations and installs a fresh token source
                    // for this selection.
                    Cancel();

                    if(!cancellationTokenSource.IsCancellationRequested)
                    {
                        // The list runs from the clicked folder at index 0 up to its root at the
                        // last index. The first entry is selected, and the last one identifies the
                        // root whose type keys the saved settings.
                        await SelectFolderAsync(Guid.Parse(elementOidTree[0]), cancellationTokenSource.Token)
                            .ConfigureAwait(true);

                        var rootFolderOid = Guid.Parse(elementOidTree[^1]);
                        // If the last entry is not among the current filtered roots, the opened
                        // path is not saved.
                        var rootFolder = RootFolders.FirstOrDefault(e => e.Oid == rootFolderOid);
                        if(rootFolder != null)
                        {
                            SaveOpenedFolderToSettingsObject(elementOidTree, rootFolder.FolderType);
                        }
                    }
                }
                catch(OperationCanceledException ocex)
                {
                    // Cancellation by a newer operation is expected and only logged at debug
                    // level.
                    logger.Debug(ocex);
                }
                catch(Exception ex)
                {
                    ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.Library,
                        nameof(SelectFolderCommand));
                }
            });

    /// <summary>
    /// Javascript calls this method when the user opens a folder in the treeview.
    /// </summary>
    public RamphastosParameterCommand<List<string>> OpenTreeCommand =>
        openTreeCommand ?? CreateCommand<List<string>>(
            ref openTreeCommand, async elementOidTree =>
            {
                try
                {
                    // Only the opened folder is looked up, so that its folder type can key the
                    // saved path.
                    var folderOid = Guid.Parse(elementOidTree[0]);

                    var folder =
                        await libraryFolderLoadManager
                            .FindFolderInTreeAsync(folderOid, RamphastosCancellationToken)
                            .ConfigureAwait(false);

                    SaveOpenedFolderToSettingsObject(elementOidTree, folder.FolderType);
                }
                catch(OperationCanceledException ocex)
                {
                    logger.Debug(ocex);
                }
                catch(Exception ex)
                {
                    ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.Library,
                        nameof(OpenTreeCommand));
                }
            });

    /// <summary>
    /// Records an opened path as nested OpenFolder entries under its folder type key. It walks from
    /// the root at the end of the list down to the opened folder at index 0, creating missing
    /// levels and descending into each ChildFolders. Example: ["C","B","A"] with root A stores
    /// [type][A].ChildFolders[B].ChildFolders[C]. Existing entries are reused, so reopening adds
    /// nothing. An entry that is not a GUID is skipped, and the next entry is placed at the level
    /// the skipped one would have taken.
    /// </summary>
    private void SaveOpenedFolderToSettingsObject(
        List<string> elementOidTree,
        FolderType.FolderTypeEnum folderType
    )
    {
        // The local name holds the settings object, not a folder list. Without settings nothing is
        // recorded.
        var rootFolders = objectFactory.Create<IUserState>().LibraryStateSettings;
        if(rootFolders == null)
        {
            logger.Warn("No LibraryStateSettings available. Cannot save open folder settings.");
            return;
        }
        // The per-type dictionary is created on first use.
        if(!rootFolders.RootFolders.TryGetValue((int)folderType,
               out var currentDictionary))
        {
            currentDictionary = new Dictionary<Guid, Domain.DbEntities.Settings.OpenFolder>();
            rootFolders.RootFolders.Add((int)folderType, currentDictionary);
        }

        for(var i = elementOidTree.Count - 1; i >= 0; i--)
        {
            if(!Guid.TryParse(elementOidTree[i], out var currentGuid))
            {
                logger.DebugFormat("Cannot parse element GUID: '{0}'.", elementOidTree[i]);
                continue;
            }

            if(!currentDictionary.TryGetValue(currentGuid, out var openFolder))
            {
                openFolder = new Domain.DbEntities.Settings.OpenFolder();
                currentDictionary.Add(currentGuid, openFolder);
            }

            currentDictionary = openFolder.ChildFolders;
        }
    }

    /// <summary>
    /// Javascript calls this method when the user closes a folder in the treeview.
    /// </summary>
    public RamphastosParameterCommand<List<string>> CloseTreeCommand =>
        closeTreeCommand ?? CreateCommand<List<string>>(
            ref closeTreeCommand, elementOidTree =>
            {
                // The command receives only the path, so the close is applied to the open-folder
                // tree of every folder type.
                var settingsollection =
                    objectFactory.Create<IUserState>()
                        .LibraryStateSettings?.RootFolders.Values;
                if(settingsollection == null)
                {
                    return;
                }

                foreach(var value in settingsollection)
                {
                    var currentDictionary = value;
                    // Walks from the root down to the parent at index 1 and adds any missing
                    // level, so the innermost dictionary is the parent's ChildFolders.
                    for(var i = elementOidTree.Count - 1; i >= 1; i--)
                    {
                        var currentGuid = Guid.Parse(elementOidTree[i]);
                        if(!currentDictionary.TryGetValue(currentGuid, out var openFolder))
                        {
                            openFolder = new Domain.DbEntities.Settings.OpenFolder();
                            currentDictionary.Add(currentGuid, openFolder);
                        }

                        currentDictionary = openFolder.ChildFolders;
                    }

                    // Removing the closed folder's entry also drops everything nested under it, so
                    // its open subfolders are forgotten too. Example: closing ["B","A"] removes B
                    // from [type][A].ChildFolders in each type's dictionary.
                    currentDictionary.Remove(Guid.Parse(elementOidTree[0]));
                }
            });

    public RamphastosVoidCommand JavascriptReadyCommand =>
        javascriptReadyCommand ?? CreateCommand(
            ref javascriptReadyCommand, async () =>
            {
                try
                {
                    // Loading stays set until the finally block runs, including on the early
                    // return when no settings exist.
                    ShowLoading();

                    //minimum waiting time for the folder loading animation
                    var waitForFoldersLoading =
                        SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken);

                    var folderDictionary = objectFactory
                        .Create<IUserState>().LibraryStateSettings?.RootFolders;

                    if(folderDictionary == null)
                    {
                        return;
                    }

                    // Keeps only the settings entries whose key maps to an allowed folder type.
                    // These are sent to JavaScript at the end.
                    var filteredFolders = folderDictionary
                        .Where(pair =>
                            allowedFolderTypes
                                .Contains(FolderType.GetFolderType(pair.Key)))
                        .ToDictionary(p => p.Key, p => p.Value);

                    // The folder load starts before the animation delay is awaited, so the two run
                    // together and the total wait is the longer of the two.
                    var childrenTask = libraryFolderLoadManager
                        .LoadFoldersFromSettingsAsync(allowedFolderTypes,
                            cancellationTokenSource.Token);

                    //wait for the minimum waiting time
                    await waitForFoldersLoading.ConfigureAwait(false);

                    var folders = await childrenTask;
                    // Attaches the loaded folders under the in-memory roots, then asks JavaScript
                    // to open the saved paths.
                    SyncFoldersLoadedFromSettings(folders);

                    ((dynamic)JavaScriptViewModel).OpenFoldersFromSettings(filteredFolders);
                }
                catch(Exception e)
                {
                    ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.Library,
                        nameof(JavascriptReadyCommand));
                }
                finally
                {
                    ShowNotLoading();
                }
            });

    public async Task SetModuleAndFolderTypeAsync(ColibriModule newColibriModule,
        IReadOnlyCollection<FolderType>? newAllowedFolderTypes = null)
    {
        // A null module throws before any state changes. If the module allows no folder type,
        // Visible becomes false, yet InitAsync still runs.
        ColibriModule = newColibriModule ?? throw new ArgumentNullException(nameof(newColibriModule));
        allowedFolderTypes.Clear();
        allowedFolderTypes.AddRange(
            libraryFolderLoadManager.GetFolderTypes(newAllowedFolderTypes, ColibriModule));
        // The filter changed, so the cached filtered roots are dropped.
        filteredRootFoldersCache = null;

        Visible = allowedFolderTypes.Count != 0;

        //refresh here
        await InitAsync().ConfigureAwait(false);
    }

    public void ShowLoading(string? message = null)
    {
        Loading = true;
    }

    public void ShowNotLoading()
    {
        Loading = false;
    }

    /// <summary>
    /// Selects by Oid with the current token, and a null folder does nothing. Unlike the commands,
    /// this does not cancel earlier work first. It does nothing while the current source is already
    /// cancelled.
    /// </summary>
    public async Task SetFolderAsync(LibraryFolder? folder,
        bool cancelContextMenuCommands = true)
    {
        if(folder == null)
        {
            return;
        }

        if(cancellationTokenSource.IsCancellationRequested == false)
        {
            await SelectFolderAsync(folder.Oid, cancellationTokenSource.Token)
                .ConfigureAwait(false);
        }
    }

    public Task SetFolderAsync(IPreviewFolder parentFolder)
    {
        // The preview folder is cast to the domain folder entity before it is wrapped in a
        // LibraryFolder.
        return SetFolderAsync(LibraryFolder.Create(parentFolder as Domain.DbEntities.FolderAggregate.Folder), true);
    }

    public Task SetFolderAsync(IPreviewFolder folder, bool cancelContextMenuCommands)
    {
        return SetFolderAsync(LibraryFolder.Create(folder as Domain.DbEntities.FolderAggregate.Folder),
            cancelContextMenuCommands);
    }

    /// <summary>
    /// Cancels and disposes the current source and creates a new one. Code that already took the
    /// old token observes cancellation, while code that reads cancellationTokenSource afterwards
    /// gets the new token.
    /// </summary>
    private void Cancel()
    {
        CancelAndDisposeCancellationTokenSource();
        cancellationTokenSource = new CancellationTokenSource();
    }

    /// <summary>
    /// Cancels earlier work, asks the load manager to refresh all folders, then fetches the roots
    /// for the allowed types and replaces the stored list. Unlike InitAsync, exceptions here
    /// propagate to the caller.
    /// </summary>
    private async Task RefreshRootFolderAsync()
    {
        Cancel();
        if(cancellationTokenSource.IsCancellationRequested)
        {
            return;
        }

        //Refresh all folders
        await libraryFolderLoadManager
            .RefreshFoldersAsync(cancellationTokenSource.Token)
            .ConfigureAwait(false);

        //Get all the top folders to rebuild the tree
        var foldersResult = await
            libraryFolderLoadManager
                .GetRootFoldersByTypeAsync(allowedFolderTypes,
                    cancellationTokenSource.Token)
                .ConfigureAwait(false);

        rootFolders.Clear();
        rootFolders.AddRange(foldersResult);
        filteredRootFoldersCache = null;

        OnPropertyChanged(nameof(RootFolders));
    }

    /// <summary>
    /// Always reloads the full root list through RefreshRootFolderAsync.
    /// </summary>
    public async Task RefreshFolderAsync(IPreviewFolder? folder, CancellationToken ct)
    {
        await RefreshRootFolderAsync().ConfigureAwait(false);
    }

    public async Task ImportFromFileAsync(IList<FileLoadResult>? files)
    {
        try
        {
            ShowLoading();
            await Task.Delay(200).ConfigureAwait(false);

            if(files == null)
            {
                logger.Warn("Folder import with empty files does not work.");
                return;
            }

            if(CurrentSelectedFolder == null)
            {
                logger.Warn("No folder selected - cannot import folder files.");
                return;
            }

            if(Root is not IModalStackProviderAndMainViewModel mainViewModel)
            {
                logger.Warn("Root is not a main view model - no folder import possible");
                return;
            }

            // The uploaded files are handed to the main view model before the import command runs.
            mainViewModel.AddUploadedFiles(files);
            var command = ServiceLocator.ObjectFactory.Create<ImportFolderFromFileCommand>();
            var commandResult = await command.ExecuteAsync(
                    new ImportFromFileCommandParameters(CurrentSelectedFolder.Oid, CurrentSelectedFolder.FolderTypeClass,
                        this, mainViewModel, true),
                    RamphastosCancellationToken)
                .ConfigureAwait(false);
            // Runs in the background and is not awaited. It reloads the roots, waits two seconds
            // and reselects the folder, so the toast and the end of loading come before the tree
            // is refreshed.
            _ = Task.Run(async () =>
            {
                await RefreshRootFolderAsync();
                await Task.Delay(TimeSpan.FromSeconds(2));
                await SetFolderAsync(CurrentSelectedFolder);
            });
            // A failed result shows the command's message as a warning. Success shows the
            // command's display name.
            if(!commandResult.Success)
            {
                CreateToastr(commandResult.Message, LiteralsResx.WARNING,
                    ToastModel.ToastrTypeEnum.ToastColibri, ToastModel.ToastrMessageTypeEnum.ToastWarning, null);
            }
            else
            {
                CreateToastr(command.DisplayName, LiteralsResx.Success,
                    ToastModel.ToastrTypeEnum.ToastColibri, ToastModel.ToastrMessageTypeEnum.ToastSuccess, null);
            }
        }
        catch(Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.Library,
                nameof(ImportFromFileAsync));
        }
        finally
        {
            ShowNotLoading();
        }
    }

    public async Task<FileLoadResult> ExportToFileAsync()
    {
        try
        {
            ShowLoading();
            await Task.Delay(200).ConfigureAwait(false);

            if(CurrentSelectedFolder == null)
            {
                logger.Warn("No folder selected - cannot export folder files.");
                return FileLoadResult.None;
            }

            // Export needs the root to be the main view model, which later hands out the produced
            // file.
            INodeObject? webEntryViewModel = Root;
            if(webEntryViewModel as IMainViewModel == null)
            {
                logger.Warn("Root is not a main view model - no folder export possible");
                return FileLoadResult.None;
            }

            var command = ServiceLocator.ObjectFactory.Create<ExportFolderToFileCommand>();
            var commandResult = await command.ExecuteAsync(
                    new ExportToFileCommandParameters([CurrentSelectedFolder.GetUnderLyingFolderPartiallyLoaded()],
                        CurrentSelectedFolder.FolderTypeClass, (IMainViewModel)webEntryViewModel, true),
                        RamphastosCancellationToken)
                .ConfigureAwait(false);
            if(!commandResult.Success)
            {
                CreateToastr(commandResult.Message, LiteralsResx.WARNING,
                    ToastModel.ToastrTypeEnum.ToastColibri, ToastModel.ToastrMessageTypeEnum.ToastWarning, null);
            }
            else
            {
                CreateToastr(command.DisplayName, LiteralsResx.Success,
                    ToastModel.ToastrTypeEnum.ToastColibri, ToastModel.ToastrMessageTypeEnum.ToastSuccess, null);
            }

            // The file is taken from the main view model whether or not the command succeeded, and
            // the toast reports the outcome. Any exception yields FileLoadResult.None instead.
            return ((IMainViewModel)webEntryViewModel).TakeDownloadFile();
        }
        catch(Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.Library,
                nameof(ExportToFileAsync));
            return FileLoadResult.None;
        }
        finally
        {
            ShowNotLoading();
        }
    }

    /// <summary>
    /// The event is raised only while the current source is not cancelled, and subscribers receive
    /// that source's token.
    /// </summary>
    private void OnSelectFolder(SelectedFolderEventArgs e)
    {
        if(!cancellationTokenSource.IsCancellationRequested)
        {
            SelectFolderChanged?.Invoke(this, e, cancellationTokenSource.Token);
        }
    }

    /// <summary>
    /// Loads the roots for allowedFolderTypes after cancelling earlier work. A null result keeps
    /// the current roots, though the change is still announced. Cancellation and other exceptions
    /// are logged rather than thrown, and Loading is reset in every case.
    /// </summary>
    private async Task InitAsync()
    {
        try
        {
            Loading = true;
            logger.Debug("Updating AllowedFolderTypes.");

            Cancel();

            if(!cancellationTokenSource.IsCancellationRequested)
            {
                var folders = await libraryFolderLoadManager
                    .GetRootFoldersByTypeAsync(allowedFolderTypes, cancellationTokenSource.Token)
                    .ConfigureAwait(false);

                if(folders != null)
                {
                    rootFolders.Clear();
                    rootFolders.AddRange(folders);
                    filteredRootFoldersCache = null;
                }

                OnPropertyChanged(nameof(RootFolders));
            }
        }
        catch(OperationCanceledException)
        {
            logger.Debug("A task was cancelled.");
        }
        catch(Exception e)
        {
            logger.Error("Exception while trying to initialize.", e);
        }
        finally
        {
            Loading = false;
        }
    }

    /// <summary>
    /// Resolves an Oid to a folder, stores it as SelectedFolder and raises SelectFolderChanged with
    /// its display path.
    /// </summary>
    private async Task SelectFolderAsync(Guid folderOid, CancellationToken cancellationToken)
    {
        // With no roots loaded, the tree is refreshed first. That refresh cancels and replaces the
        // token source, so the token is switched to the new one. Otherwise the passed token, now
        // cancelled, would end the selection below.
        if(RootFolders.Count == 0)
        {
            await RefreshRootFolderAsync().ConfigureAwait(false);
            cancellationToken = cancellationTokenSource.Token;
        }

        string selectedFolderPath;

        var selectedRootFolders = RootFolders.FirstOrDefault(i
            => i.Oid == folderOid);
        // A root selected directly uses its name as the path and needs no tree search.
        if(selectedRootFolders != null)
        {
            SelectedFolder = selectedRootFolders;
            selectedFolderPath = SelectedFolder.Name;
            OnSelectFolder(new SelectedFolderEventArgs
            {
                SelectedFolder = selectedRootFolders.GetUnderLyingFolderPartiallyLoaded(),
                ColibriModule = colibriModule,
                SelectedFolderPath = selectedFolderPath
            });
            OnPropertyChanged(nameof(RootFolders));
            return;
        }

        // Other folders are searched in the loaded tree, and a miss throws. If cancellation
        // arrives during the search, the selection is dropped without raising the event.
        var currentlySelectedFolder =
            await libraryFolderLoadManager.FindFolderInTreeAsync(folderOid, RamphastosCancellationToken)
                .ConfigureAwait(false);
        if(currentlySelectedFolder == null)
        {
            throw new Exception("Could not load folder " + folderOid + ".");
        }

        if(cancellationToken.IsCancellationRequested)
        {
            return;
        }

        SelectedFolder = currentlySelectedFolder;
        // The path of a nested folder is built by the load manager.
        selectedFolderPath = await libraryFolderLoadManager.GetFolderPathAsync(SelectedFolder).ConfigureAwait(false);
        OnSelectFolder(new SelectedFolderEventArgs
        {
            SelectedFolder = currentlySelectedFolder.GetUnderLyingFolderPartiallyLoaded(),
            ColibriModule = colibriModule,
            SelectedFolderPath = selectedFolderPath
        });

        OnPropertyChanged(nameof(RootFolders));
    }

    private ImprovedObservableCollection<MenuNode>? contextMenuItems;

    /// <summary>
    /// Command backing fields. Each is created on first access of its property through
    /// CreateCommand and reused afterwards.
    /// </summary>
    private RamphastosVoidCommand? updateContextMenuCommand;
    private RamphastosCommand? executeContextMenuCommand;
    private RamphastosParameterCommand<List<string>>? selectFolderCommand;
    private RamphastosParameterCommand<List<string>>? openTreeCommand;
    private RamphastosParameterCommand<List<string>>? closeTreeCommand;
    private RamphastosVoidCommand? javascriptReadyCommand;

    /// <summary>
    /// Replaced by InitContextMenu on each context menu update.
    /// </summary>
    public ImprovedObservableCollection<MenuNode>? ContextMenuItems
    {
        get => contextMenuItems;
        set => SetValue(ref contextMenuItems, value);
    }

    internal void ExecuteContextMenuCommandItem(string itemId)
    {
        try
        {
            // No context menu action starts while the current token source is cancelled.
            if(!cancellationTokenSource.IsCancellationRequested)
            {
                // Runs the context menu action in the background so the command returns at once.
                // StartNew with an async lambda yields a nested task that is not awaited, so
                // failures inside it are shown by the continuation, not the catch below.
                var task = Task.Factory.StartNew(
                    async () => await folderNavigationContextMenuUiService.ExecuteContextMenuCommandsAsync(
                        itemId,
                        RamphastosMessageBox,
                        this,
                        Root as IModalStackProviderAndMainViewModel, this, cancellationTokenSource.Token)
                        .ConfigureAwait(true), cancellationTokenSource.Token);
                task.Unwrap().ContinueWith(t => ShowErrorAndLogDetails(logger, t.Exception!.GetBaseException(),
                    ColibriModule.ColibriModuleEnum.Library, nameof(ExecuteContextMenuCommandItem)), TaskContinuationOptions.OnlyOnFaulted);
            }
        }
        catch(OperationCanceledException)
        {
        }
        catch(Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.Library,
                nameof(ExecuteContextMenuCommandItem));
        }
    }

    /// <summary>
    /// Task.Delay with zero time throws when the token is already cancelled, so a superseded
    /// selection does not overwrite SelectedFolderPath. Null arguments clear the path.
    /// </summary>
    private async Task OnFolderSelectedHandlerAsync(object? sender,
        SelectedFolderEventArgs? args, CancellationToken cancellationToken)
    {
        await Task.Delay(0, cancellationToken).ConfigureAwait(false);
        SelectedFolderPath = args?.SelectedFolderPath;
    }

    /// <summary>
    /// Without a selection the menu is emptied. Otherwise the service builds a branch for the
    /// selected folder, and only that branch's sub-items become the menu entries.
    /// </summary>
    private void InitContextMenu()
    {
        if(SelectedFolder == null)
        {
            ContextMenuItems = new ImprovedObservableCollection<MenuNode>();
            return;
        }

        var FolderMainBranch = folderNavigationContextMenuUiService.InitContextMenu(
            Root as IModalStackProviderAndMainViewModel,
            SelectedFolder.GetUnderLyingFolderPartiallyLoaded(), RamphastosMessageBox, this,
            Root as IModalStackProvider, this);

        ContextMenuItems = new ImprovedObservableCollection<MenuNode>(
            FolderMainBranch.SubItems.ToList());
    }

    /// <summary>
    /// Groups the folders loaded from settings by parent Oid, leaving out those without a parent,
    /// and attaches them under the in-memory roots. Errors are shown and logged rather than thrown.
    /// </summary>
    private void SyncFoldersLoadedFromSettings(IList<LibraryFolder> folders)
    {
        try
        {
            var foldersByParentOid = folders
                .Where(i => i.ParentFolderOid != null)
                .GroupBy(f => f.ParentFolderOid)
                .ToDictionary(p => p.Key, p => p.ToList());
            foreach(var folder in RootFolders)
            {
                SyncChildFoldersLoadedFromSettings(folder, foldersByParentOid);
            }

            OnPropertyChanged(nameof(RootFolders));
        }
        catch(Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.Library,
                nameof(SyncFoldersLoadedFromSettings));
        }
    }

    /// <summary>
    /// Children are added only when a folder has none yet, so existing children are kept and not
    /// duplicated. The recursion then descends into every child, including those just added.
    /// Example: root R without children, loaded A (parent R) and B (parent A): R receives A, then A
    /// receives B.
    /// </summary>
    private void SyncChildFoldersLoadedFromSettings(LibraryFolder folder,
        Dictionary<Guid?, List<LibraryFolder>> foldersByParentOid)
    {
        if(foldersByParentOid.ContainsKey(folder.Oid) && folder.RealChildFolders.Count == 0)
        {
            foreach(var child in foldersByParentOid[folder.Oid])
            {
                folder.RealChildFolders.Add(child);
            }
        }

        foreach(var childFolder in folder.RealChildFolders)
        {
            SyncChildFoldersLoadedFromSettings(childFolder, foldersByParentOid);
        }
    }
}
