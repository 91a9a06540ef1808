/*
 * Drives a screen that converts brand data from one chosen Brand folder into another. The user
 * picks a source and a target through a modal library dialog. Each pick is reloaded, type-checked
 * and stored along with its path, and together with IsConverting these decide CanConvert.
 * ConvertAsync first checks the user's default folder access group. It then hands both folder
 * Oids, the dry-run flag and default settings to ClassicBrandConversionUiService, which reports
 * through the shared LogViewModel and a Progress callback. Cancel acts on the same shared
 * cancellation token source.
 */
using System;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tuples.BrandAndDesign;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Synchronization;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ConversionTools.ClassicBrandConversion.Services;
using Selratia.Ui.ImportExport.Parent.ViewModels;
using Selratia.Ui.Interfaces;
using ObriLin.Core.Commands;

namespace Selratia.Ui.ConversionTools.ClassicBrandConversion.ViewModels;

public class ClassicBrandConversionViewModel : ColibriViewModel, IDisposable
{
    private readonly IColibriLogger logger;
    private readonly ILibraryUiService libraryUiService;
    private readonly IDataBrowserBizService dataBrowserBizService;
    private readonly ClassicBrandConversionUiService classicBrandConversionUiService;
    private readonly IFolderRepository folderRepository;
    private readonly IObjectFactory objectFactory;
    /// <summary>
    /// Created in the constructor, so Progress&lt;T&gt; posts each report to the synchronization
    /// context that was current at that moment, or to the thread pool if there was none.
    /// </summary>
    private readonly Progress<Domain.ProgressInformation> progress;
    /// <summary>
    /// Shared by all commands: both token properties below read from it, and Cancel and Dispose act
    /// on it.
    /// </summary>
    private readonly SelratiaCancellationTokenSource selratiaCancellationTokenSource = new();
    /// <summary>
    /// Serializes progress updates and log appends, which can arrive from progress callbacks and
    /// from continuations resumed after ConfigureAwait(false).
    /// </summary>
    private readonly LockObject lockProgressObject = new();
    
    /// <summary>
    /// Set only by OnFolderSelectedAsync after a successful Brand check and cleared by
    /// InitializeAsync; null means no choice yet and keeps CanConvert false.
    /// </summary>
    private Folder brandSourceFolder;
    private Folder brandTargetFolder;
    private LogViewModel logViewModel;
    private string brandSourceFolderPath;
    private string brandTargetFolderPath;
    private bool isConverting;
    private bool dryRunActive;

    public ClassicBrandConversionViewModel(IColibriLogger logger,
        ILibraryUiService libraryUiService,
        IDataBrowserBizService dataBrowserBizService,
        LogViewModel myLogViewModel,
        IFolderRepository folderRepository,
        ClassicBrandConversionUiService classicBrandConversionUiService,
        IObjectFactory objectFactory)
    {
        this.logger = logger;
        this.libraryUiService = libraryUiService;
        this.dataBrowserBizService = dataBrowserBizService;
        LogViewModel = myLogViewModel;
        this.folderRepository = folderRepository;
        this.classicBrandConversionUiService = classicBrandConversionUiService;
        this.objectFactory = objectFactory;
        LogViewModel.ProgressBarEnabled = true;
        progress = new Progress<Domain.ProgressInformation>(UpdateProgress);
        LogViewModel.ItemName = Domain.Localization.CustomizedLiterals.Brands;
    }

    /// <summary>
    /// Used for the loading-animation wait and the folder dialog; it reads the token from the inner
    /// CancellationTokenSource, while Token reads it from the wrapper directly.
    /// </summary>
    private System.Threading.CancellationToken CancellationToken => selratiaCancellationTokenSource.CancellationTokenSource.Token;

    public LogViewModel LogViewModel
    {
        get => logViewModel;
        private set => SetValue(ref logViewModel, value);
    }

    public string BrandSourceFolderPath
    {
        get => brandSourceFolderPath;
        private set => SetValue(ref brandSourceFolderPath, value);
    }

    public string BrandTargetFolderPath
    {
        get => brandTargetFolderPath;
        private set => SetValue(ref brandTargetFolderPath, value);
    }

    public bool IsConverting
    {
        get => isConverting;
        private set
        {
            SetValue(ref isConverting, value);
            // CanConvert is computed, so its change must be raised here by hand; otherwise a bound
            // convert control would not update when a run starts or ends.
            OnPropertyChanged(nameof(CanConvert));
        }
    }

    public bool DryRunActive
    {
        get => dryRunActive;
        set => SetValue(ref dryRunActive, value);
    }

    /// <summary>
    /// Example: source chosen and target null gives false; both chosen with a run in progress also
    /// gives false, until the finally block in ConvertAsync resets IsConverting.
    /// </summary>
    public bool CanConvert => brandSourceFolder != null && brandTargetFolder != null && !IsConverting;
    /// <summary>
    /// Passed to the conversion itself, to the folder load and to the folder path lookup.
    /// </summary>
    private System.Threading.CancellationToken Token => selratiaCancellationTokenSource.Token;

    /// <summary>
    /// Creates a new IUserState on each call; a Guid.Empty result from
    /// GetFolderAccessDefaultGroupOid counts as no default group configured.
    /// </summary>
    private bool HasFolderAccessGroupOidSet()
    {
        IUserState userState = objectFactory.Create<IUserState>();        
        bool hasFolderAccessGroup = !userState.GetFolderAccessDefaultGroupOid(logger).Equals(Guid.Empty);
        return hasFolderAccessGroup;
    }

    [RamphastosCommand]
    public async Task SelectSourceBrandFolderAsync()
    {
        await SleepService.WaitForLoadingAnimationAsync(CancellationToken).ConfigureAwait(false);
        // Only Brand folders are offered, and the callback passes the source-side setters to
        // OnFolderSelectedAsync, so one handler serves both pickers.
        await libraryUiService.SelectFolderFromModalLibraryAsync(this,
            (_, e) => OnFolderSelectedAsync(e, folder => brandSourceFolder = folder, path =>
                BrandSourceFolderPath = path
            ), [FolderType.Brand], null, CancellationToken).ConfigureAwait(false);
    }

    [RamphastosCommand]
    public async Task SelectTargetBrandFolderAsync()
    {
        await SleepService.WaitForLoadingAnimationAsync(CancellationToken).ConfigureAwait(false);
        // Same flow as the source picker, but the setters write the target folder and target path.
        await libraryUiService.SelectFolderFromModalLibraryAsync(this,
            (_, e) => OnFolderSelectedAsync(e, folder => brandTargetFolder = folder, path =>
                BrandTargetFolderPath = path
            ), [FolderType.Brand], null, CancellationToken).ConfigureAwait(false);
    }

    [RamphastosCommand]
    public async Task ConvertAsync()
    {
        try
        {
            // The log is cleared first, so when the access group is missing only its error lines
            // are visible.
            LogViewModel.ClearLog();
            // Returns before IsConverting is set; the finally block still runs and sets it to
            // false, which it already is.
            if(!HasFolderAccessGroupOidSet())
            {
                UpdateProtocol($"{LiteralsResx.ERROR}");
                UpdateProtocol($"{Environment.NewLine}{LiteralsResx.MissingFolderAccessDefaultGroup}");
                return;
            }
            
            IsConverting = true;
            // GetSettings returns a fresh default instance on each run.
            ClassicBrandConversionSettings classicBrandConversionSettings = GetSettings();
            // Both folders must already be set, as CanConvert requires; a null folder here would
            // throw and land in the general catch below.
            await classicBrandConversionUiService.ConvertBrandsInFoldersRecursivelyAsync(
                brandSourceFolder.Oid,
                brandTargetFolder.Oid,
                DryRunActive,
                classicBrandConversionSettings,
                LogViewModel,
                progress,
                Token).ConfigureAwait(false);
            UpdateProtocol($"{Environment.NewLine}{LiteralsResx.DONE}");
        }
        catch (OperationCanceledException exception)
        {
            // A cancelled run is only logged at debug level, so no error dialog and no DONE line
            // appear.
            logger.Debug("Migration was cancelled.", exception);
        }
        catch (Exception exception)
        {
            ShowErrorAndLogDetails(logger, exception, ColibriModule.ColibriModuleEnum.ImportExport, nameof(ConvertAsync));
        }
        finally
        {
            // Runs on success, cancellation and failure alike, which lets CanConvert turn true
            // again.
            IsConverting = false;
        }
    }

    [RamphastosCommand]
    public void Cancel()
    {
        try
        {
            // Cancellation goes through RecreateToken on the shared source; any exception from it
            // is shown to the user rather than thrown to the view.
            selratiaCancellationTokenSource.RecreateToken();
        }
        catch (Exception exception)
        {
            ShowErrorAndLogDetails(logger, exception, ColibriModule.ColibriModuleEnum.ImportExport, nameof(Cancel));
        }
    }

    public Task InitializeAsync()
    {
        // Clears both selections, so CanConvert is false until folders are picked again; the path
        // strings are only re-announced here, not reset.
        brandSourceFolder = null;
        brandTargetFolder = null;
        OnPropertyChanged(nameof(BrandSourceFolderPath));
        OnPropertyChanged(nameof(BrandTargetFolderPath));
        return Task.CompletedTask;
    }

    private ClassicBrandConversionSettings GetSettings()
    {
        ClassicBrandConversionSettings classicBrandConversionSettings = new();
        return classicBrandConversionSettings;
    }

    public void Dispose() =>
        selratiaCancellationTokenSource.Dispose();

    /// <summary>
    /// Shared handler for both pickers: the two delegates decide whether the source fields or the
    /// target fields receive the folder and its path.
    /// </summary>
    private async Task OnFolderSelectedAsync(FolderSelectedEventArgs folderSelectedEventArgs, Action<Folder> folderSetAction, Action<string> folderPathSetAction)
    {
        try
        {
            if (folderSelectedEventArgs.Folder == null)
            {
                UpdateProtocol(LiteralsResx.NO_FOLDER_SELECTED);
                return;
            }

            // The folder is reloaded by Oid rather than taken from the event; the as-cast yields
            // null if the loaded element is not a Folder.
            Folder selectedFolder = await LoadFolderAsync(folderSelectedEventArgs.Folder.Oid).ConfigureAwait(false);
            if (selectedFolder == null)
            {
                UpdateProtocol(LiteralsResx.NO_FOLDER_SELECTED);
                return;
            }
            // The folder is stored before the path lookup runs; if the lookup throws, the folder
            // stays set but its displayed path does not change.
            if (selectedFolder.FolderTypeClass == FolderType.Brand)
            {
                folderSetAction(selectedFolder);
                string selectedFolderPath = await folderRepository.GetFolderPathAsync(selectedFolder.Oid, Token).ConfigureAwait(false);
                folderPathSetAction(selectedFolderPath);
            }
            else
            {
                // A non-Brand folder is only logged at debug level; the previous selection and
                // CanConvert stay as they were.
                logger.Debug($"Wrong folder selected.");
                return;
            }

            LogViewModel.AppendToLog(string.Format(LiteralsResx.Folder0Selected, selectedFolder.Name), false);
            // Raised only after a successful pick, since the folder fields that CanConvert reads
            // raise no notifications of their own.
            OnPropertyChanged(nameof(CanConvert));
        }
        catch (Exception exception)
        {
            // Errors are logged and reported in the protocol instead of being rethrown, so the
            // dialog callback completes normally.
            logger.Error(exception);
            UpdateProtocol(LiteralsResx.ERROR);
        }
    }

    private void UpdateProgress(Domain.ProgressInformation progressInformation)
    {
        lock (lockProgressObject)
        {
            LogViewModel.UpdateProgress(progressInformation);
        }
    }

    private void UpdateProtocol(string status)
    {
        lock (lockProgressObject)
        {
            LogViewModel.AppendToLog(status, false);
        }
    }

    private async Task<Folder> LoadFolderAsync(Guid folderOid) =>
        await dataBrowserBizService.LoadElementAsync(typeof(Folder), folderOid, Token).ConfigureAwait(false) as Folder;
}
