/*
 * Backs a screen that finds standards, chooses replacement standards for them by color
 * rationalization, and writes those replacements onto designs. Search fills the shared
 * colorRationalizationItems list and the report grid through PerformSearchAndUpdateReportAsync.
 * Run loads the original standards, asks the biz service for prediction data and writes the chosen
 * replacements back into the same items and grid rows. Replace asks for confirmation, then
 * ReplaceActionAsync rewrites and saves designs, updates the replaced standards with the
 * destination folder and searches again. A one-slot semaphore keeps these commands from running at
 * the same time and drives the Loading flag, and Run and Replace work on what the last search left
 * in the shared items.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Events;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services.ColorRationalization;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Localization;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Search;
using Selratia.Domain.Tuples.ColorRationalization;
using Selratia.Domain.Tuples.KMeans;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ColorRationalization.Models;
using Selratia.Ui.Grid.GridOptionsProviders;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal.Models;
using Newtonsoft.Json;
using ObriLin.Core.Commands;
using ObriLin.Core.MessageBox;
using ObriLin.Core.Routing;
using ObriLin.Core.Serialization;
using static Selratia.Domain.Constants.ToastModel;

namespace Selratia.Ui.ColorRationalization.ViewModels;

[RamphastosRouting(Route)]
public class ColorRationalizationViewModel : ColibriViewModel, IRouting, IWindowName
{
    /// <summary>
    /// Route segment used both by the routing attribute and by BuildRoute, so
    /// "main/colorrationalization/" is what GetRoute returns.
    /// </summary>
    public const string Route = "colorrationalization";
    
    /// <summary>
    /// One-slot gate that lets only one folder, search, run or replace operation hold it at a time.
    /// Loading is derived from its count. The const below is a compile-time value, so declaring it
    /// after this field does not matter.
    /// </summary>
    private readonly SemaphoreSlim loadingSemaphoreSlim = new(LoadingSemaphoreCount, LoadingSemaphoreCount);
    private const int LoadingSemaphoreCount = 1;
    
    private readonly IColibriLogger log;
    private readonly IColorRationalizationBizService colorRationalizationBizService;
    private readonly IStandardRepository standardRepository;
    private readonly ILibraryUiService libraryUiService;
    private readonly IObjectFactory objectFactory;

    #region Class private members

    /// <summary>
    /// Guid.Empty means no search folder is chosen, and the search then passes no folder filter.
    /// </summary>
    private Guid searchFolderOid = Guid.Empty;
    private string searchFolderName;
    /// <summary>
    /// Passed to the service that updates the replaced standards after a replace. It stays
    /// Guid.Empty until a destination folder is picked.
    /// </summary>
    private Guid destinationFolderOid = Guid.Empty;
    private string destinationFolderName;
    private string searchName;
    private List<SearchProperty> searchProperties;
    /// <summary>
    /// Kept equal to the number of checked entries in SearchProperties whenever the
    /// custom-properties dialog is confirmed.
    /// </summary>
    private int numOfCheckedSearchProperties;
    /// <summary>
    /// The three nullable rationalization inputs use null for "not specified". Run refuses to start
    /// only when all three are null.
    /// </summary>
    private int? numOfClusters;
    private double? deltaEToVirtualCentroid;
    private double? deltaEToReplacementStandard;
    /// <summary>
    /// Set by each search to the number of report rows. Replace compares it with
    /// NumberOfDistinctReplacementStandards to decide whether anything would change.
    /// </summary>
    private int numberOfStandardsToBeReplaced;
    private int numberOfDistinctReplacementStandards;
    /// <summary>
    /// Shared working set. It is replaced by each successful search, filled with replacement data
    /// by Run, and read by Replace.
    /// </summary>
    private IList<ColorRationalizationItem> colorRationalizationItems;
    private GenericGridViewModel<ColorRationalizationReportItem> colorRationalizationReportGridViewModel;
    /// <summary>
    /// Command fields start null and are created lazily by their properties on first access.
    /// </summary>
    private RamphastosVoidCommand? editSearchCustomPropertiesCommand;
    
    private RamphastosVoidCommand? addSearchFolderCommand;
    private RamphastosVoidCommand? addDestinationFolderCommand;
    
    private RamphastosVoidCommand? removeSearchFolderCommand;
    private RamphastosVoidCommand? removeDestinationFolderCommand;
    
    private RamphastosVoidCommand? searchCommand;

    private RamphastosVoidCommand? runColorRationalizationCommand;
    private RamphastosVoidCommand? replaceCommand;

    #endregion

    public ColorRationalizationViewModel(
        IColibriLogger log,
        IStandardRepository standardRepository,
        ILibraryUiService libraryUiService,
        IObjectFactory objectFactory,
        IColorRationalizationBizService colorRationalizationBizService,
        ColorRationalizationReportItemGridOptionsProvider colorRationalizationReportItemGridOptionsProvider)
    {
        this.log = log;
        this.standardRepository = standardRepository;
        this.libraryUiService = libraryUiService;
        // The report grid is built once, here, from the provider's options. Later searches and
        // runs only change the rows in its Options.data collection.
        WatchPropertyChanges = false;
        ColorRationalizationReportGridViewModel = 
            new GenericGridViewModel<ColorRationalizationReportItem>
                (colorRationalizationReportItemGridOptionsProvider.GetGridOptions());

        this.objectFactory = objectFactory;
        this.colorRationalizationBizService = colorRationalizationBizService;
    }

    public static string BuildRoute() => $"main/{Route}/";
    public string GetRoute() => BuildRoute();

    public string TryGetName()
        => LiteralsResx.ColorRationalization;

    #region Utility properties

    /// <summary>
    /// True while some operation holds the semaphore. For example, the idle count is 1 (1 &lt; 1 is
    /// false), and after WaitAsync takes the slot the count is 0 (0 &lt; 1 is true).
    /// </summary>
    public bool Loading
        => loadingSemaphoreSlim.CurrentCount < LoadingSemaphoreCount;

    #endregion

    #region Public properties

    [RamphastosWatchOnClient]
    public Guid SearchFolderOid
    {
        get => searchFolderOid;
        set => SetValue(ref searchFolderOid, value);
    }

    [RamphastosWatchOnClient]
    public string SearchFolderName
    {
        get => searchFolderName;
        set => SetValue(ref searchFolderName, value);
    }
    
    [RamphastosWatchOnClient]
    public Guid DestinationFolderOid
    {
        get => destinationFolderOid;
        private set => SetValue(ref destinationFolderOid, value);
    }

    [RamphastosWatchOnClient]
    public string DestinationFolderName
    {
        get => destinationFolderName;
        private set => SetValue(ref destinationFolderName, value);
    }

    [RamphastosWatchOnClient]
    public string SearchName
    {
        get => searchName;
        set => SetValue(ref searchName, value);
    }

    [RamphastosWatchOnClient]
    public List<SearchProperty> SearchProperties
    {
        get => searchProperties;
        set => SetValue(ref searchProperties, value);
    }

    [RamphastosWatchOnClient]
    public int NumOfCheckedSearchProperties
    {
        get => numOfCheckedSearchProperties;
        private set
        {
            // Guards the count against negatives. The only caller counts checked items and falls
            // back to 0, so it never passes a negative value.
            if (value < 0) throw new ArgumentOutOfRangeException(nameof(value));

            SetValue(ref numOfCheckedSearchProperties, value);
        }
    }

    [RamphastosWatchOnClient]
    public int? NumOfClusters
    {
        get => numOfClusters;
        set => SetValue(ref numOfClusters, value);
    }

    [RamphastosWatchOnClient]
    public double? DeltaEToVirtualCentroid
    {
        get => deltaEToVirtualCentroid;
        set => SetValue(ref deltaEToVirtualCentroid, value);
    }

    [RamphastosWatchOnClient]
    public double? DeltaEToReplacementStandard
    {
        get => deltaEToReplacementStandard;
        set => SetValue(ref deltaEToReplacementStandard, value);
    }

    [RamphastosWatchOnClient]
    public int NumberOfStandardsToBeReplaced
    {
        get => numberOfStandardsToBeReplaced;
        private set => SetValue(ref numberOfStandardsToBeReplaced, value);
    }

    [RamphastosWatchOnClient]
    public int NumberOfDistinctReplacementStandards
    {
        get => numberOfDistinctReplacementStandards;
        private set => SetValue(ref numberOfDistinctReplacementStandards, value);
    }

    [RamphastosWatchOnClient]
    public IList<ColorRationalizationItem> ColorRationalizationItems
    {
        get => colorRationalizationItems;
        set => SetValue(ref colorRationalizationItems, value);
    }

    public GenericGridViewModel<ColorRationalizationReportItem> ColorRationalizationReportGridViewModel
    {
        get => colorRationalizationReportGridViewModel;
        private set => SetValue(ref colorRationalizationReportGridViewModel, value);
    }

    #endregion

    #region Commands

    /// <summary>
    /// Opens a modal editor seeded with the current search properties. When the user confirms, the
    /// edited list replaces SearchProperties and the checked count is recomputed.
    /// </summary>
    public RamphastosVoidCommand EditSearchCustomPropertiesCommand
        => editSearchCustomPropertiesCommand ??= CreateCommand(ref editSearchCustomPropertiesCommand, async () =>
        {
            var editViewModel = objectFactory.Create<EditSearchCustomPropertiesForColorRationalizationViewModel>();
            // Passes the backing field, so the editor starts from whatever the last confirmed edit
            // or initial state left, possibly null.
            await editViewModel.InitializeAsync(searchProperties)
                .ConfigureAwait(false);

            bool OkHandler()
            {
                SearchProperties = editViewModel.GetSearchProperties();
                // A null property list counts as zero checked properties, which keeps the setter's
                // non-negative rule.
                NumOfCheckedSearchProperties = SearchProperties?.Count(sp => sp.IsChecked) ?? 0;

                return true;
            }

            PushModalDialog(LiteralsResx.EditCustomProperties, editViewModel,
                LiteralsResx.OK, OkHandler,
                ModalDialogSize.Medium);
        }, nameof(EditSearchCustomPropertiesCommand));
    
    
    public RamphastosVoidCommand AddSearchFolderCommand
        => addSearchFolderCommand ??= CreateCommand(ref addSearchFolderCommand, async () =>
        {
            var waitSuccess = false;
            try
            {
                // The timeout of -1 waits without limit, so the wait can end only by taking the
                // slot or by cancellation. waitSuccess stays false if cancellation throws, and the
                // finally block then skips Release, because releasing a slot never taken would
                // push the count above its maximum of 1.
                waitSuccess = await loadingSemaphoreSlim.WaitAsync(-1, RamphastosCancellationToken)
                    .ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));
                
                // Opens the library picker limited to standard folders.
                // OnFolderSelectedToAddNewAsync stores the picked folder as the search folder.
                await libraryUiService.SelectFolderFromModalLibraryAsync(this, OnFolderSelectedToAddNewAsync,
                        [FolderType.Standard],
                        null,
                        RamphastosCancellationToken)
                    .ConfigureAwait(false);
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is expected when the view's token is cancelled, so it is only
                // logged at debug level and no error is shown.
                log.Debug(ex);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.ColormatchAdministration, nameof(AddSearchFolderCommand));
            }
            finally
            {
                if (waitSuccess) loadingSemaphoreSlim.Release();
                OnPropertyChanged(nameof(Loading));
            }
        }, nameof(AddSearchFolderCommand));

    public RamphastosVoidCommand AddDestinationFolderCommand
        => addDestinationFolderCommand ??= CreateCommand(ref addDestinationFolderCommand, async () =>
        {
            var waitSuccess = false;
            try
            {
                waitSuccess = await loadingSemaphoreSlim.WaitAsync(-1, RamphastosCancellationToken)
                    .ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));
                
                // Same flow as AddSearchFolderCommand, but the callback stores the choice as the
                // destination folder.
                await libraryUiService.SelectFolderFromModalLibraryAsync(this, OnFolderSelectedToAddDestinationAsync,
                        [FolderType.Standard],
                        null,
                        RamphastosCancellationToken)
                    .ConfigureAwait(false);
            }
            catch (OperationCanceledException ex)
            {
                log.Debug(ex);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.ColormatchAdministration, nameof(AddDestinationFolderCommand));
            }
            finally
            {
                if (waitSuccess) loadingSemaphoreSlim.Release();
                OnPropertyChanged(nameof(Loading));
            }
        }, nameof(AddDestinationFolderCommand));


    public RamphastosVoidCommand RemoveSearchFolderCommand
        => removeSearchFolderCommand ??= CreateCommand(ref removeSearchFolderCommand, async () =>
        {
            var waitSuccess = false;
            try
            {
                if (SearchFolderOid == Guid.Empty)
                {
                    CreateToastr(LiteralsResx.NoFolderToRemove, LiteralsResx.Info, 
                        ToastrTypeEnum.Toast, ToastrMessageTypeEnum.ToastWarning);
                }
                waitSuccess = await loadingSemaphoreSlim.WaitAsync(-1, RamphastosCancellationToken)
                    .ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));
                
                // The folder is cleared only later, in RemoveSearchFolderAction, when the user
                // answers Yes.
                RamphastosMessageBox.Show(LiteralsResx.DoYouWantToRemoveThisFolder, LiteralsResx.REMOVE, 
                    MessageBoxButtons.YesNoCancel, RemoveSearchFolderAction);
            }
            catch (OperationCanceledException ex)
            {
                log.Debug(ex);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.ColormatchAdministration, nameof(RemoveSearchFolderCommand));
            }
            finally
            {
                if (waitSuccess) loadingSemaphoreSlim.Release();
                OnPropertyChanged(nameof(Loading));
            }
        }, nameof(RemoveSearchFolderCommand));

    public RamphastosVoidCommand RemoveDestinationFolderCommand
        => removeDestinationFolderCommand ??= CreateCommand(ref removeDestinationFolderCommand, async () =>
        {
            var waitSuccess = false;
            try
            {
                if (SearchFolderOid == Guid.Empty)
                {
                    CreateToastr(LiteralsResx.NoFolderToRemove, LiteralsResx.Info, 
                        ToastrTypeEnum.Toast, ToastrMessageTypeEnum.ToastWarning);
                }
                waitSuccess = await loadingSemaphoreSlim.WaitAsync(-1, RamphastosCancellationToken)
                    .ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));
                
                // The clearing happens in RemoveDestinationFolderAction, and only on a Yes answer.
                RamphastosMessageBox.Show(LiteralsResx.DoYouWantToRemoveThisFolder, LiteralsResx.REMOVE, 
                    MessageBoxButtons.YesNoCancel, RemoveDestinationFolderAction);
            }
            catch (OperationCanceledException ex)
            {
                log.Debug(ex);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.ColormatchAdministration, nameof(RemoveDestinationFolderCommand));
            }
            finally
            {
                if (waitSuccess) loadingSemaphoreSlim.Release();
                OnPropertyChanged(nameof(Loading));
            }
        }, nameof(RemoveDestinationFolderCommand));

    /// <summary>
    /// Runs a search under the semaphore. Every failure, cancellation included, goes through the
    /// shared error display.
    /// </summary>
    public RamphastosVoidCommand SearchCommand
        => searchCommand ??= CreateCommand(ref searchCommand, async () =>
        {
            var waitSuccess = false;
            try
            {
                waitSuccess = await loadingSemaphoreSlim.WaitAsync(-1, RamphastosCancellationToken)
                    .ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));
                
                // The helper does not take the semaphore itself, and SemaphoreSlim is not
                // reentrant. That lets it run here and inside ReplaceActionAsync while the caller
                // already holds the slot.
                await PerformSearchAndUpdateReportAsync().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.ColormatchAdministration, nameof(SearchCommand));
            }
            finally
            {
                if (waitSuccess) loadingSemaphoreSlim.Release();
                OnPropertyChanged(nameof(Loading));
            }
        }, nameof(SearchCommand));
    

    /// <summary>
    /// Chooses replacement standards for the current search results. It stops with a toast when no
    /// rationalization input is given, no original standards load, the cluster count exceeds the
    /// standards, or the service returns no predictions.
    /// </summary>
    public RamphastosVoidCommand RunColorRationalizationCommand
        => runColorRationalizationCommand ??= CreateCommand(ref runColorRationalizationCommand, async () =>
        {
            var waitSuccess = false;
            try
            {
                waitSuccess = await loadingSemaphoreSlim.WaitAsync(-1, RamphastosCancellationToken)
                    .ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));

                if (DeltaEToReplacementStandard is null && DeltaEToVirtualCentroid is null && NumOfClusters is null)
                {
                    CreateToastr(LiteralsResx.PleaseSpecifyDeltaE, 
                        LiteralsResx.CannotStartColorRationalization, 
                        ToastrTypeEnum.Toast, 
                        ToastrMessageTypeEnum.ToastError);
                    
                    return;
                }
                
                CreateToastr(LiteralsResx.StartingColorRationalization, LiteralsResx.Task, ToastrTypeEnum.Toast, ToastrMessageTypeEnum.ToastInfo);
                
                
                // Reloads the original standards by the oids held in the shared items, so the
                // items must come from an earlier successful search.
                var oridinalStandards = await standardRepository.GetByOidsAsync(
                        colorRationalizationItems.Select(i => 
                            i.OidOfOriginalStandard).ToList(),
                        forNavigation: false, RamphastosCancellationToken)
                    .ConfigureAwait(false);
                if (oridinalStandards.Count == 0)
                {
                    CreateToastr(string.Format(LiteralsResx.NoSamplesToReplace), 
                        LiteralsResx.NoSearchResults, 
                        ToastrTypeEnum.Toast, 
                        ToastrMessageTypeEnum.ToastWarning);
                    
                    return;
                }


                // Clustering cannot produce more groups than there are standards. For example,
                // NumOfClusters 10 with 6 loaded standards is rejected here, while 6 clusters with
                // 6 standards passes.
                if (NumOfClusters is not null && oridinalStandards.Count < NumOfClusters)
                {
                    CreateToastr(
                        string.Format(LiteralsResx.NumberOfClusters0CannotBeLargerThanNumberOf12, 
                            NumOfClusters,
                            CustomizedLiterals.Standards,
                            oridinalStandards.Count), 
                        LiteralsResx.ERROR, ToastrTypeEnum.Toast, ToastrMessageTypeEnum.ToastWarning);
                    
                    return;
                }

                // Every non-null input is forwarded, so a cluster count and delta E limits can be
                // combined in one request.
                var predictionData = colorRationalizationBizService.GetPredictionData(oridinalStandards, NumOfClusters, DeltaEToVirtualCentroid, DeltaEToReplacementStandard);
                if (predictionData is null || predictionData.Count == 0)
                {
                    CreateToastr(string.Format(LiteralsResx.CouldNotFindReplacement0, CustomizedLiterals.Standards),
                        LiteralsResx.ColorRationalizationWasNotSuccessful,
                        ToastrTypeEnum.Toast, ToastrMessageTypeEnum.ToastInfo);
                    
                    return;
                }
                
                // The service writes replacement data into the existing items. Those items are
                // then pushed into the grid rows, matched by original standard oid, so rows are
                // updated in place.
                colorRationalizationBizService.UpdateColorRationalizationItemsWithReplacementStandardInfo(predictionData, colorRationalizationItems);
                AddOrUpdateColorRationalizationReportItemsForUi(colorRationalizationItems, ColorRationalizationReportGridViewModel.Options.data);
                // The distinct replacement count is read from the length of the first prediction
                // entry's Distances array.
                NumberOfDistinctReplacementStandards = predictionData.First().Distances.Length;
            }
            catch (InvalidOperationException e)
            {
                CreateToastr(LiteralsResx.PleaseTryIncreasingDeltaE,
                    LiteralsResx.ColorRationalizationWasNotSuccessful,
                    ToastrTypeEnum.Toast, 
                    ToastrMessageTypeEnum.ToastError);
                
                log.Error(e.Message);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.ColormatchAdministration, nameof(RunColorRationalizationCommand));
            }
            finally
            {
                if (waitSuccess) loadingSemaphoreSlim.Release();
                OnPropertyChanged(nameof(Loading));
            }
        }, nameof(RunColorRationalizationCommand));


    /// <summary>
    /// Runs without the semaphore. It only checks the shared items and counters and then asks for
    /// confirmation, and the actual work in ReplaceActionAsync takes the semaphore itself.
    /// </summary>
    public RamphastosVoidCommand ReplaceCommand
        => replaceCommand ??= CreateCommand(ref replaceCommand, () =>
        {
            try
            {
                // With zero items there is nothing to change, and with one item the only candidate
                // replacement would be the standard itself.
                switch (colorRationalizationItems.Count)
                {
                    case 0:
                        CreateToastr("Nothing to replace.", "", ToastrTypeEnum.Toast, ToastrMessageTypeEnum.ToastWarning);
                        return;
                    case 1:
                        CreateToastr("A single standard will not be replaced by itself.", "", ToastrTypeEnum.Toast, ToastrMessageTypeEnum.ToastWarning);
                        return;
                }

                // A replacement oid that is null or Guid.Empty counts as "no replacement", so
                // Replace stops when no item has a real one.
                if (colorRationalizationItems.All(cri => cri.OidOfReplacementStandard.Equals(null) || cri.OidOfReplacementStandard.Equals(Guid.Empty)))
                {
                    CreateToastr("Nothing to replace.", "", ToastrTypeEnum.Toast, ToastrMessageTypeEnum.ToastWarning);
                    return;
                }

                // Equal counts mean the standards would not be reduced. For example, 12 standards
                // with 12 distinct replacements stops here, while 12 standards with 4 distinct
                // replacements goes on. A fresh search resets the distinct count to 0.
                if (NumberOfStandardsToBeReplaced == NumberOfDistinctReplacementStandards)
                {
                    CreateToastr("Nothing to replace.", "", ToastrTypeEnum.Toast, ToastrMessageTypeEnum.ToastWarning);
                    return;
                }

                // The Yes/No answer is passed to ReplaceActionAsync, which decides whether any
                // work is done.
                RamphastosMessageBox.Show(
                    "Are you sure you want to replace standards on designs? This operation is irreversible. Please, make sure you back up the database before you continue.",
                    LiteralsResx.REPLACE, MessageBoxButtons.YesNo, async button => await ReplaceActionAsync(button).ConfigureAwait(false));
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.ColormatchAdministration, nameof(ReplaceCommand));
            }

        }, nameof(ReplaceCommand));

    #endregion

    #region Event handlers
    
    /// <summary>
    /// Stores the folder picked in the library modal as the search folder. The awaited zero delay
    /// only lets the handler match the asynchronous callback signature.
    /// </summary>
    private async Task OnFolderSelectedToAddNewAsync(object? sender, FolderSelectedEventArgs folderSelectedEventArgs)
    {
        SearchFolderOid = folderSelectedEventArgs.Folder.Oid;
        SearchFolderName = folderSelectedEventArgs.Folder.Name;
        // Raises a change notification for the oid in addition to the one from the setter.
        OnPropertyChanged(nameof(SearchFolderOid));
        await Task.Delay(0).ConfigureAwait(false);
    }

    private async Task OnFolderSelectedToAddDestinationAsync(object? sender, FolderSelectedEventArgs folderSelectedEventArgs)
    {
        DestinationFolderOid = folderSelectedEventArgs.Folder.Oid;
        DestinationFolderName = folderSelectedEventArgs.Folder.Name;
        OnPropertyChanged(nameof(DestinationFolderOid));
        await Task.Delay(0).ConfigureAwait(false);
    }

    /// <summary>
    /// Runs as the confirmation callback. Any answer other than Yes, including Cancel, leaves the
    /// folder as it was, and a confirmed removal sets the oid back to Guid.Empty and the name to an
    /// empty string.
    /// </summary>
    private void RemoveSearchFolderAction(MessageBoxButton button)
    {
        try
        {
            if (button != MessageBoxButton.Yes) return;
            
            SearchFolderOid = Guid.Empty;
            SearchFolderName = "";
        }
        catch (Exception ex)
        {
            // Errors here are outside the command's try block, so they are logged and shown from
            // this method.
            log.Error("Error in RemoveSearchFolderAction", ex);
            RamphastosMessageBox.Show(LiteralsResx.ERROR, "", MessageBoxButtons.Ok);
        }
    }

    private void RemoveDestinationFolderAction(MessageBoxButton button)
    {
        try
        {
            if (button != MessageBoxButton.Yes) return;
            
            DestinationFolderOid = Guid.Empty;
            DestinationFolderName = "";
        }
        catch (Exception ex)
        {
            log.Error("Error in RemoveDestinationFolderAction", ex);
            RamphastosMessageBox.Show(LiteralsResx.ERROR, "", MessageBoxButtons.Ok);
        }
    }

    /// <summary>
    /// Performs the confirmed replacement in a fixed order: find the affected designs, load them,
    /// swap the standard oids on them, save them, and only then update the folder and status of the
    /// replaced standards. The report is then refreshed by searching again.
    /// </summary>
    private async Task ReplaceActionAsync(MessageBoxButton messageBoxButton)
    {
        var waitSuccess = false;
        try
        {
            // The slot is taken before the answer is checked, so a No answer also acquires and
            // releases the semaphore. The finally block restores Loading either way.
            waitSuccess = await loadingSemaphoreSlim.WaitAsync(-1, RamphastosCancellationToken)
                .ConfigureAwait(false);
            OnPropertyChanged(nameof(Loading));
            
            if (messageBoxButton != MessageBoxButton.Yes) return;

            // Stops with a warning if the items refer to no designs, or if none of the found oids
            // load. In both cases nothing has been changed yet.
            var oidsOfRelevantDesigns = colorRationalizationBizService.GetRelevantDesignOids(colorRationalizationItems);
            if (oidsOfRelevantDesigns.Count == 0)
            {
                CreateToastr("No designs found.", "", ToastrTypeEnum.Toast, ToastrMessageTypeEnum.ToastWarning);
                return;
            }

            var relevantDesigns = await colorRationalizationBizService.GetDesignsByOidsAsync(oidsOfRelevantDesigns,
                    RamphastosCancellationToken).ConfigureAwait(false);
            if (relevantDesigns.Count == 0)
            {
                CreateToastr("Could not load designs.", "", ToastrTypeEnum.Toast, ToastrMessageTypeEnum.ToastWarning);
                return;
            }
            
            await colorRationalizationBizService.ReplaceStandardOidsOnDesignsAsync(relevantDesigns,
                colorRationalizationItems, RamphastosCancellationToken).ConfigureAwait(false);

            // Saving comes after the in-memory oid swap, so designs are written to the database
            // only once every design has been updated.
            await colorRationalizationBizService.SaveDesignsAsync(relevantDesigns, RamphastosCancellationToken)
                .ConfigureAwait(false);

            // Uses the destination folder chosen in the UI, which is Guid.Empty if none was
            // picked.
            await colorRationalizationBizService.UpdateFolderAndStatusOfReplacedStandardsAsync(colorRationalizationItems, destinationFolderOid, RamphastosCancellationToken)
                .ConfigureAwait(false);
            
            CreateToastr("Successfully replaced standards on designs and saved to the database.",
                LiteralsResx.Success, ToastrTypeEnum.Toast, ToastrMessageTypeEnum.ToastSuccess);
            
            // The repeated search runs under the slot already held here. It rebuilds the items and
            // the grid from the database, so the report shows the state after replacement.
            await PerformSearchAndUpdateReportAsync().ConfigureAwait(false);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.ColormatchAdministration, nameof(ReplaceActionAsync));
        }
        finally
        {
            if (waitSuccess) loadingSemaphoreSlim.Release();
            OnPropertyChanged(nameof(Loading));
        }
    }
    
    #endregion
    
    #region Helper methods
    
    /// <summary>
    /// Merges items into the report rows using the original standard oid as the key. A matching row
    /// has its fields overwritten, and an item with no matching row gets a new row appended.
    /// </summary>
    private static void AddOrUpdateColorRationalizationReportItemsForUi(
        IEnumerable<ColorRationalizationItem> items, ICollection<ColorRationalizationReportItem> reportItems)
    {
        foreach (var item in items)
        {
            // SingleOrDefault throws InvalidOperationException if two rows share an original
            // standard oid, so each original oid must appear at most once in reportItems.
            var existingReportItem = reportItems.SingleOrDefault(ri => ri.OidOfOriginalStandard == item.OidOfOriginalStandard);
            if (existingReportItem is not null)
            {
                existingReportItem.NameOfOriginalStandard = item.NameOfOriginalStandard;
                existingReportItem.ColorPreviewOfOriginalStandard = item.ColorPreviewOfOriginalStandard;
                
                existingReportItem.OidOfReplacementStandard = item.OidOfReplacementStandard;
                existingReportItem.NameOfReplacementStandard = item.NameOfReplacementStandard;
                existingReportItem.ColorPreviewOfReplacementStandard = item.ColorPreviewOfReplacementStandard;
                existingReportItem.DeltaEOriginalToReplacementStandard = item.DeltaEOriginalToReplacementStandard;
                
                existingReportItem.DesignsContainingTheOriginalStandardAsCsv = item.DesignsContainingTheOriginalStandardAsCsv;

                continue;
            }
            
            reportItems.Add(
                new ColorRationalizationReportItem
                {
                    OidOfOriginalStandard = item.OidOfOriginalStandard,
                    NameOfOriginalStandard = item.NameOfOriginalStandard,
                    ColorPreviewOfOriginalStandard = item.ColorPreviewOfOriginalStandard,

                    OidOfReplacementStandard = item.OidOfReplacementStandard,
                    NameOfReplacementStandard = item.NameOfReplacementStandard,
                    ColorPreviewOfReplacementStandard = item.ColorPreviewOfReplacementStandard,
                    DeltaEOriginalToReplacementStandard = item.DeltaEOriginalToReplacementStandard,
                    
                    DesignsContainingTheOriginalStandardAsCsv = item.DesignsContainingTheOriginalStandardAsCsv
                });
        }
    }

    /// <summary>
    /// Searches with the current name, folder and custom properties. It then rebuilds the shared
    /// items, the counters and the grid rows.
    /// </summary>
    private async Task PerformSearchAndUpdateReportAsync()
    {
        // No selected folder means an empty folder list is passed rather than a list holding
        // Guid.Empty.
        ICollection<Guid> folderOids = new List<Guid>();
        if (SearchFolderOid != Guid.Empty)
        {
            folderOids = new List<Guid> { SearchFolderOid };
        }
        
        var searchResults = await colorRationalizationBizService.GetSearchResultsAsync(
            SearchName, folderOids, SearchProperties, RamphastosCancellationToken)
            .ConfigureAwait(false);

        // With no results it returns early, so the previous items, counters and grid rows stay as
        // they were.
        if (searchResults.Count == 0)
        {
            CreateToastr(string.Format(LiteralsResx.NoSamplesFound), 
                LiteralsResx.Task, ToastrTypeEnum.Toast, ToastrMessageTypeEnum.ToastWarning);
            return;
        }
        
        // Assigned to the backing field, so no change notification for ColorRationalizationItems
        // comes from SetValue here.
        colorRationalizationItems = await colorRationalizationBizService
            .GetColorRationalizationItemsFromSearchResultsAsync(searchResults, RamphastosCancellationToken)
            .ConfigureAwait(false);
        
        // The rows are built in a fresh list, so their count is one per distinct original
        // standard. Only then are the grid rows replaced.
        var reportItems = new List<ColorRationalizationReportItem>();
        AddOrUpdateColorRationalizationReportItemsForUi(colorRationalizationItems, reportItems);
        NumberOfStandardsToBeReplaced = reportItems.Count;
        // Reset because the new items carry no rationalization result yet. A later run sets the
        // count again before Replace compares it.
        NumberOfDistinctReplacementStandards = 0;
        
        // Clearing and refilling the existing collection keeps the grid's options object, rather
        // than creating a new one.
        ColorRationalizationReportGridViewModel.Options.data.Clear();
        ColorRationalizationReportGridViewModel.Options.data.AddRange(reportItems);
    }
    
    #endregion
}
