/*
 * Shows the contents of a library folder or a search result as a grid, squares or tiles view, and
 * keeps a preview panel, a context menu and the user's saved column settings in step with that
 * view. Folder loading runs SetFolderAsync, then a repository query chosen by folder type, then
 * SetDataIfNotCancelledAsync, SetInternalDataAsync and SetDataAsync. SetDataAsync fills computed
 * columns (LRV, colour differences, colour inconstancy) only when the user's settings show those
 * columns, and then UpdateView builds the view. Each view build detaches the handlers of the
 * previous view and attaches new ones, so a selection goes through SelectionUpdateAsync to the
 * preview model, the SelectionChanged event and the context menu trigger. Three cancellation token
 * sources, renewed by RecreateToken, keep entity loading, detail preview loading and context menu
 * commands apart.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Security.Claims;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.FolderType;
using Selratia.Domain.Converters;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Events;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tuples.BrandAndDesign;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Extensions;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Grid.GridOptionsProviders;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Library.ViewModels;
using Selratia.Ui.Main.Models;
using Selratia.Ui.Selection;
using Selratia.Ui.Utilities;
using Selratia.Ui.Widgets.LibraryContentSquaresChart.ViewModels;
using Selratia.Ui.Widgets.LibraryContentTilesChart.ViewModels;
using ObriLin.Core;
using ObriLin.Core.Commands;
using ObriLin.Core.Files;
using ObriLin.Core.Node;
using ObriLin.Core.Serialization;
using ObriLin.Core.ViewModels;
using Selratia.Domain.DbModelFragments.SpectralPrediction;
using Selratia.Domain.DbModelFragments.Standards;
using ColibriModule = Selratia.Domain.Constants.ColibriModule;
using ColibriModuleEnum = Selratia.Domain.Constants.ColibriModule.ColibriModuleEnum;
using ToastrMessageTypeEnum = Selratia.Domain.Constants.ToastModel.ToastrMessageTypeEnum;
using ToastrTypeEnum = Selratia.Domain.Constants.ToastModel.ToastrTypeEnum;
using ViewMode = Selratia.Ui.Data.Configuration.ViewMode;

namespace Selratia.Ui.Data.ViewModels;

public class DataViewModel : ColibriViewModel, IDataViewModel, IHasContextMenu, IDisposable, Selratia.Ui.Modal.IModalDialogViewModel
{
    private readonly IColibriLoggerSingleton log;
    private readonly ISubstrateRepository substrateRepository;
    private readonly IColorantSetRepository colorantSetRepository;
    private readonly IObjectFactory objectFactory;
    private readonly ICanDataRepository canDataRepository;
    private readonly IResultRepository resultRepository;
    private readonly IProductionDataRepository productionDataRepository;
    private readonly IProductTemplateRepository productTemplateRepository;
    private readonly IReportSettingsRepository reportSettingsRepository;
    private readonly ContextMenuUiService contextMenuUiService;
    private readonly IColorQualityReportTemplateRepository colorQualityReportTemplateRepository;
    private readonly ILibraryUiService libraryUiService;
    private readonly IFolderRepository folderRepository;
    private readonly IBrandAndDesignService brandAndDesignService;
    private readonly IWhiteLabelService whiteLabelService;
    private readonly ILibraryRecipeRepository libraryRecipeRepository;
    private readonly GridOptionProviderFactory gridOptionProviderFactory;
    private readonly IPropertyTypeCache propertyTypeCache;
    private readonly ILibraryStandardRepository libraryStandardRepository;
    private readonly ILibraryColorQualityRepository libraryColorQualityRepository;
    private readonly ILibraryQcJobRepository libraryQcJobRepository;
    private readonly IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider;
    private readonly ILightReflectanceValueCalculator lrvCalculator;
    private readonly ILibraryRecipeColorInconstancyCalculator colorInconstancyCalculator;
    private readonly IUserState userState;
    private readonly IParallelOptionsProvider parallelOptionsProvider;
    /// <summary>
    /// Holds one slot, so SelectionUpdateAsync runs for only one selection at a time; a second
    /// selection waits until the first preview load has released it.
    /// </summary>
    private readonly SemaphoreSlim previewLoadingSemaphoreSlim = new (1, 1);
    /// <summary>
    /// Text that ShowLoading uses when it is called without a message, as the import and export
    /// methods do.
    /// </summary>
    private readonly string defaultLoadingText = LiteralsResx.LOADING;
    /// <summary>
    /// The Cancel… helpers call RecreateToken on these three sources, so every user reads
    /// CancellationTokenSource.Token at the moment of use instead of keeping a token.
    /// </summary>
    private readonly SelratiaCancellationTokenSource detailPreviewLoadingSelratiaCancellationTokenSource = new ();
    private readonly SelratiaCancellationTokenSource entityLoadingSelratiaCancellationTokenSource = new ();
    private readonly SelratiaCancellationTokenSource contextMenuCommandSelratiaCancellationTokenSource = new ();
    private string loadingText = string.Empty;
    /// <summary>
    /// Replaced as a whole by InitContextMenu and reset to an empty collection whenever the view is
    /// cleared; TriggerContextMenuUpdate passes it to the script side.
    /// </summary>
    private ImprovedObservableCollection<MenuNode> contextMenuItems = new ();
    /// <summary>
    /// Backing field of the selection; it is null after SetNoDataAsync or SetEmptyAsync, and the
    /// property getter turns that null into an empty list.
    /// </summary>
    private IList<IPreviewElement>? selectedElementsForPreviewList;
    /// <summary>
    /// Set by InitContextMenu to true when more than one element is selected; the same value goes
    /// to the context menu service.
    /// </summary>
    private bool multiSelectActive;
    private string? folderName;
    private int elementsCount;
    private int selectedElementsCount;
    private readonly ICieCoordinateCalculator cieCoordinateCalculator;
    private readonly IColibriStatusPoco selratiaStatusPoco;
    private readonly IStdIlluminantObserverMapper stdIlluminantObserverMapper;
    private readonly IDeltaECalculator deltaECalculator;
    private readonly IDeltaE2000Calculator deltaE2000Calculator;
    private readonly IDeltaECmcCalculator deltaECmcCalculator;
    /// <summary>
    /// Created in the constructor with TriggerContextMenuUpdate as its callback; selection updates,
    /// menu clicks and the "no selection change expected" notice are all reported to it.
    /// </summary>
    private readonly ContextMenuTrigger contextMenuTrigger;
    /// <summary>
    /// Guards unregisterSelectionHandlerAction, so two view swaps cannot both run or replace the
    /// detach closure at the same time.
    /// </summary>
    private readonly object lockObject = new ();
    private bool loading;
    private RamphastosViewModel currentViewModel;
    /// <summary>
    /// Picks which builder UpdateView calls; it starts as Grid.
    /// </summary>
    private ViewMode selectedViewMode;
    private RamphastosVoidCommand? updateContextMenuCommand;
    private RamphastosCommand? executeContextMenuCommand;
    /// <summary>
    /// Last collection passed to SetDataAsync, kept as preview elements for TryGetData; it stays
    /// null until data has been set once.
    /// </summary>
    private IList<IPreviewElement>? currentDataCollection;
    /// <summary>
    /// These two are kept so that the CurrentViewModel setter can apply them again to each view
    /// that is created later.
    /// </summary>
    private string? linkCreatorExpression;
    private string? linkTarget;
    /// <summary>
    /// Closure that detaches every handler attached to the current view; it is null when no view is
    /// wired.
    /// </summary>
    private Action? unregisterSelectionHandlerAction;

    public DataViewModel(
        IColibriLoggerSingleton log,
        ISubstrateRepository substrateRepository,
        IColorantSetRepository colorantSetRepository,
        ICanDataRepository canDataRepository,
        IResultRepository resultRepository,
        IProductionDataRepository productionDataRepository,
        IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
        IProductTemplateRepository productTemplateRepository,
        IReportSettingsRepository reportSettingsRepository,
        ContextMenuUiService contextMenuUiService,
        PreviewViewModel pvm,
        IObjectFactory objectFactory,
        ILibraryUiService libraryUiService,
        IFolderRepository folderRepository,
        IBrandAndDesignService brandAndDesignService,
        IWhiteLabelService whiteLabelService,
        ILibraryRecipeRepository libraryRecipeRepository,
        GridOptionProviderFactory gridOptionProviderFactory,
        IPropertyTypeCache propertyTypeCache,
        ILibraryStandardRepository libraryStandardRepository,
        ILibraryColorQualityRepository libraryColorQualityRepository,
        ILibraryQcJobRepository libraryQcJobRepository,
        IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider,
        ILightReflectanceValueCalculator lrvCalculator,
        ILibraryRecipeColorInconstancyCalculator colorInconstancyCalculator,
        IUserState userState,
        IParallelOptionsProvider parallelOptionsProvider,
        ICieCoordinateCalculator cieCoordinateCalculator,
        IColibriStatusPoco selratiaStatusPoco,
        IStdIlluminantObserverMapper stdIlluminantObserverMapper,
        IDeltaECalculator deltaECalculator,
        IDeltaE2000Calculator deltaE2000Calculator,
        IDeltaECmcCalculator deltaECmcCalculator)
    {
        // Only stores the injected services; the preview model is kept in a public property, not
        // in a field.
        this.log = log;
        this.substrateRepository = substrateRepository;
        this.colorantSetRepository = colorantSetRepository;
        this.canDataRepository = canDataRepository;
        this.resultRepository = resultRepository;
        this.productionDataRepository = productionDataRepository;
        this.colorQualityReportTemplateRepository = colorQualityReportTemplateRepository;
        this.productTemplateRepository = productTemplateRepository;
        this.reportSettingsRepository = reportSettingsRepository;
        this.contextMenuUiService = contextMenuUiService;
        PreviewViewModel = pvm;
        this.objectFactory = objectFactory;
        this.libraryUiService = libraryUiService;
        this.folderRepository = folderRepository;
        this.brandAndDesignService = brandAndDesignService;
        this.whiteLabelService = whiteLabelService;
        this.libraryRecipeRepository = libraryRecipeRepository;
        this.gridOptionProviderFactory = gridOptionProviderFactory;
        this.propertyTypeCache = propertyTypeCache;
        this.libraryStandardRepository = libraryStandardRepository;
        this.libraryColorQualityRepository = libraryColorQualityRepository;
        this.libraryQcJobRepository = libraryQcJobRepository;
        this.selratiaClaimsPrincipalProvider = selratiaClaimsPrincipalProvider;
        this.lrvCalculator = lrvCalculator;
        this.colorInconstancyCalculator = colorInconstancyCalculator;
        this.userState = userState;
        this.parallelOptionsProvider = parallelOptionsProvider;
        this.cieCoordinateCalculator = cieCoordinateCalculator;
        this.selratiaStatusPoco = selratiaStatusPoco;
        this.stdIlluminantObserverMapper = stdIlluminantObserverMapper;
        this.deltaECalculator = deltaECalculator;
        this.deltaE2000Calculator = deltaE2000Calculator;
        this.deltaECmcCalculator = deltaECmcCalculator;

        // The start state is grid mode, an empty menu and an empty placeholder view. The trigger
        // is created last because its callback reads the context menu state.
        selectedViewMode = ViewMode.Grid;
        ContextMenuItems = [];
        CurrentViewModel = new EmptyViewModel();
        contextMenuTrigger = new ContextMenuTrigger(TriggerContextMenuUpdate);
    }

    /// <summary>
    /// Returns a fresh copy of the selection through ToList, so callers that enumerate it are not
    /// affected when SelectionUpdateAsync later refills the list.
    /// </summary>
    [RamphastosSerializeSessionOnly]
    public IReadOnlyCollection<IPreviewElement> SelectedElementsForPreview
        => SelectedElementsForPreviewList?.ToList() ?? [];

    private IList<IPreviewElement> SelectedElementsForPreviewList
    {
        get => selectedElementsForPreviewList ?? [];
        set
        {
            // The count changes only when SetValue reports a new list reference, and a null list
            // gives zero. Because adding items to the same list changes no reference,
            // SelectionUpdateAsync sets the count itself afterwards.
            if (SetValue(ref selectedElementsForPreviewList, value))
            {
                SelectedElementsCount = value?.Count ?? 0;
            }
        }
    }

    /// <summary>
    /// Set by SetDataAsync and cleared by SetNoDataAsync and SetEmptyAsync. Column settings,
    /// computed columns and the context menu are all looked up by this folder's type.
    /// </summary>
    public LibraryFolder? CurrentSelectedFolder { get; private set; }

    /// <summary>
    /// Both come from the search arguments given to SetDataAsync and are null for plain folder
    /// loads. A search type other than Undefined chooses per-search column settings and the column
    /// filter in OverrideStaticOptionsWithUserSettings.
    /// </summary>
    public GenericSearchType? SearchType { get; private set; }
    public DeltaESearchType? DeltaESearchType { get; private set; }

    /// <summary>
    /// Returns null when no folder is selected. A root folder comes from the folder object already
    /// in memory; any other folder is queried again with ForNavigation, and the result is the first
    /// match or null.
    /// </summary>
    public async Task<IPreviewFolder?> CurrentSelectedFolderLoadForNavigation(CancellationToken ct)
    {
        if (CurrentSelectedFolder == null)
        {
            return null;
        }

        if (CurrentSelectedFolder.IsRootFolder)
        {
            return CurrentSelectedFolder.GetUnderLyingFolderPartiallyLoaded();
        }

        return (await folderRepository.GetByFilterAsync(new FolderFilterSet(CurrentSelectedFolder.Oid) { ForNavigation = true }, ct)
               .ConfigureAwait(false))
               .FirstOrDefault();
    }

    [RamphastosSerializeSessionOnly]
    public PreviewViewModel? PreviewViewModel { get; set; }

    /// <summary>
    /// Set by SetDataAsync from the folder name, the white-labelled root type name or the search
    /// display name; the clear methods set it to null.
    /// </summary>
    public string? FolderName
    {
        get => folderName;
        private set => SetValue(ref folderName, value);
    }

    public int ElementsCount
    {
        get => elementsCount;
        private set => SetValue(ref elementsCount, value);
    }

    public int SelectedElementsCount
    {
        get => selectedElementsCount;
        private set => SetValue(ref selectedElementsCount, value);
    }

    /// <summary>
    /// Toggled by ShowLoading and ShowNotLoading; ShowNotLoading also clears the preview model's
    /// own flag.
    /// </summary>
    public bool Loading
    {
        get => loading;
        private set => SetValue(ref loading, value);
    }

    public string LoadingText
    {
        get => loadingText;
        private set => SetValue(ref loadingText, value);
    }

    public RamphastosViewModel CurrentViewModel
    {
        get => currentViewModel;
        private set
        {
            // After the value is stored, the saved link settings are pushed onto the new view when
            // it implements IDataView, so a view created after LinkCreatorExpression or LinkTarget
            // were set still receives them.
            SetValue(ref currentViewModel, value);

            if (CurrentDataViewModel is null)
            {
                return;
            }

            CurrentDataViewModel.LinkCreatorExpression = linkCreatorExpression;
            CurrentDataViewModel.LinkTarget = linkTarget;
        }
    }

    /// <summary>
    /// Null when the current view is the empty or no-data placeholder or any other view that is not
    /// an IDataView.
    /// </summary>
    private IDataView? CurrentDataViewModel
        => CurrentViewModel as IDataView;

    /// <summary>
    /// Only stores the mode. The view already shown is rebuilt in the new mode on the next
    /// UpdateView call, which happens from SetDataAsync or from a column move.
    /// </summary>
    [RamphastosSerializeSessionOnly]
    public ViewMode SelectedViewMode
    {
        get => selectedViewMode;
        set
        {
            if (selectedViewMode == value)
            {
                return;
            }

            selectedViewMode = value;
        }
    }

    /// <summary>
    /// The setter raises change notification, which is why InitContextMenu and the clear methods
    /// assign a new collection instead of editing this one.
    /// </summary>
    public ImprovedObservableCollection<MenuNode> ContextMenuItems
    {
        get => contextMenuItems;
        private set => SetValue(ref contextMenuItems, value);
    }

    /// <summary>
    /// Created on first access and then reused. When at least one element is selected,
    /// multi-selection is reported before the click, so with one or more elements selected the
    /// trigger receives both signals in that order.
    /// </summary>
    public RamphastosVoidCommand UpdateContextMenuCommand =>
        updateContextMenuCommand ?? CreateCommand(ref updateContextMenuCommand, () =>
        {
            if (selectedElementsCount > 0)
            {
                contextMenuTrigger.MultiSelectionActivated();
            }

            contextMenuTrigger.ContextMenuClicked();
        }, nameof(UpdateContextMenuCommand));

    /// <summary>
    /// Lets the view tell the trigger that no selection change will follow, so it does not wait for
    /// one before updating the menu.
    /// </summary>
    [RamphastosCommand]
    public void NotifyContextMenuNoSelectionChangeExpectedCommand()
    {
        contextMenuTrigger.NoSelectionChangeExpected();
    }

    /// <summary>
    /// Rebuilds the items and hands them to the view's script through a dynamic call. Any failure,
    /// including a binding failure when the script object lacks that member, is logged and not
    /// thrown back into the trigger.
    /// </summary>
    private void TriggerContextMenuUpdate()
    {
        try
        {
            InitContextMenu();
            // script call
            ((dynamic)JavaScriptViewModel).renderContextMenuCallBackWithMenuItems(ContextMenuItems);
        }
        catch (Exception ex)
        {
            log.Error(ex);
        }
    }

    /// <summary>
    /// Created on first access. It receives the id of the clicked menu item as a string and passes
    /// it to ExecuteContextMenuCommandItem, which starts the work without awaiting it.
    /// </summary>
    public RamphastosCommand ExecuteContextMenuCommand
        => executeContextMenuCommand ?? CreateCommand<string>(ref executeContextMenuCommand, (itemId) => { ExecuteContextMenuCommandItem(itemId); }, nameof(ExecuteContextMenuCommand));

    /// <summary>
    /// Returns null before any data has been set; otherwise the current data viewed as T.
    /// </summary>
    public IList<T>? TryGetData<T>()
        where T : class
        => currentDataCollection?.IgnoringCast<T>();

    /// <summary>
    /// Raised by OnOpenElementAsync after a permitted double click on an element.
    /// </summary>
    public event OpenElementEventHandlerAsync? OpenElement;

    /// <summary>
    /// Raised after each selection update with the Oids of the selected elements, taken from the
    /// copied selection.
    /// </summary>
    public event SelectionChangedHandler? SelectionChanged;

    /// <summary>
    /// The view's own DoubleClickOpenLink event handlers are added to and removed from this event
    /// together with the other view registrations.
    /// </summary>
    public event DoubleClickOpenLinkEventHandler? DoubleClickOpenLink;

    /// <summary>
    /// Raised with true when a folder load starts and with false when it ends or the folder type is
    /// not supported.
    /// </summary>
    public event LoadingFolderContentEventHandler? LoadingFolderContent;

    private void UpdateViewGenericGridViewModel<T>()
        where T : IPreviewElement
    {
        // Acts only when the current view is a grid of exactly T. It re-renders the grid's own
        // data in the current mode, so a grid whose mode was switched meanwhile is rebuilt as
        // squares or tiles.
        if (CurrentViewModel is GenericGridViewModel<T> viewModel)
        {
            UpdateView(viewModel.Options.data);
        }
    }

    private void UpdateView<T>(IReadOnlyCollection<T> data)
        where T : IPreviewElement
    {
        // Any mode other than the three listed leaves the current view as it is.
        if (selectedViewMode == ViewMode.Grid)
        {
            CreateNewGridInstance(data);
        }
        else if (selectedViewMode == ViewMode.Squares)
        {
            CreateNewSquareInstance(data);
        }
        else if (selectedViewMode == ViewMode.Tiles)
        {
            CreateNewTilesInstance(data);
        }
    }

    /// <summary>
    /// 	Async method to set the displayed sub folders and their libraryItems
    /// </summary>
    /// <param name="data"></param>
    /// <param name="folder">the underlying folder</param>
    /// <param name="searchFinishedEventArgs">the search context if any</param>
    public async Task SetDataAsync<T>(
        IReadOnlyCollection<T> data,
        LibraryFolder? folder,
        SearchFinishedEventArgs? searchFinishedEventArgs)
        where T : IPreviewElement
    {
        // The folder and search state must be set before FillInTransientDataAsync, because
        // IsColumnVisible reads CurrentSelectedFolder and SearchType to find the column settings.
        CurrentSelectedFolder = folder;
        SearchType = searchFinishedEventArgs?.SearchType;
        DeltaESearchType = searchFinishedEventArgs?.DeltaESearchType;
        // The name falls back in this order: the folder's name, or the generic Elements text when
        // there is no folder. A root folder gets its white-labelled type name instead, and a
        // search with a known type gets the search's display name. For example, a search result
        // with no folder and a Recipes search type shows that search type's display name.
        FolderName = folder?.Name ?? LiteralsResx.Elements;

        if (folder?.IsRootFolder == true)
        {
            FolderName = whiteLabelService.WhitenDisplayName(folder.FolderTypeClass);
        }
        else if (SearchType is not null && SearchType != GenericSearchType.Undefined)
        {
            FolderName = SearchType.DisplayName;
        }

        // Computed values are written into the elements before the view is built, so the grid
        // shows them from the start; this work uses the current entity loading token.
        await FillInTransientDataAsync(data, folder, entityLoadingSelratiaCancellationTokenSource.CancellationTokenSource.Token).ConfigureAwait(false);

        // ElementsCount counts the incoming collection, which is also what the new view receives.
        currentDataCollection = data.IgnoringCast<IPreviewElement>();
        ElementsCount = data.Count;
        UpdateView(data);

        // Reset the preview model (will ne filled with new data during selection update)
        if (PreviewViewModel is not null)
        {
            // Clears the preview; it is filled again when the new view reports a selection.
            await PreviewViewModel.SetSelectedAsync(null, detailPreviewLoadingSelratiaCancellationTokenSource.CancellationTokenSource.Token).ConfigureAwait(false);
        }

        // Ends the loading indicator that SetFolderAsync switched on.
        ShowNotLoading();
    }

    private async Task FillInTransientDataAsync<T>(
        IReadOnlyCollection<T> data,
        LibraryFolder? folder,
        CancellationToken ct)
        where T : IPreviewElement
    {
        // The order matters: the colour difference step needs the calculation parameters loaded
        // just before it. LRV and colour inconstancy do not depend on the other steps.
        CalculateLrvIfNeeded(data);
        var calculationParameters = await LoadCalculationParametersIfNeededAsync(data, folder, ct).ConfigureAwait(false);
        CalculateColorDifferenceIfNeeded(data, calculationParameters);
        await CalculateColorInconstancyIfNeededAsync(data, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns a dictionary of calculation parameters keyed by recipe Oid. When the result is
    /// empty, CalculateColorDifferenceIfNeeded uses default parameters for each recipe.
    /// </summary>
    private async Task<IReadOnlyDictionary<Guid, LibraryRecipeCalculationParametersDto>> LoadCalculationParametersIfNeededAsync<T>(
        IReadOnlyCollection<T> data,
        LibraryFolder? folder,
        CancellationToken ct)
        where T : IPreviewElement
    {
        var empty = new Dictionary<Guid, LibraryRecipeCalculationParametersDto>();

        // Search results have no folder, so recipes found by a search always get default ΔE00 and
        // CMC factors; the query also runs only when at least one of those two columns is visible.
        if (folder is null || 
            (!IsColumnVisible("DeltaE00") && !IsColumnVisible("DeltaECmc")) || 
            !data.Any(d => d is LibraryRecipeDto))
        {
            // Skip calculation parameter query if not a recipe folder or no recipes available
            return empty;
        }

        try
        {
            var result = await libraryRecipeRepository.GetCalculationParametersByFolderAsync(folder.Oid, ct).ConfigureAwait(false);
            return result;
        }
        catch (Exception e) when (e is not OperationCanceledException)
        {
            // Cancellation is passed on to the caller; any other failure is logged and the
            // computed columns fall back to default factors.
            log.Error($"Could not load the calculation parameters of the recipes of folder '{folder.Oid}'.", e);
            return empty;
        }
    }

    private async Task CalculateColorInconstancyIfNeededAsync<T>(
        IReadOnlyCollection<T> data,
        CancellationToken ct)
        where T : IPreviewElement
    {
        // The calculation is skipped entirely unless the ColorInconstancy column is explicitly
        // shown, which avoids one calculator call per recipe.
        if (!IsColumnVisible("ColorInconstancy"))
        {
            return;
        }

        var recipes = data.OfType<LibraryRecipeDto>().ToList();
        if (recipes.Count == 0)
        {
            return;
        }

        // The token in these options reaches both the throttle wait and each call to the
        // calculator.
        var parallelOptions = new ParallelOptions
        {
            MaxDegreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism(),
            CancellationToken = ct,
        };

        Func<LibraryRecipeDto, CancellationToken, Task> body = async (recipe, token) =>
        {
            try
            {
                recipe.ColorInconstancy = await colorInconstancyCalculator.CalculateAsync(recipe, token).ConfigureAwait(false);
            }
            catch (Exception e) when (e is not OperationCanceledException)
            {
                // A failure for one recipe leaves that recipe's previous value in place and does
                // not stop the other recipes.
                log.Error($"Could not calculate color inconstancy for recipe '{recipe.Oid}'.", e);
            }
        };

        // netstandard2.0 has no Parallel.ForEachAsync: the same loop, at most the given degree of
        // recipes at once, and none started once ct is cancelled.
        var degree = parallelOptions.MaxDegreeOfParallelism > 0 ? parallelOptions.MaxDegreeOfParallelism : Environment.ProcessorCount;
        // A degree of zero or less, such as -1 for "no limit", becomes the processor count. For
        // example, with degree 4 and ten recipes, all ten tasks are created at once but at most
        // four are inside the body at any time.
        using (var throttle = new SemaphoreSlim(degree))
        {
            await Task.WhenAll(recipes.Select(async recipe =>
            {
                // The wait is outside the try, so the slot is released only after it was actually
                // taken. A cancelled wait throws, and that exception leaves Task.WhenAll and
                // reaches the caller.
                await throttle.WaitAsync(parallelOptions.CancellationToken).ConfigureAwait(false);
                try
                {
                    await body(recipe, parallelOptions.CancellationToken).ConfigureAwait(false);
                }
                finally
                {
                    throttle.Release();
                }
            })).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Uses only L with D65 and the 10° observer, for standards and recipes whose L is set. Other
    /// elements and elements without L keep their current LRV value.
    /// </summary>
    private void CalculateLrvIfNeeded<T>(IReadOnlyCollection<T> data)
        where T : IPreviewElement
    {
        if (!IsColumnVisible("Lrv"))
        {
            return;
        }

        var degreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism();
        var parallelOptions = new ParallelOptions { MaxDegreeOfParallelism = degreeOfParallelism };

        // Each iteration writes only to its own element, so the parallel loop needs no lock.
        Parallel.ForEach(data, parallelOptions, item =>
        {
            if (item is LibraryStandardDto standard && standard.L is not null)
            {
                standard.Lrv = lrvCalculator.CalculateLightReflectanceValue(standard.L.Value, Selratia.Compute.Abstractions.Enums.IlluminantObserver.D65Ten);
                return;
            }

            if (item is LibraryRecipeDto recipe && recipe.L is not null)
            {
                recipe.Lrv = lrvCalculator.CalculateLightReflectanceValue(recipe.L.Value, Selratia.Compute.Abstractions.Enums.IlluminantObserver.D65Ten);
            }
        });
    }

    /// <summary>
    /// All eight values are calculated when any one of the eight columns is visible, because a
    /// single pass gives all of them.
    /// </summary>
    private void CalculateColorDifferenceIfNeeded<T>(
        IReadOnlyCollection<T> data,
        IReadOnlyDictionary<Guid, LibraryRecipeCalculationParametersDto> calculationParameters)
        where T : IPreviewElement
    {
        if (!IsColumnVisible("DeltaL") &&
            !IsColumnVisible("DeltaA") &&
            !IsColumnVisible("DeltaB") &&
            !IsColumnVisible("DeltaC") &&
            !IsColumnVisible("DeltaH") &&
            !IsColumnVisible("DeltaE") &&
            !IsColumnVisible("DeltaE00") &&
            !IsColumnVisible("DeltaECmc"))
        {
            return;
        }

        var degreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism();
        var parallelOptions = new ParallelOptions { MaxDegreeOfParallelism = degreeOfParallelism };
        // The default illuminant and observer pair comes from the status object; a pair that
        // TryFromIllAndObs cannot match falls back to D65 with the 10° observer.
        var selratiaStatusStdIll = StdIlluminantObserver.TryFromIllAndObs(selratiaStatusPoco.DefaultStdIlluminant, selratiaStatusPoco.DefaultStdObserver) ?? StdIlluminantObserver.D65TenDegree;
        var illObsEnum = stdIlluminantObserverMapper.ToCompute(selratiaStatusStdIll);

        Parallel.ForEach(data, parallelOptions, item =>
        {
            // Only recipes have both a target and a sample colour; other element types are
            // skipped.
            if (item is not LibraryRecipeDto recipe)
            {
                return;
            }

            // Missing L, a or b values are passed as NaN instead of being skipped, so a recipe
            // with no target still goes through the calculators.
            var targetCoordinates = cieCoordinateCalculator.CalculateFromLab(recipe.TargetL ?? double.NaN, recipe.TargetA ?? double.NaN, recipe.TargetB ?? double.NaN, illObsEnum);
            var sampleCoordinates = cieCoordinateCalculator.CalculateFromLab(recipe.L ?? double.NaN, recipe.A ?? double.NaN, recipe.B ?? double.NaN, illObsEnum);
            var deltaEResult = deltaECalculator.Calculate(targetCoordinates, sampleCoordinates);
            recipe.DeltaL = deltaEResult.DeltaL;
            recipe.DeltaA = deltaEResult.DeltaA;
            recipe.DeltaB = deltaEResult.DeltaB;
            recipe.DeltaC = deltaEResult.DeltaC;
            recipe.DeltaH = deltaEResult.DeltaH;
            recipe.DeltaE = deltaEResult.DeltaE;

            // The ΔE2000 and CMC calculators take LabCh values, so these are built from the
            // coordinates already computed above, under the same illuminant and observer.
            var targetLabCh = new Selratia.Compute.Abstractions.Common.Colorimetry.LabChDto(
                targetCoordinates.L,
                targetCoordinates.a,
                targetCoordinates.b,
                targetCoordinates.C,
                targetCoordinates.h,
                illObsEnum);
            var sampleLabCh = new Selratia.Compute.Abstractions.Common.Colorimetry.LabChDto(
                sampleCoordinates.L,
                sampleCoordinates.a,
                sampleCoordinates.b,
                sampleCoordinates.C,
                sampleCoordinates.h,
                illObsEnum);

            // Recipes without loaded parameters, including all recipes when the query was skipped,
            // use a default parameter object.
            var calculationParameter = calculationParameters.TryGetValue(recipe.Oid, out var parameters)
                ? parameters
                : new LibraryRecipeCalculationParametersDto();

            var (kl, kc, kh) = calculationParameter.GetDeltaE00Factors();
            // A null result from either calculator is stored as NaN.
            recipe.DeltaE00 = deltaE2000Calculator.Calculate(targetLabCh, sampleLabCh, kl, kc, kh)?.DeltaE2000 ?? double.NaN;

            var (lFactor, cFactor) = calculationParameter.GetCmcFactors();
            recipe.DeltaECmc = deltaECmcCalculator.Calculate(targetLabCh, sampleLabCh, lFactor, cFactor)?.DeltaE ?? double.NaN;
        });
    }

    /// <summary>
    /// Cancels entity loading first, so SetDataAsync works with a freshly recreated entity token.
    /// Null data becomes an empty collection. The search arguments passed on are null, so
    /// SearchType and DeltaESearchType are cleared for folder loads.
    /// </summary>
    private async Task SetInternalDataAsync<T>(
        IReadOnlyCollection<T>? data,
        LibraryFolder? folder)
        where T : IPreviewElement
    {
        // cancel ongoing tasks
        CancelEntityLoading();

        ImprovedObservableCollection<T> improvedObservableCollection = [];
        if (data != null)
        {
            improvedObservableCollection.AddRange(data);
        }

        await SetDataAsync(improvedObservableCollection, folder, null)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Shows a message view in place of the data; a null message uses the generic "no data" text.
    /// Unlike SetEmptyAsync, it also ends the loading indicators. It expects PreviewViewModel to be
    /// set.
    /// </summary>
    public async Task SetNoDataAsync(string? message = null)
    {
        CurrentSelectedFolder = null;
        FolderName = null;
        ElementsCount = 0;

        ShowNotLoading();

        // Assigning null sets the selected count to zero; the context menu also gets an empty item
        // list.
        SelectedElementsForPreviewList = null;
        ContextMenuItems = [];

        // Reset the preview model
        await PreviewViewModel!.SetSelectedAsync(null, detailPreviewLoadingSelratiaCancellationTokenSource.CancellationTokenSource.Token).ConfigureAwait(false);

        var noDataFoundViewModel = objectFactory.Create<NoDataFoundViewModel>();
        noDataFoundViewModel.Message = message ?? LiteralsResx.NO_DATA;
        CurrentViewModel = noDataFoundViewModel;
    }

    /// <summary>
    /// Clears folder, counts, selection, menu and preview and shows an empty placeholder view.
    /// SetDataIfNotCancelledAsync uses it for a load that was cancelled. The loading flags are not
    /// changed here.
    /// </summary>
    public async Task SetEmptyAsync()
    {
        CurrentSelectedFolder = null;
        FolderName = null;
        ElementsCount = 0;

        SelectedElementsForPreviewList = null;
        ContextMenuItems = [];

        // Reset the preview model
        await PreviewViewModel!.SetSelectedAsync(null, detailPreviewLoadingSelratiaCancellationTokenSource.CancellationTokenSource.Token).ConfigureAwait(false);

        var emptyViewModel = objectFactory.Create<EmptyViewModel>();
        CurrentViewModel = emptyViewModel;
    }

    /// <summary>
    /// 	Async method to set the displayed elements of a folder
    /// </summary>
    public async Task SetFolderAsync(LibraryFolder folder, bool cancelContextMenuCommands = true)
    {
        // A context menu command that reloads the folder passes false, so that command is not
        // cancelled by its own reload.
        if (cancelContextMenuCommands)
        {
            // Cancel context menu tasks if this is not part of a context menu command
            CancelContextMenu();
        }

        // Entity loading is renewed before the inner overload reads the entity token, so the load
        // below gets the new token.
        CancelEntityLoading();

        // Always cancel detail preview loading for the folder selection
        CancelDetailPreviewLoading();

        await SetFolderAsync(folder, entityLoadingSelratiaCancellationTokenSource.CancellationTokenSource.Token).ConfigureAwait(false);
    }

    /// <summary>
    /// Reloads through the IPreviewFolder overload, which also cancels pending context menu
    /// commands. The ct parameter is not passed on.
    /// </summary>
    public async Task RefreshFolderAsync(
        IPreviewFolder folder,
        CancellationToken ct)
    {
        await SetFolderAsync(folder).ConfigureAwait(false);
    }

    /// <summary>
    /// Write-only. The value is kept for views created later and also set on the current view when
    /// it is an IDataView.
    /// </summary>
    public string? LinkCreatorExpression
    {
        set
        {
            linkCreatorExpression = value;

            if (CurrentDataViewModel is not null)
            {
                CurrentDataViewModel.LinkCreatorExpression = value;
            }
        }
    }

    /// <summary>
    /// Handled the same way as LinkCreatorExpression: stored for later views and forwarded to the
    /// current IDataView.
    /// </summary>
    public string? LinkTarget
    {
        set
        {
            linkTarget = value;

            if (CurrentDataViewModel is not null)
            {
                CurrentDataViewModel.LinkTarget = value;
            }
        }
    }

    public async Task SetFolderAsync(LibraryFolder? folder, CancellationToken ct)
    {
        // A null folder leaves the current view, loading state and events untouched.
        if (folder is null)
        {
            return;
        }

        // The read-only repository context stays open for the whole load, including the view build
        // in SetDataAsync.
        using var dr = new ReadonlyRepositoryContext();

        // Enable loading indicator
        ShowLoading(LiteralsResx.LOADING);
        // Set to common loading indicator
        LoadingFolderContent?.Invoke(this, new LoadingFolderContentEventArgs(true, folder.Oid, folder.FolderTypeClass));
        try
        {
            // A folder type without custom properties counts as unrestricted: permissions are
            // ignored and the data is treated as read-only. A restricted type is writable unless
            // it defines a private write permission the user lacks. For example, with no custom
            // properties type, ignorePermissions is true and isReadonly is true; with a type whose
            // private write permission the user holds, ignorePermissions is false and isReadonly
            // is false.
            var unrestrictedFolderType = folder.FolderTypeClass.CustomPropertiesType == null;
            var ignorePermissions = unrestrictedFolderType;
            var hasPermission = !unrestrictedFolderType;
            if (folder.FolderTypeClass.CustomPropertiesType?.PrivateWritePermission != null)
            {
                hasPermission = hasPermission &&
                                objectFactory.Create<IUserState>()
                                    .Principal.HasColibriPermission(folder.FolderTypeClass.CustomPropertiesType.PrivateWritePermission);
            }

            var isReadonly = !hasPermission;

            // Each supported folder type loads its elements from its own repository or service.
            // Some queries get the entity loading token and others get ct; each result then goes
            // to SetDataIfNotCancelledAsync, which checks ct.
            switch (folder.FolderTypeClass.Enum)
            {
                case FolderTypeEnum.UnitFormulation:
                case FolderTypeEnum.GenericFormulation:
                    var recipes =
                        await libraryRecipeRepository.GetRecipeByFolderAsync(folder.Oid, entityLoadingSelratiaCancellationTokenSource.CancellationTokenSource.Token).ConfigureAwait(false);
                    await SetDataIfNotCancelledAsync(recipes, folder, ct).ConfigureAwait(false);
                    break;
                case FolderTypeEnum.GenericProof:
                case FolderTypeEnum.UnitProof:
                case FolderTypeEnum.Measurement:
                    await SetDataIfNotCancelledAsync(await libraryStandardRepository.GetStandardsByFolderAsync(folder.Oid, ct), folder, ct).ConfigureAwait(false);
                    break;
                case FolderTypeEnum.GenericMaterials:
                case FolderTypeEnum.GenericSubstrates:
                    var substrates = await substrateRepository
                        .GetByFolderAsync(
                            folder.Oid,
                            ignorePermissions,
                            isReadonly,
                            true,
                            entityLoadingSelratiaCancellationTokenSource.CancellationTokenSource.Token)
                        .ConfigureAwait(false);
                    await SetDataIfNotCancelledAsync(substrates, folder, ct).ConfigureAwait(false);
                    break;
                case FolderTypeEnum.ColorSets:
                    var colorantSets = await colorantSetRepository
                        .GetByFolderAsync(
                            folder.Oid,
                            ignorePermissions,
                            isReadonly,
                            true,
                            entityLoadingSelratiaCancellationTokenSource.CancellationTokenSource.Token)
                        .ConfigureAwait(false);
                    await SetDataIfNotCancelledAsync(colorantSets, folder, ct).ConfigureAwait(false);
                    break;
                case FolderTypeEnum.QcSampleType:
                case FolderTypeEnum.QcJobId:
                    var qcJobs = await libraryQcJobRepository.GetQcJobsByFolderAsync(folder.Oid, entityLoadingSelratiaCancellationTokenSource.CancellationTokenSource.Token)
                        .ConfigureAwait(false);
                    await SetDataIfNotCancelledAsync(qcJobs, folder, ct).ConfigureAwait(false);
                    break;
                case FolderTypeEnum.BrandId:
                    var brands = await brandAndDesignService
                                    .GetBrandUiModelsByFolderIdAsync(
                                        folder.Oid,
                                        ct);
                    await SetDataIfNotCancelledAsync(brands, folder, ct).ConfigureAwait(false);
                    break;
                case FolderTypeEnum.CanId:
                    var canDatas = await canDataRepository
                                  .GetByFolderAsync(
                                      folder.Oid,
                                      ignorePermissions,
                                      isReadonly,
                                      true,
                                      entityLoadingSelratiaCancellationTokenSource.CancellationTokenSource.Token)
                                  .ConfigureAwait(false);
                    await SetDataIfNotCancelledAsync(canDatas, folder, ct).ConfigureAwait(false);
                    break;
                case FolderTypeEnum.ColorQualityReport:
                case FolderTypeEnum.ColorQualityReportTemplateId:
                    var colorQualityReports = await libraryColorQualityRepository.GetColorQualityByFolderAsync(folder.Oid, entityLoadingSelratiaCancellationTokenSource.CancellationTokenSource.Token)
                        .ConfigureAwait(false);
                    await SetDataIfNotCancelledAsync(colorQualityReports, folder, ct).ConfigureAwait(false);
                    break;

                case FolderTypeEnum.Jobs:
                    // The jobs preview query is handed the can, result and colorant set
                    // repositories and the logger. Its result is passed on as an IEnumerable to
                    // match SetDataIfNotCancelledAsync.
                    var productions = await productionDataRepository.GetPreviewByFolderAsync(
                        canDataRepository,
                        resultRepository,
                        colorantSetRepository,
                        log,
                        folder.Oid,
                        ignorePermissions,
                        isReadonly,
                        true,
                        entityLoadingSelratiaCancellationTokenSource.CancellationTokenSource.Token);
                    await SetDataIfNotCancelledAsync(productions.AsEnumerable(), folder, ct).ConfigureAwait(false);
                    break;
                case FolderTypeEnum.ProductTemplateColorMatch:
                    var productTemplates = await productTemplateRepository
                        .GetByFolderAsync(folder.Oid, ignorePermissions, isReadonly, true, entityLoadingSelratiaCancellationTokenSource.CancellationTokenSource.Token)
                        .ConfigureAwait(false);
                    await SetDataIfNotCancelledAsync(productTemplates, folder, ct).ConfigureAwait(false);
                    break;
                case FolderTypeEnum.Settings:
                    var settingsList = await reportSettingsRepository
                                        .GetByFolderAsync(folder.Oid, ignorePermissions, isReadonly, true, entityLoadingSelratiaCancellationTokenSource.CancellationTokenSource.Token)
                                        .ConfigureAwait(false);
                    await SetDataIfNotCancelledAsync(settingsList, folder, ct).ConfigureAwait(false);
                    break;
                case FolderTypeEnum.CqReportTemplates:
                    var cqrtSettingsList = await colorQualityReportTemplateRepository
                        .GetByFolderAsync(folder.Oid, entityLoadingSelratiaCancellationTokenSource.CancellationTokenSource.Token)
                        .ConfigureAwait(false);
                    await SetDataIfNotCancelledAsync(cqrtSettingsList, folder, ct).ConfigureAwait(false);
                    break;
                case FolderTypeEnum.Root:
                case FolderTypeEnum.TemplateId:
                case FolderTypeEnum.TintingComponents:
                case FolderTypeEnum.GenericMeasurements:
                case FolderTypeEnum.GenericProductTemplateRecipe:
                case FolderTypeEnum.JobDashboards:
                case FolderTypeEnum.UnknownId:
                    // These folder types show no content: the error is logged, the loading
                    // indicator is cleared, and the end event is raised here and once more after
                    // the switch.
                    log.ErrorFormat("Wrong FolderType {0}.", folder.FolderType);
                    ShowNotLoading();

                    // Send folder changed event for deactivation
                    LoadingFolderContent?.Invoke(this, new LoadingFolderContentEventArgs(false, folder.Oid, folder.FolderTypeClass));
                    break;
                default:
                    // The exception is caught by the general handler below and shown to the user.
                    throw new ArgumentOutOfRangeException(nameof(folder), @"folder.FolderType not found!");
            }

            // Tells listeners that the load finished, so a shared loading indicator can be
            // switched off.
            LoadingFolderContent?.Invoke(this, new LoadingFolderContentEventArgs(false, folder.Oid, folder.FolderTypeClass));
        }
        catch (OperationCanceledException e)
        {
            // Cancellation is only logged at debug level, so an abandoned load shows no error.
            log.Debug(e);
        }
        catch (Exception e)
        {
            // Any other failure is shown to the user and logged with its details.
            ShowErrorAndLogDetails(log, e, ColibriModuleEnum.UiLibrary, nameof(SetFolderAsync));
        }
    }

    private async Task SetDataIfNotCancelledAsync<T>(
        IEnumerable<T> data,
        LibraryFolder folder,
        CancellationToken ct)
        where T : IPreviewElement
    {
        // The list is materialised only when the load is still current. Otherwise the view is
        // cleared, so data from a superseded load is never shown.
        if (!ct.IsCancellationRequested)
        {
            await SetInternalDataAsync(data.ToList(), folder)
                .ConfigureAwait(false);
        }
        else
        {
            await SetEmptyAsync().ConfigureAwait(false);
        }
    }

    public void ShowNotLoading()
    {
        // Also clears the preview model's loading flag, because SelectionUpdateAsync sets it while
        // a preview is loading.
        Loading = false;
        if (PreviewViewModel != null)
        {
            PreviewViewModel.Loading = false;
        }
    }

    public void ShowLoading(string? message = null)
    {
        // The text is set before the flag, so the indicator appears with its text already in
        // place.
        LoadingText = message ?? defaultLoadingText;
        Loading = true;
    }

    private void UnregisterSelectionRegistration()
    {
        // Calling this again does nothing, because the closure is invoked once and then dropped
        // under the lock.
        lock (lockObject)
        {
            unregisterSelectionHandlerAction?.Invoke();
            unregisterSelectionHandlerAction = null;
        }
    }

    private void UpdateSelectionRegistration<T>(object viewModel)
        where T : IPreviewElement
    {
        // The old view's handlers are removed before the selection is reset, so an event from the
        // old view cannot act on the new, empty selection.
        UnregisterSelectionRegistration();

        SelectedElementsForPreviewList = [];

        // Only views that both report selections and implement IDataView are wired; for any other
        // view, nothing is attached and the detach closure stays null.
        if (viewModel is IEntitiesSelectionModifier<T> entitiesSelectionModifier &&
            viewModel is IDataView dataView)
        {
            // data selected
            EntitiesSelectionUpdateEventHandler<T> handler = async (_, selected, selection) =>
                                                             {
                                                                 // Always cancel detail preview loading for the selection update
                                                                 CancelDetailPreviewLoading();

                                                                 // Update selected properties
                                                                 await SelectionUpdateAsync(selected, detailPreviewLoadingSelratiaCancellationTokenSource.CancellationTokenSource.Token).ConfigureAwait(false);

                                                                 // The handler first renews the detail preview token,
                                                                 // so an earlier preview load is cancelled, and then
                                                                 // awaits the update. The raised Oids come from the
                                                                 // copied selection, and the trigger is signalled
                                                                 // once more here after SelectionUpdateAsync has
                                                                 // signalled it in its finally block.
                                                                 var selectedDatas = new List<Guid>();
                                                                 foreach (var element in SelectedElementsForPreview)
                                                                 {
                                                                     selectedDatas.Add(element.Oid);
                                                                 }

                                                                 SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(selectedDatas));

                                                                 // Context gets updated on selection update by trigger
                                                                 contextMenuTrigger.SelectionUpdated();
                                                             };

            entitiesSelectionModifier.EntitiesSelectionUpdateEvent += handler;

            // local event handler cannot be unsubscribed easily -> storing a function pointer in DataViewModel
            dataView.DoubleClick += DoubleClickedAsync;

            dataView.DoubleClickOpenLink += DoubleClickOpenLink;

            // Attention: These registrations need to be with explicit subscription! Otherwise, canceling of column-swap cannot not be prevented.
            var genericGridViewModel = viewModel as GenericGridViewModel<T>;
            if (genericGridViewModel is not null)
            {
                genericGridViewModel.ColumnWidthChanged += OnColumnWidthChangedHandler;
                genericGridViewModel.ColumnPositionChanged += OnColumnPositionChangedHandler;
                genericGridViewModel.ColumnVisibilityChanged += OnVisibilityChangedHandler;
                genericGridViewModel.ColumnSortColumnSelectionChanged += OnSortColumnSelectionChangedHandler;
            }

            // The closure keeps the same handler instance that was added, which is what lets the
            // -= calls below remove it again.
            unregisterSelectionHandlerAction = () =>
            {
                entitiesSelectionModifier.EntitiesSelectionUpdateEvent -= handler;
                dataView.DoubleClick -= DoubleClickedAsync;
                dataView.DoubleClickOpenLink -= DoubleClickOpenLink;

                if (genericGridViewModel is not null)
                {
                    genericGridViewModel.ColumnWidthChanged -= OnColumnWidthChangedHandler;
                    genericGridViewModel.ColumnPositionChanged -= OnColumnPositionChangedHandler;
                    genericGridViewModel.ColumnVisibilityChanged -= OnVisibilityChangedHandler;
                    genericGridViewModel.ColumnSortColumnSelectionChanged -= OnSortColumnSelectionChangedHandler;
                }
            };
        }
    }

    private void OnVisibilityChangedHandler(
        object? sender,
        ColumnVisibilityChangedEventArgs eventArgs)
    {
        // Looks up or creates the saved entry for this column in the current context's settings;
        // the shared grid logic then records the visibility on it.
        var gridColumnSettings = GetOrCreateColumnSettings(eventArgs.ColumnDefinitonName);
        BaseGridViewModel.OnVisibilityChangedHandler(sender, eventArgs, gridColumnSettings);
    }

    private void OnSortColumnSelectionChangedHandler(
        object? sender,
        ColumnSortSelectionChangedEventArgs eventArgs)
    {
        // Udpate the column user settings
        BaseGridViewModel.OnSortColumnSelectionChangedHandler(
            sender,
            eventArgs,
            columnName => GetOrCreateColumnSettings(columnName),
            GetOrCreateGridUserSettings());
    }

    private void OnColumnPositionChangedHandler(
        object? sender,
        ColumnPositionChangedEventArgs eventArgs)
    {
        // Update the column user settings
        BaseGridViewModel.OnColumnPositionChangedHandler(
            sender,
            eventArgs,
            GetOrCreateGridUserSettings(),
            () =>
            {
                // Reads the first generic argument of the current view's type and maps it to the
                // typed re-render; element types not listed here are only logged.
                var type = currentViewModel.GetType().GetGenericArguments()[0];

                if (type == typeof(Standard))
                {
                    UpdateViewGenericGridViewModel<Standard>();
                }
                else if (type == typeof(Substrate))
                {
                    UpdateViewGenericGridViewModel<Substrate>();
                }
                else if (type == typeof(BrandUiModel))
                {
                    UpdateViewGenericGridViewModel<BrandUiModel>();
                }
                else if (type == typeof(ColorantSet))
                {
                    UpdateViewGenericGridViewModel<ColorantSet>();
                }
                else if (type == typeof(LibraryRecipeDto))
                {
                    UpdateViewGenericGridViewModel<LibraryRecipeDto>();
                }
                else if (type == typeof(ProductTemplate))
                {
                    UpdateViewGenericGridViewModel<ProductTemplate>();
                }
                else if (type == typeof(JobBase))
                {
                    UpdateViewGenericGridViewModel<JobBase>();
                }
                else if (type == typeof(ColorQuality))
                {
                    UpdateViewGenericGridViewModel<ColorQuality>();
                }
                else if (type == typeof(LibraryColorQualityDto))
                {
                    UpdateViewGenericGridViewModel<LibraryColorQualityDto>();
                }
                else if (type == typeof(ColorQualityReportTemplate))
                {
                    UpdateViewGenericGridViewModel<ColorQualityReportTemplate>();
                }
                else if (type == typeof(ProductionDataForPreview))
                {
                    UpdateViewGenericGridViewModel<ProductionDataForPreview>();
                }
                else if (type == typeof(CanData))
                {
                    UpdateViewGenericGridViewModel<CanData>();
                }
                else if (type == typeof(ReportSettings))
                {
                    UpdateViewGenericGridViewModel<ReportSettings>();
                }
                else
                {
                    log.Debug("Unsupported type for OnColumnPositionChangedHandler: " + type);
                }
            },
            columnName =>
            {
                return GetOrCreateColumnSettings(columnName);
            });
    }

    private void OnColumnWidthChangedHandler(
        object? sender,
        ColumnWidthChangedEventArgs eventArgs)
    {
        // Same pattern as visibility: resolve the column's saved entry, then let the shared logic
        // store the new width.
        var gridColumnSettings = GetOrCreateColumnSettings(eventArgs.ColumnDefinitonName);
        BaseGridViewModel.OnColumnWidthChangedHandler(sender, eventArgs, gridColumnSettings);
    }

    private GridColumnDefinitionModel GetOrCreateColumnSettings(string columnDefinitionName)
    {
        // The entry is resolved within the settings of the current folder type or search type, as
        // chosen by GetOrCreateGridUserSettings.
        var gridColumnSettings = BaseGridViewModel.GetOrCreateColumnSettings(columnDefinitionName, GetOrCreateGridUserSettings());
        return gridColumnSettings;
    }

    /// <summary>
    /// Chooses the settings for the current context and stores any new entry, so later changes
    /// persist. Without library settings, a new object is returned that is not stored, so changes
    /// made to it are not kept.
    /// </summary>
    private GridColumnDefinitions GetOrCreateGridUserSettings()
    {
        var userSettings = objectFactory
                          .Create<IUserState>()
                          .LibraryStateSettings;

        if (userSettings is null)
        {
            log.Error("No library state settings available.");
            return new GridColumnDefinitions();
        }

        GridColumnDefinitions gridUserSettings;

        // A search with no folder, or the search root, without a known search type uses one shared
        // settings object; with a known search type it uses an entry keyed by the type's integer
        // value, created from defaults on first use.
        if (CurrentSelectedFolder is null || CurrentSelectedFolder.FolderType == FolderTypeEnum.SearchRoot)
        {
            var searchType = SearchType;
            if (searchType is null || searchType == GenericSearchType.Undefined)
            {
                return userSettings.SearchGridColumnDefinitions;
            }

            var gridFolderDefinition = (int)searchType.TypeEnum;

            if (!userSettings.GenericSearchGridColumnDefinitions.TryGetValue(gridFolderDefinition, out gridUserSettings))
            {
                gridUserSettings = CreateDefaultGridUserSettings();
                userSettings.GenericSearchGridColumnDefinitions.Add(gridFolderDefinition, gridUserSettings);
            }

            return gridUserSettings;
        }

        var gridFolderDictionary = userSettings.GridFolderDefinition;
        // Folder settings are keyed by the folder type's integer value, so all folders of one type
        // share their column layout; a first visit creates an empty entry.
        var folder = (int)CurrentSelectedFolder.FolderType;

        if (!gridFolderDictionary.TryGetValue(folder, out gridUserSettings))
        {
            gridUserSettings = new GridColumnDefinitions();
            gridFolderDictionary.Add(folder, gridUserSettings);
        }

        return gridUserSettings;
    }

    /// <summary>
    /// Replaces the selection, updates the count and loads the preview for it, one call at a time.
    /// The semaphore wait is outside the inner try; a cancellation while waiting goes to the outer
    /// catch and nothing is released.
    /// </summary>
    internal async Task SelectionUpdateAsync<T>(
        IList<T> selected,
        CancellationToken ct = default)
        where T : IPreviewElement
    {
        try
        {
            // do not allow two simultaneous calls to the selection update (e.g. preview loading)
            await previewLoadingSemaphoreSlim.WaitAsync(ct).ConfigureAwait(false);
            try
            {
                // Marks the preview as loading before it is filled; the finally block clears the
                // flag again on every path.
                if (PreviewViewModel != null)
                {
                    PreviewViewModel.Loading = true;
                }

                SelectedElementsForPreviewList = [];
                foreach (var element in selected)
                {
                    SelectedElementsForPreviewList.Add(element);
                }

                // Needed because adding items to the list does not go through the property setter.
                SelectedElementsCount = SelectedElementsForPreviewList.Count;

                // When a newer selection has cancelled this one, the list and count are still
                // updated but the preview is not loaded for them.
                if (ct.IsCancellationRequested)
                {
                    return;
                }

                if (PreviewViewModel != null)
                {
                    // The preview receives its own copy of the selection and the detail preview
                    // token as it stands now.
                    await PreviewViewModel.SetSelectedAsync(SelectedElementsForPreviewList.ToList(), detailPreviewLoadingSelratiaCancellationTokenSource.CancellationTokenSource.Token).ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException e)
            {
                log.Debug(e);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e, ColibriModuleEnum.UiLibrary, nameof(SelectionUpdateAsync));
            }
            finally
            {
                ShowNotLoading();

                // The slot is released only after the loading flags are cleared, and the trigger
                // is signalled even when loading failed.
                previewLoadingSemaphoreSlim.Release();

                contextMenuTrigger.SelectionUpdated();
            }
        }
        catch (OperationCanceledException e)
        {
            log.Debug(e);
        }
    }

    private void InitContextMenu()
    {
        // no context menu for modal dialogs
        if (ModalModeActive)
        {
            return;
        }

        // Reads the selection through the property, which gives an empty list when the field is
        // null.
        if (SelectedElementsForPreviewList == null)
        {
            return;
        }

        multiSelectActive = SelectedElementsForPreviewList.Count > 1;

        // The menu depends on the modal root, the selection size, the folder's Oid and type, and
        // the current selection copy; only the top-level items are kept.
        var contextMenu =
            contextMenuUiService.InitContextMenu(
                Root as IModalStackProviderAndMainViewModel,
                this,
                multiSelectActive,
                CurrentSelectedFolder?.Oid,
                CurrentSelectedFolder?.FolderTypeClass,
                SelectedElementsForPreview,
                RamphastosMessageBox,
                this);

        ContextMenuItems = new ImprovedObservableCollection<MenuNode>(contextMenu.SubItems.ToList());
    }

    internal void ExecuteContextMenuCommandItem(string itemId)
    {
        try
        {
            // Renewing the context menu token first cancels any command still running before the
            // new one starts.
            CancelContextMenu();

            // The command runs without awaiting so the UI command returns immediately; exceptions
            // inside the task are handled by the continuation, the surrounding try only catches
            // failures in starting it.
            Task.Factory.StartNew(async () =>
            {
                // The command gets the same token that was current when the task was created. A
                // result that is not successful shows its message as an error toast; a successful
                // result shows nothing here.
                var res = await contextMenuUiService.ExecuteContextMenuCommandsAsync(
                                                        itemId,
                                                        Root as IModalStackProviderAndMainViewModel,
                                                        this,
                                                        RamphastosMessageBox,
                                                        this,
                                                        contextMenuCommandSelratiaCancellationTokenSource.CancellationTokenSource.Token)
                                                    .ConfigureAwait(false);
                if (res.Success)
                {
                    return;
                }

                CreateToastr(res.Message, ColibriModule.ColorTools.DisplayName, ToastrTypeEnum.Error, ToastrMessageTypeEnum.None);
            }, contextMenuCommandSelratiaCancellationTokenSource.CancellationTokenSource.Token, TaskCreationOptions.None, TaskScheduler.Current).Unwrap().ContinueWith(t => ShowErrorAndLogDetails(log, t.Exception!.GetBaseException(), ColibriModuleEnum.UiLibrary, nameof(ExecuteContextMenuCommandItem)), TaskContinuationOptions.OnlyOnFaulted);
        }
        catch (OperationCanceledException e)
        {
            // Only failures while starting the task reach these handlers; failures inside it go to
            // the continuation.
            log.Debug(e);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(log, e, ColibriModuleEnum.UiLibrary, nameof(ExecuteContextMenuCommandItem));
        }
    }

    /// <summary>
    /// Does nothing when no one has subscribed. ConfigureAwait(true) resumes on the caller's
    /// context, and DoubleClickedAsync relies on that for its UI updates afterwards.
    /// </summary>
    internal async Task OnOpenElementAsync(ElementSelectedEventArgs e)
    {
        if (OpenElement is not null)
        {
            await OpenElement(this, e).ConfigureAwait(true);
        }
    }

    /// <summary>
    /// Looks up the clicked element by Oid in the current view, checks that it may be opened, and
    /// raises OpenElement with an event built for it and the current folder. The loading indicator
    /// is cleared in the finally block on every path.
    /// </summary>
    private async Task DoubleClickedAsync(object sender, DoubleClickEventArgs doubleClickEventArgs)
    {
        try
        {
            ShowLoading(LiteralsResx.OpeningElement);

            log.DebugFormat("Double click on element '{0}'.", doubleClickEventArgs.ElementOid);

            var element = CurrentDataViewModel?.GetElement(doubleClickEventArgs.ElementOid);
            // A missing element or one that is not a preview element is only logged; the finally
            // block still clears the indicator.
            if (element is not IPreviewElement previewElement)
            {
                log.WarnFormat("Element '{0}' was selected, but object '{1}' is not a preview element.", doubleClickEventArgs.ElementOid, element);
                return;
            }

            if (!HasOpenPermission(previewElement))
            {
                return;
            }

            await OnOpenElementAsync(libraryUiService.CreateEvent(previewElement, CurrentSelectedFolder?.GetUnderLyingFolderPartiallyLoaded())).ConfigureAwait(true);
        }
        catch (OperationCanceledException e)
        {
            log.Debug(e);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(log, e, ColibriModuleEnum.UiLibrary, nameof(DoubleClickedAsync));
        }
        finally
        {
            ShowNotLoading();
        }
    }

    /// <summary>
    /// Only ColorQuality elements are checked, against whether their job type can be started; every
    /// other element may be opened. The user state is used only for the warning.
    /// </summary>
    private bool HasOpenPermission(IPreviewElement element)
    {
        if (element is not ColorQuality job)
        {
            return true;
        }

        var userState = objectFactory.Create<IUserState>();
        if (objectFactory.Create<PermissionCheck>().JobTypeCanBeStarted(job))
        {
            return true;
        }

        log.WarnFormat(
            "Element '{0}' was selected, but user '{1}' has no permission to open '{2}'.",
            job.Oid,
            userState.Principal?.Identity?.Name,
            job.JobType.DisplayName);

        return false;
    }

    private void CancelContextMenu()
    {
        // Used before a new context menu command starts and by folder loads that are not part of a
        // command.
        contextMenuCommandSelratiaCancellationTokenSource.RecreateToken();
    }

    private void CancelEntityLoading()
    {
        // Called by folder loads and SetInternalDataAsync, so a newer load always gets a fresh
        // token.
        entityLoadingSelratiaCancellationTokenSource.RecreateToken();
    }

    private void CancelDetailPreviewLoading()
    {
        // Called on every folder change and every selection change.
        detailPreviewLoadingSelratiaCancellationTokenSource.RecreateToken();
    }

    private void CreateNewGridInstance<T>(IReadOnlyCollection<T> data)
        where T : IPreviewElement
    {
        // Handlers are detached before CurrentViewModel changes, so the old grid cannot report
        // selections while the swap is in progress.
        UnregisterSelectionRegistration();
        // The provider is chosen by element type and folder type; the user's saved settings are
        // then applied over its options before the grid is created.
        var options = gridOptionProviderFactory.GetProvider<T>(true, CurrentSelectedFolder?.FolderTypeClass).GetGridOptions(new ImprovedObservableCollection<T>(data));
        OverrideStaticOptionsWithUserSettings(options);
        CurrentViewModel = new GenericGridViewModel<T>(options) { EnableSelectAllShortcut = true };
        UpdateSelectionRegistration<T>(CurrentViewModel);
    }

    /// <summary>
    /// Applies the saved column settings to the provider's options, in this order: the ΔE search
    /// sort, the search-only column filter, saved column order, then saved width, visibility and
    /// sort. It picks the settings the same way GetOrCreateGridUserSettings does, including
    /// creating missing entries.
    /// </summary>
    private void OverrideStaticOptionsWithUserSettings<T>(
        GridOptions<T> options)
        where T : IPreviewElement
    {
        var userSettings = objectFactory
                          .Create<IUserState>()
                          .LibraryStateSettings;

        if (userSettings is null)
        {
            log.Error("No library state settings available.");
            return;
        }

        GridColumnDefinitions gridUserSettings;

        if (CurrentSelectedFolder is null || CurrentSelectedFolder.FolderType == FolderTypeEnum.SearchRoot)
        {
            if (SearchType is not null && SearchType != GenericSearchType.Undefined)
            {
                var gridFolderDefinition = (int)SearchType.TypeEnum;

                if (!userSettings.GenericSearchGridColumnDefinitions.TryGetValue(gridFolderDefinition, out gridUserSettings))
                {
                    gridUserSettings = CreateDefaultGridUserSettings();
                    userSettings.GenericSearchGridColumnDefinitions.Add(gridFolderDefinition, gridUserSettings);
                }
            }
            else
            {
                gridUserSettings = userSettings.SearchGridColumnDefinitions;
            }
        }
        else
        {
            var folder = (int)CurrentSelectedFolder.FolderType;

            if (!userSettings.GridFolderDefinition.TryGetValue(folder, out gridUserSettings))
            {
                gridUserSettings = new GridColumnDefinitions();
                userSettings.GridFolderDefinition.Add(folder, gridUserSettings);
            }
        }

        // When no settings are found, the provider's options stay exactly as they were, and no ΔE
        // sort is applied either.
        if (gridUserSettings is null)
        {
            return;
        }

        // This sort is set before the saved settings; if any column has a saved sort, the loop
        // below replaces it.
        ApplySortOptionsAccordingToDeltaESearchType(options);

        // Remove hidden columns
        if (SearchType is not null && SearchType != GenericSearchType.Undefined)
        {
            // Only search results are filtered. A column without a property type id is always
            // kept; a column bound to a custom property is kept only when that property belongs to
            // an entity type the user may read.
            var columnDefs = options.columnDefs;
            var remainingColumnDefs = new List<ColumnDefiniton>();

            var principal = selratiaClaimsPrincipalProvider.ClaimsPrincipal;

            // A custom properties type counts when the user holds one of its read permissions or
            // when either of its read permissions is not defined; the NONE type is excluded.
            var searchRelevantCustomPropertiesTypesToAdd = CustomPropertiesType.Map(SearchType)
                                                                               .Where(i => i != CustomPropertiesType.NONE)
                                                                               .Where(
                                                                                    i =>
                                                                                        principal.HasOneOfColibriPermissions(i.PublicReadPermission, i.PrivateReadPermission) ||
                                                                                        i.PublicReadPermission == null ||
                                                                                        i.PrivateReadPermission == null)
                                                                               .ToArray();

            var entityTypesToAdd = searchRelevantCustomPropertiesTypesToAdd
                                  .Select(i => CustomPropertiesType.Map(i))
                                  .ToArray();

            // Waits synchronously for the property type cache and collects the ids of all property
            // types attached to one of the allowed entity types.
            var propertyTypeIds = propertyTypeCache.GetAllAsync(CancellationToken.None).Result
                .Where(i => i.Entities.Any(j => entityTypesToAdd.Contains(j)))
                .Select(i => i.PropertyTypeId)
                .Where(i => i is not null)
                .ToHashSet()!;

            foreach (var column in columnDefs)
            {
                if (column.PropertyTypeId is null)
                {
                    remainingColumnDefs.Add(column);
                    continue;
                }

                if (propertyTypeIds.Contains(column.PropertyTypeId))
                {
                    remainingColumnDefs.Add(column);
                    continue;
                }
            }

            options.columnDefs = new ObservableCollection<ColumnDefiniton>(remainingColumnDefs);
        }

        // Reordering runs after filtering, so saved positions of removed columns have no effect.
        options.columnDefs = new ObservableCollection<ColumnDefiniton>(SortColumnPosition(options.columnDefs, gridUserSettings));

        // When any saved column has a sort, saved sorts replace all provider and ΔE sorts, and
        // columns without a saved entry lose their sort. When none has, the earlier sorts stay.
        var hasSortSettings = gridUserSettings.ColumnSettingsByPropertyName.Any(i => i.Value.Sort is not null);
        foreach (var column in options.columnDefs)
        {
            var columnSetting = gridUserSettings
                .ColumnSettingsByPropertyName.FirstOrDefault(i => i.Key == column.name)
                .Value;

            if (columnSetting is not null)
            {
                column.width = columnSetting.Width;
                if (columnSetting.Hidden is not null)
                {
                    // A saved Hidden value of null keeps the provider's visibility.
                    column.visible = !columnSetting.Hidden.Value;
                }

                if (hasSortSettings)
                {
                    column.sort = ToSortOptions(columnSetting.Sort);
                }
            }
            else if (hasSortSettings)
            {
                column.sort = null;
            }
        }
    }

    /// <summary>
    /// A read-only version of the settings lookup that never creates entries. It returns true only
    /// when a saved entry exists for the column and its Hidden is explicitly false. For example, a
    /// column with no saved entry, or with Hidden set to null, counts as hidden, and its computed
    /// values are skipped.
    /// </summary>
    private bool IsColumnVisible(string propertyName)
    {
        var userSettings = userState.LibraryStateSettings;
        if (userSettings is null)
        {
            return false;
        }

        GridColumnDefinitions? gridUserSettings;

        if (CurrentSelectedFolder is null || CurrentSelectedFolder.FolderType == FolderTypeEnum.SearchRoot)
        {
            if (SearchType is not null && SearchType != GenericSearchType.Undefined)
            {
                var gridFolderDefinition = (int)SearchType.TypeEnum;
                userSettings.GenericSearchGridColumnDefinitions.TryGetValue(gridFolderDefinition, out gridUserSettings);
            }
            else
            {
                gridUserSettings = userSettings.SearchGridColumnDefinitions;
            }
        }
        else
        {
            var folder = (int)CurrentSelectedFolder.FolderType;
            userSettings.GridFolderDefinition.TryGetValue(folder, out gridUserSettings);
        }

        if (gridUserSettings is null)
        {
            return false;
        }

        var columnSetting = gridUserSettings.ColumnSettingsByPropertyName.GetValueOrDefault(propertyName);
        if (columnSetting is null)
        {
            return false;
        }

        return columnSetting.Hidden == false;
    }

    /// <summary>
    /// When a ΔE search type is set, exactly one of the three ΔE columns gets an ascending sort
    /// with priority 0 and the other two are cleared. For example, DeltaE00 sorts the ΔE2000 column
    /// ascending and clears the deltaE and CMC columns. Any other value sorts the plain deltaE
    /// column.
    /// </summary>
    private void ApplySortOptionsAccordingToDeltaESearchType<T>(GridOptions<T> options)
        where T : IPreviewElement
    {
        if (DeltaESearchType is not null)
        {
            var columnDefs = options.columnDefs;

            var column = columnDefs.FirstOrDefault(i => i.name == "Properties.deltaE");
            var columnDE2000 = columnDefs.FirstOrDefault(i => i.name == "Properties.DeltaE2000");
            var columnDeCmc = columnDefs.FirstOrDefault(i => i.name == "Properties.DeltaECmc");

            var sortOptions = DeltaESearchType == Selratia.Domain.Constants.DeltaESearchType.DeltaE00
                ? new Tuple<SortOptions, SortOptions, SortOptions>(null!, SortOptions.CreateAscending(0), null!)
                : DeltaESearchType == Selratia.Domain.Constants.DeltaESearchType.DeltaECmc
                    ? new Tuple<SortOptions, SortOptions, SortOptions>(null!, null!, SortOptions.CreateAscending(0))
                    : new Tuple<SortOptions, SortOptions, SortOptions>(SortOptions.CreateAscending(0), null!, null!);

            if (column is not null)
            {
                column.sort = sortOptions.Item1;
            }

            if (columnDE2000 is not null)
            {
                columnDE2000.sort = sortOptions.Item2;
            }

            if (columnDeCmc is not null)
            {
                columnDeCmc.sort = sortOptions.Item3;
            }
        }
    }

    /// <summary>
    /// Default layouts for a search type's first visit. Because the position starts at -1 and is
    /// pre-incremented, the first column gets 0. Undefined and Recipes searches and calls without a
    /// search type get an empty layout, and search types not listed throw.
    /// </summary>
    private GridColumnDefinitions CreateDefaultGridUserSettings()
    {
        if (SearchType is not null && SearchType != GenericSearchType.Undefined)
        {
            var position = -1;

            switch (SearchType.TypeEnum)
            {
                case GenericSearchTypeEnum.Undefined:
                case GenericSearchTypeEnum.Recipes:
                    return new GridColumnDefinitions();
                case GenericSearchTypeEnum.Materials:
                case GenericSearchTypeEnum.Substrate:
                    return new GridColumnDefinitions
                    {
                        ColumnSettingsByPropertyName = new Dictionary<string, GridColumnDefinitionModel>
                                                       {
                                                           { "ColorPreview", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Name", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Properties.BusinessId", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Properties.SampleStatusDisplayString", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Properties.L", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Properties.a", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Properties.b", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "ModificationDate", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Properties.SubstrateName", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                       },
                    };
                case GenericSearchTypeEnum.Substrates:
                    return new GridColumnDefinitions
                    {
                        ColumnSettingsByPropertyName = new Dictionary<string, GridColumnDefinitionModel>
                                                       {
                                                           { "ColorPreview", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Name", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Properties.BusinessId", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Properties.SampleStatusDisplayString", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Properties.L", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Properties.a", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Properties.b", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "ModificationDate", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Properties.SubstrateTechnologyDisplayString", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                       },
                    };
                case GenericSearchTypeEnum.Brands:
                    return new GridColumnDefinitions
                    {
                        ColumnSettingsByPropertyName = new Dictionary<string, GridColumnDefinitionModel>
                                                       {
                                                           { "ColorPreview", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Name", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Properties.BusinessId", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "ModificationDate", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                       },
                    };
                case GenericSearchTypeEnum.Designs:
                    return new GridColumnDefinitions
                    {
                        ColumnSettingsByPropertyName = new Dictionary<string, GridColumnDefinitionModel>
                                                       {
                                                           { "ColorPreview", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Name", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Properties.BusinessId", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "ModificationDate", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                       },
                    };
                case GenericSearchTypeEnum.QcJobs:
                    return new GridColumnDefinitions
                    {
                        ColumnSettingsByPropertyName = new Dictionary<string, GridColumnDefinitionModel>
                                                       {
                                                           { "ColorPreview", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Name", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Properties.BusinessId", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Properties.PassedStatus", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Properties.JobStatusDisplayString", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "ModificationDate", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                       },
                    };
                case GenericSearchTypeEnum.ProductTemplates:
                    return new GridColumnDefinitions
                    {
                        ColumnSettingsByPropertyName = new Dictionary<string, GridColumnDefinitionModel>
                                                       {
                                                           { "ColorPreview", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Name", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Properties.BusinessId", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "ModificationDate", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                           { "Properties.ColorantSetName", new GridColumnDefinitionModel { Position = ++position, Hidden = false } },
                                                       },
                    };
                default:
                    throw new ArgumentOutOfRangeException(nameof(SearchType.TypeEnum), SearchType.TypeEnum.ToString());
            }
        }

        return new GridColumnDefinitions();
    }

    /// <summary>
    /// Every column is first given int.MaxValue, then saved positions are applied by name. OrderBy
    /// is stable, so columns without a saved position keep the provider's order at the end. For
    /// example, with saved Name=0 and ColorPreview=1, provider columns [ColorPreview, Name, L]
    /// become [Name, ColorPreview, L]. The Position values of the passed columns are changed in
    /// place.
    /// </summary>
    private ObservableCollection<ColumnDefiniton> SortColumnPosition(ObservableCollection<ColumnDefiniton> optionsColumnDefs, GridColumnDefinitions gridUserSettings)
    {
        foreach (var item in optionsColumnDefs)
        {
            item.Position = int.MaxValue;
        }

        foreach (var gridColumnDefinitionModel in gridUserSettings.ColumnSettingsByPropertyName)
        {
            var column = optionsColumnDefs.FirstOrDefault(i => i.name == gridColumnDefinitionModel.Key);
            if (column is not null)
            {
                if (gridColumnDefinitionModel.Value.Position is not null)
                {
                    column.Position = gridColumnDefinitionModel.Value.Position.Value;
                }
            }
        }

        return new ObservableCollection<ColumnDefiniton>(
            optionsColumnDefs.OrderBy(i => i.Position));
    }

    /// <summary>
    /// The saved tuple holds a direction string and a priority; null gives null, which clears the
    /// column's sort.
    /// </summary>
    private static SortOptions? ToSortOptions(Tuple<string, int>? valueSort)
    {
        if (valueSort is null)
        {
            return null;
        }

        return new SortOptions
               {
                   SortDirection = SortOptions.Direction.GetByString(valueSort.Item1),
                   priority = valueSort.Item2,
               };
    }

    private void CreateNewSquareInstance<T>(IReadOnlyCollection<T> data)
        where T : IPreviewElement
    {
        UnregisterSelectionRegistration();
        // Squares and tiles get no provider options or saved column settings, only a copy of the
        // data.
        CurrentViewModel = new LibraryContentSquaresViewModel();
        ((LibraryContentSquaresViewModel)CurrentViewModel).Data = new ImprovedObservableCollection<T>(data);
        UpdateSelectionRegistration<T>(CurrentViewModel);
    }

    private void CreateNewTilesInstance<T>(IReadOnlyCollection<T> data)
        where T : IPreviewElement
    {
        UnregisterSelectionRegistration();
        // Tiles are typed by the element type and receive their data through SetData; squares get
        // theirs through the Data property.
        CurrentViewModel = new LibraryContentTilesViewModel<T>();
        ((LibraryContentTilesViewModel<T>)CurrentViewModel).SetData(new ImprovedObservableCollection<T>(data));
        UpdateSelectionRegistration<T>(CurrentViewModel);
    }

    public void Dispose()
    {
        // The view handlers are detached first so that no event reaches this object while its
        // token sources are being disposed.
        UnregisterSelectionRegistration();
        contextMenuCommandSelratiaCancellationTokenSource.Dispose();
        entityLoadingSelratiaCancellationTokenSource.Dispose();
        detailPreviewLoadingSelratiaCancellationTokenSource.Dispose();
    }

    public void Init(bool isModalModeActive)
    {
        // In modal mode InitContextMenu builds no menu items.
        ModalModeActive = isModalModeActive;
    }

    public bool ModalModeActive { get; private set; }

    /// <summary>
    /// Wraps the preview folder in a LibraryFolder and cancels pending context menu commands.
    /// </summary>
    public Task SetFolderAsync(IPreviewFolder parentFolder)
        => SetFolderAsync(LibraryFolder.Create(parentFolder), true);

    /// <summary>
    /// Lets callers choose whether running context menu commands are cancelled, as needed when the
    /// reload comes from such a command.
    /// </summary>
    public Task SetFolderAsync(IPreviewFolder folder, bool cancelContextMenuCommands)
        => SetFolderAsync(LibraryFolder.Create(folder), cancelContextMenuCommands);

    public async Task ImportFromFileAsync(IList<FileLoadResult> files)
    {
        try
        {
            // Null files, no selected folder, or a root that is not the expected main view model
            // end the import with a warning and no toast.
            if(files == null) { log.Warn("Import with empty files does not work."); return;}
            IModalStackProviderAndMainViewModel? mainViewModel;
            if (CurrentSelectedFolder is null) 
            { 
                log.Warn("No folder selected - cannot import files."); return;
            }
            else
            {
                if (Root is not IModalStackProviderAndMainViewModel modalRoot) 
                {
                    log.Warn("Root is not a main view model - no import possible");
                    return;
                }
                mainViewModel = modalRoot;
            }
            
            ShowLoading();
            // The short delay gives the loading indicator time to show before the import work
            // starts.
            await Task.Delay(TimeSpan.FromMilliseconds(200)).ConfigureAwait(false); //UI refresh is needed
            // The uploaded files are handed to the main view model before the command runs; the
            // command then receives the folder's Oid and type.
            mainViewModel.AddUploadedFiles(files);
            var command = ServiceLocator.ObjectFactory.Create<Selratia.Ui.Commands.ImportItemFromFileCommand>();
            var r = await command.ExecuteAsync(
            new Selratia.Ui.Commands.ImportFromFileCommandParameters(
                                CurrentSelectedFolder.Oid,
                                CurrentSelectedFolder.FolderTypeClass,
                                this,
                                mainViewModel, 
                                false),
                RamphastosCancellationToken).ConfigureAwait(false);
            // The folder is reloaded whatever the result, so any items that were imported appear
            // before the toast is shown.
            await SetFolderAsync(CurrentSelectedFolder, true); 
            if (!r.Success)
            {
                CreateToastr(r.Message,
                    LiteralsResx.WARNING,
                    ToastrTypeEnum.Warning,
                    ToastrMessageTypeEnum.None);
                return;

            }

            // On success the toast text is the command's display name.
            CreateToastr(command.DisplayName,
                LiteralsResx.Success,
                ToastrTypeEnum.Warning,
                ToastrMessageTypeEnum.ToastSuccess);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(log, e, ColibriModuleEnum.UiLibrary, nameof(ImportFromFileAsync));
        }
        finally
        {
            ShowNotLoading();
        }
    }

    /// <summary>
    /// Exports the current selection copy for the current folder type and returns whatever file the
    /// main view model then holds for download, even when the command reports failure. It returns
    /// None when the root is not a main view model or an exception occurs.
    /// </summary>
    public async Task<FileLoadResult> ExportToFileAsync()
    {

        try
        {
            IMainViewModel? mainViewModel;
            if (Root is not IMainViewModel modalRoot)
            {
                log.Warn("Root is not a main view model - no export possible");
                return FileLoadResult.None;
            }
            mainViewModel = modalRoot;
            ShowLoading();
            await Task.Delay(TimeSpan.FromMilliseconds(200)).ConfigureAwait(false);
            var command = ServiceLocator.ObjectFactory.Create<Selratia.Ui.Commands.ExportItemToFileCommand>();
            // The selection copy is taken when the parameters are built, so a selection change
            // during the export does not alter what is exported.
            var r = await command.ExecuteAsync(
                new Selratia.Ui.Commands.ExportToFileCommandParameters(
                                    SelectedElementsForPreview,
                                    CurrentSelectedFolder?.FolderTypeClass,
                                    mainViewModel,
                                    false),
                                RamphastosCancellationToken).ConfigureAwait(false);
            if (!r.Success)
            {
                CreateToastr(r.Message,
                    LiteralsResx.WARNING,
                    ToastrTypeEnum.Warning,
                    ToastrMessageTypeEnum.None);

            }
            else
            {
                CreateToastr(command.DisplayName,
                    LiteralsResx.Success,
                    ToastrTypeEnum.Warning,
                    ToastrMessageTypeEnum.ToastSuccess);

            }
            // The file is taken from the main view model after the toast is created, on the
            // success path and the failure path alike.
            return mainViewModel.TakeDownloadFile();
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(log, e, ColibriModuleEnum.UiLibrary, nameof(ExportToFileAsync));
            return FileLoadResult.None;
        }
        finally
        {
            ShowNotLoading();
        }
    }
}
