/*
 * Backs an editor for the per-can prices of price lists. It loads colorant sets and price lists,
 * keeps one CanPriceExt row for each can price of the selected list, and shows the rows of the
 * selected colorant set in a grid. Changing the price list rebuilds the grid and its rows, while
 * changing the colorant set only refilters them. UpdateGridData is the one place that syncs rows
 * with the list's CanPrices and hands the grid a fresh filtered copy. Prices come from a selection
 * dialog or a file import, are removed by RemoveCanSize, and SaveUiValuesAsync writes every loaded
 * list. InitAsync has to run first.
 */
namespace Selratia.Ui.PriceCalculatorEditor.ViewModels;

using System.Collections.ObjectModel;
using Selratia.Domain;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Commands;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tuples.PriceCalculation;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main.Models;
using Selratia.Ui.PriceCalculatorEditor.Models;
using ObriLin.Core.Commands;
using ObriLin.Core.Files;
using ObriLin.Core.MessageBox;

public class CanPricesEditorViewModel : ColibriViewModel, IDisposable, IPriceCalculationViewModel
{

    private readonly IColibriLogger logger;
    private readonly IPriceListRepository priceListRepository;
    private readonly ICanPriceFactory canPriceFactory;
    private readonly ICanPriceImportService importService;
    private readonly ICanDataRepository canDataRepository;
    private readonly IPriceCalculationHelper priceCalculationHelper;

    private readonly CanSizeEditorContextMenuUiService canSizeEditorContextMenuUiService;
    private readonly ILibraryUiService uiService;

    /// <summary>
    /// Every loaded price list; the import and SaveUiValuesAsync work on all of them, not only on
    /// the selected one.
    /// </summary>
    private IList<PriceList> allPriceLists;
    private bool loading;
    private PriceList selectedPriceList;
    private Guid selectedColorantSetOid;
    /// <summary>
    /// Rows for every can price of the selected list across all colorant sets; the grid only
    /// receives the filtered copy built by AllCanPriceExtFiltered.
    /// </summary>
    private ImprovedObservableCollection<CanPriceExt> allCanPriceExt;

    /// <summary>
    /// Cache of CanData filled by CreateCanPriceExt, so a can already held here is not fetched from
    /// the repository again.
    /// </summary>
    private IList<CanData> allCanData = [];
    private IList<ColorantSet> allColorantSets = [];
    private GenericGridViewModel<CanPriceExt> allCanPricesGridViewModel;
    private ImprovedObservableCollection<MenuNode> contextMenuCanSizeItems;

    private RamphastosVoidCommand addCanSizeCommand;
    private RamphastosVoidCommand updateContextMenuCommand;
    private RamphastosCommand executeContextMenuCommand;

    public CanPricesEditorViewModel(
        CanSizeEditorContextMenuUiService canSizeEditorContextMenuUiService,
        IColibriLogger logger,
        IPriceListRepository priceListRepository,
        ILibraryUiService uiService,
        ICanPriceFactory canPriceFactory,
        ICanDataRepository canDataRepository,
        ICanPriceImportService importService,
        IPriceCalculationHelper priceCalculationHelper)
    {
        this.canSizeEditorContextMenuUiService = canSizeEditorContextMenuUiService;
        this.logger = logger;
        this.priceListRepository = priceListRepository;
        this.uiService = uiService;
        this.canPriceFactory = canPriceFactory;
        this.canDataRepository = canDataRepository;
        this.importService = importService;
        this.priceCalculationHelper = priceCalculationHelper;

        // Starts empty; the items are built by InitContextMenu each time UpdateContextMenuCommand
        // runs.
        this.ContextMenuCanSizeItems = [];
        // Builds the grid before any price list is chosen, so AllCanPricesGridViewModel exists for
        // UpdateGridData; with no list selected, the price header has no currency.
        this.InitializeCanPriceGrid();
    }

    public IList<PriceList> AllPriceLists
    {
        get => this.allPriceLists;
        set => this.SetValue(ref this.allPriceLists, value, nameof(this.AllPriceLists));
    }

    public bool Loading
    {
        get => this.loading;
        set => this.SetValue(ref this.loading, value, nameof(this.Loading));
    }

    [DoNotSerializeToUi]
    public PriceList SelectedPriceList
    {
        get => this.selectedPriceList;
        set
        {
            this.SetValue(ref this.selectedPriceList, value, nameof(this.SelectedPriceList));
            // The grid is rebuilt rather than just refilled because the price column header
            // carries the selected list's currency label.
            this.InitializeCanPriceGrid();
            // Rows of the previous list are dropped so that UpdateGridData recreates them from the
            // new list's CanPrices.
            this.AllCanPriceExt.Clear();
            this.UpdateGridData();
        }
    }

    public Guid? SelectedPriceListOid
    {
        get => this.selectedPriceList?.Oid;
        set
        {
            // When nothing matches, including a null value, no list is selected and UpdateGridData
            // then removes every row. The assignment runs the full rebuild in the setter, and the
            // two notifications after it refresh bindings on either property.
            this.SelectedPriceList = this.AllPriceLists.FirstOrDefault(i => i.Oid == value);
            this.OnPropertyChanged(nameof(this.SelectedPriceList));
            this.OnPropertyChanged(nameof(this.SelectedPriceListOid));
        }
    }

    public Guid SelectedColorantSetOid
    {
        get => this.selectedColorantSetOid;
        set
        {
            this.SetValue(ref this.selectedColorantSetOid, value, nameof(this.SelectedColorantSetOid));
            // Only the filter changes here; rows for the list already exist, so UpdateGridData
            // mainly reassigns the grid data.
            this.UpdateGridData();
        }
    }

    /// <summary>
    /// Builds a new collection on each read. A row with no CanData counts as Guid.Empty, so it
    /// shows only while the selected colorant set is Guid.Empty, for example when AllColorantSets
    /// is empty.
    /// </summary>
    private ImprovedObservableCollection<CanPriceExt> AllCanPriceExtFiltered => new(this.AllCanPriceExt.Where(i => (i.CanData?.ColorantSetOid ?? Guid.Empty) == this.SelectedColorantSetOid).ToList());

    [DoNotSerializeToUi]
    public ImprovedObservableCollection<CanPriceExt> AllCanPriceExt
    {
        // Created lazily, so readers such as UpdateGridData get an empty collection instead of
        // null.
        get => this.allCanPriceExt ??= [];
        set => this.SetValue(ref this.allCanPriceExt, value, nameof(this.AllCanPriceExt));
    }

    [DoNotSerializeToUi]
    public IList<CanData> AllCanData
    {
        get => this.allCanData;
        // Plain setter without change notification; the property is marked not to be serialized to
        // the UI.
        set => this.allCanData = value;
    }

    public IList<ColorantSet> AllColorantSets
    {
        get => this.allColorantSets;
        set => this.SetValue(ref this.allColorantSets, value, nameof(this.AllColorantSets));
    }

    public GenericGridViewModel<CanPriceExt> AllCanPricesGridViewModel
    {
        get => this.allCanPricesGridViewModel;
        private set => this.SetValue(ref this.allCanPricesGridViewModel, value, nameof(this.AllCanPricesGridViewModel));
    }

    public ImprovedObservableCollection<MenuNode> ContextMenuCanSizeItems
    {
        get => this.contextMenuCanSizeItems;
        set => this.SetValue(ref this.contextMenuCanSizeItems, value, nameof(this.ContextMenuCanSizeItems));
    }

    /// <summary>
    /// Created on first read and reused from the field afterwards.
    /// </summary>
    public RamphastosVoidCommand AddCanSizeCommand => this.addCanSizeCommand ?? this.CreateCommand(ref this.addCanSizeCommand, async () => await this.CreateAndEditCanSizeAsync().ConfigureAwait(false), nameof(this.AddCanSizeCommand));

    public RamphastosVoidCommand UpdateContextMenuCommand => this.updateContextMenuCommand ?? this.CreateCommand(ref this.updateContextMenuCommand, () =>
    {
        // The menu is rebuilt on every request before the items are passed to the script-side
        // callback, which is resolved at runtime through dynamic.
        this.InitContextMenu();
        ((dynamic)this.JavaScriptViewModel).renderContextMenuCallBackWithMenuItems(this.ContextMenuCanSizeItems);
    }, nameof(this.UpdateContextMenuCommand));

    /// <summary>
    /// The string item id chosen in the menu is forwarded to ExecuteContextMenuCommandItem.
    /// </summary>
    public RamphastosCommand ExecuteContextMenuCommand => this.executeContextMenuCommand ?? this.CreateCommand<string>(ref this.executeContextMenuCommand, itemId => this.ExecuteContextMenuCommandItem(itemId), nameof(this.ExecuteContextMenuCommand));

    public async Task InitAsync()
    {
        IList<ColorantSet> colorantSets = await this.priceCalculationHelper.LoadAllAvailableColorantSetsMinimalisticAsync(this.RamphastosCancellationToken).ConfigureAwait(false);
        this.AllColorantSets = new ImprovedObservableCollection<ColorantSet>(colorantSets);

        // Loading price lists selects the first list, which builds the rows; the colorant set is
        // picked after that so the filter runs over populated rows.
        await this.LoadPriceListsAsync().ConfigureAwait(false);
        this.SelectFirstColorantSet();
    }

    /// <summary>
    /// Falls back to Guid.Empty when there are no colorant sets.
    /// </summary>
    private void SelectFirstColorantSet() => this.SelectedColorantSetOid = this.AllColorantSets.FirstOrDefault()?.Oid ?? Guid.Empty;

    public async Task SaveUiValuesAsync(CancellationToken cancellationToken)
    {
        // Saves all loaded lists, so imported changes to lists that are not selected are written
        // too; a failing save throws before the toast.
        await this.priceListRepository.SaveAsync(this.AllPriceLists, cancellationToken).ConfigureAwait(false);
        this.CreateToastr(LiteralsResx.SuccessfullySaved, LiteralsResx.CanPrices, ToastrTypeEnum.Success, ToastrMessageTypeEnum.ToastSuccess);
    }

    public void OnImportFromFile(IList<FileLoadResult> fileLoadResults)
    {
        try
        {
            // Exactly one file is accepted. Empty or multi-file input is only logged, and the grid
            // is not refreshed on these paths.
            if (fileLoadResults == null || fileLoadResults.Count == 0)
            {
                this.logger.Error("No file given.");
                return;
            }
            if (fileLoadResults.Count != 1)
            {
                this.logger.Error("More than one file given.");
                return;
            }

            foreach (FileLoadResult fileLoadResult in fileLoadResults)
            {
                // Blocks until the import finishes; Task.Run runs it on the thread pool, and a
                // failure surfaces here as an exception caught below.
                ImportResult<CanPrice> importResult = Task.Run(() => this.importService.ImportAsync(fileLoadResult.Filestream, this.AllPriceLists, this.AllColorantSets, this.RamphastosCancellationToken)).Result;
                foreach (CanPrice price in importResult.Results)
                {
                    // Each price is matched to its list by PriceListOid and to an existing entry
                    // by CanReferenceOid. A match only takes the new Price; otherwise the price is
                    // appended. A price whose list is not loaded is dropped. Example: list L has
                    // can A at 5 and the import has A at 7 and B at 3 for L, so A becomes 7 and B
                    // is added.
                    PriceList priceList = this.AllPriceLists.FirstOrDefault(i => i.Oid == price.PriceListOid);
                    CanPrice existingPrice = priceList?.CanPrices.FirstOrDefault(i => i.CanReferenceOid == price.CanReferenceOid);
                    if (existingPrice != null)
                    {
                        existingPrice.Price = price.Price;
                    }
                    else
                    {
                        priceList?.AddCanPrice(price);
                    }
                }

                foreach (ImportInformation information in importResult.Errors)
                {
                    // Each import message becomes an information toast prefixed with its line
                    // number, keeping the message's own type.
                    this.CreateToastr($"{LiteralsResx.LINE} {information.LineNumber}: {information.Message}", LiteralsResx.ImportInformation, ToastrTypeEnum.Information, information.Type);
                }

                // The count is Results.Count, so it also includes prices dropped because their
                // list was not found.
                if (importResult.Results.Count > 0)
                {
                    this.CreateToastr($"{LiteralsResx.IMPORTED} {importResult.Results.Count} {LiteralsResx.CanPrices}", LiteralsResx.SUCCESSFULLY_IMPORTED, ToastrTypeEnum.Success, ToastrMessageTypeEnum.ToastSuccess);
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure, including one from the blocked import, ends in a toast carrying the
            // exception; prices merged before the failure stay merged.
            this.CreateToastr(LiteralsResx.ImportOfFileFailed, LiteralsResx.CANCEL_IMPORT, ToastrTypeEnum.Information, ToastrMessageTypeEnum.ToastError, ex);
        }
        // Runs after both success and failure, so rows for newly added prices appear.
        this.UpdateGridData();
    }

    public void RemoveCanSize()
    {
        // Nothing happens without a grid selection; the grid allows only one selected row.
        if (this.AllCanPricesGridViewModel.FirstSelectedElementOid == Guid.Empty)
        {
            return;
        }

        // Grid rows use the can reference as their Oid, so the selection is matched against
        // CanReferenceOid.
        CanPrice canpriceToDelete = this.SelectedPriceList?.CanPrices?.FirstOrDefault(i => i.CanReferenceOid == this.AllCanPricesGridViewModel.FirstSelectedElementOid);

        if (canpriceToDelete != null)
        {
            // A price added in this session is removed from the collection outright, while a
            // loaded one is passed to DeleteItem instead.
            if (canpriceToDelete.TrackingState == TrackingState.Added)
            {
                this.SelectedPriceList?.CanPrices?.Remove(canpriceToDelete);
            }
            else
            {
                this.SelectedPriceList?.CanPrices?.DeleteItem(canpriceToDelete);
            }
        }

        // Drops the row whose can reference is no longer among the list's prices.
        this.UpdateGridData();
    }

    /// <summary>
    /// Assigning through the Oid property triggers the grid rebuild; with no price lists, null is
    /// selected.
    /// </summary>
    private void SelectFirstPriceList() => this.SelectedPriceListOid = this.AllPriceLists?.FirstOrDefault()?.Oid;

    private void UpdateGridData()
    {
        // Step one: each can price of the selected list without a matching row gets one through
        // AddExt. With no list selected, the empty fallback adds nothing.
        IEnumerable<CanPrice> canPricesToRemove = this.SelectedPriceList?.CanPrices?.Where(i => this.AllCanPriceExt.All(c => c.Oid != i.CanReferenceOid)) ?? new List<CanPrice>();
        foreach (CanPrice canPrice in canPricesToRemove)
        {
            this.AllCanPriceExt.Add(this.AddExt(canPrice));
        }

        // Step two: rows whose can reference is not in the list, or all rows when no list is
        // selected, are collected first and removed afterwards, so the collection is not changed
        // while it is being enumerated.
        List<CanPriceExt> extsToRemove = [];
        foreach (CanPriceExt i in this.AllCanPriceExt.Where(i => this.SelectedPriceList?.CanPrices?.All(c => c.CanReferenceOid != i.Oid) ?? true))
        {
            extsToRemove.Add(i);
        }

        foreach (CanPriceExt i in extsToRemove)
        {
            this.AllCanPriceExt.Remove(i);
        }
        // Example: the list prices cans A and B, and rows exist for B and C. A is added and C
        // removed, and of A and B the grid shows only those in the selected colorant set.
        this.AllCanPricesGridViewModel.Options.data = this.AllCanPriceExtFiltered;
    }

    private void InitContextMenu()
    {
        // The service receives this view model and the message box, so its menu items can act on
        // this editor.
        MenuBranch branch = this.canSizeEditorContextMenuUiService.InitCanSizeContextMenu(this, this.RamphastosMessageBox);
        this.ContextMenuCanSizeItems = new ImprovedObservableCollection<MenuNode>(branch.SubItems.ToList());
    }

    private void ExecuteContextMenuCommandItem(string itemId)
    {
        try
        {
            // Runs without being awaited, so this catch only sees failures to start the task.
            // Errors inside the async body are handled by the continuation, and a failed result
            // message is shown as a warning.
            Task.Factory.StartNew(async () =>
            {
                ICommandResultBase commandResult = await this.canSizeEditorContextMenuUiService
                    .ExecuteContextMenuCommandsAsync(itemId, this, this.RamphastosMessageBox, this.RamphastosCancellationToken)
                    .ConfigureAwait(false);

                if (commandResult.Success == false)
                {
                    this.RamphastosMessageBox.Show(commandResult.Message, LiteralsResx.WARNING, MessageBoxButtons.Ok);
                }
            }, this.RamphastosCancellationToken, TaskCreationOptions.None, TaskScheduler.Current).Unwrap().ContinueWith(t =>
            {
                // Reached only on fault. Unwrap makes the continuation follow the inner async
                // task, because StartNew with an async lambda returns a task that completes at the
                // lambda's first await.
                this.RamphastosMessageBox.Show(LiteralsResx.ERROR, "", MessageBoxButtons.Ok);
                // GetBaseException reports the innermost error instead of the AggregateException
                // wrapper.
                this.logger.Error("Error while executing ExecuteContextMenuCommand command", t.Exception!.GetBaseException());
            }, TaskContinuationOptions.OnlyOnFaulted);
        }
        catch (Exception ex)
        {
            this.RamphastosMessageBox.Show(LiteralsResx.ERROR, "", MessageBoxButtons.Ok);
            this.logger.Error("Error while executing ExecuteContextMenuCommand command", ex);
        }
    }

    private async Task LoadPriceListsAsync()
    {
        IList<PriceList> priceLists = await this.priceListRepository.GetAllAsync(this.RamphastosCancellationToken).ConfigureAwait(false);
        this.AllPriceLists = priceLists;

        // Selecting the first list triggers the grid rebuild and row creation through the
        // SelectedPriceList setter.
        this.SelectFirstPriceList();
    }

    private void InitializeCanPriceGrid()
    {
        var columnDefinitons = this.CreateCanSizesColumns();
        GridOptions<CanPriceExt> options = this.CreateCanSizesGridOptions(columnDefinitons);
        // The new grid view model replaces the old one, and its data is switched from the
        // unfiltered AllCanPriceExt passed to the options to the filtered copy.
        this.AllCanPricesGridViewModel = new GenericGridViewModel<CanPriceExt>(options);
        this.AllCanPricesGridViewModel.Options.data = this.AllCanPriceExtFiltered;
    }

    /// <summary>
    /// Single selection that cannot be cleared keeps FirstSelectedElementOid on exactly one row for
    /// RemoveCanSize.
    /// </summary>
    private GridOptions<CanPriceExt> CreateCanSizesGridOptions(ObservableCollection<ColumnDefiniton> columnDefinitons) => new(columnDefinitons, this.AllCanPriceExt)
    {
        enableGridMenu = false,
        enableExpandable = false,
        flatEntityAccess = false,
        fastWatch = true,
        excessRows = 30,
        enableColumnResizing = true,
        enableRowHeaderSelection = false,
        enableRowSelection = true,
        noUnselect = true,
        multiSelect = false,
        enableFiltering = true,
        enableVerticalScrollbar = AbstractGridOptionsBase.ScrollConstants.WhenNeeded,
        enableHorizontalScrollbar = AbstractGridOptionsBase.ScrollConstants.Never,
        rowTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/doubleClickRowTemplate.html"
    };

    /// <summary>
    /// Column names bind to row properties; only Price is edited, through an editable number cell
    /// template, and it is not sortable.
    /// </summary>
    private ObservableCollection<ColumnDefiniton> CreateCanSizesColumns() => new()
    {
        new ColumnDefiniton { name = "Name", displayName = LiteralsResx.NAME, enableSorting = true, enableColumnMenu = false },
        new ColumnDefiniton { name = "Size", displayName = LiteralsResx.CanSize, enableSorting = true, enableColumnMenu = false },
        new ColumnDefiniton { name = "Price", displayName = this.GetPriceDisplayLabel(), enableSorting = false, enableColumnMenu = false, cellTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/editableNumberCell.html" }
    };

    private string GetPriceDisplayLabel()
    {
        // With a currency label such as EUR, the header is the Price1 text followed by (EUR); with
        // no list or no label, it is the bare Price1 text.
        if (!string.IsNullOrEmpty(this.selectedPriceList?.PriceCurrencyLabel))
        {
            return $"{LiteralsResx.Price1} ({this.selectedPriceList?.PriceCurrencyLabel})";
        }

        return $"{LiteralsResx.Price1}";
    }

    private async Task CreateAndEditCanSizeAsync()
    {
        // Loading is reset only after the dialog call returns.
        this.Loading = true;

        // Needed for animation to start
        await SleepService.WaitForLoadingAnimationAsync(this.RamphastosCancellationToken).ConfigureAwait(false);

        CanDataFilterSet filterset = new();
        // Candidates are limited to the selected colorant set, so the dialog offers only cans of
        // the group shown in the grid.
        filterset.AddColorantSetKeys(this.selectedColorantSetOid);

        // Load cancontainer only of the specific color group
        IList<CanData> allCanData = await this.canDataRepository.GetByFilterAsync(filterset, this.RamphastosCancellationToken).ConfigureAwait(false);
        // The loaded list goes only to the dialog and is not stored in AllCanData; chosen cans
        // arrive in OpenElementEventHandlerAsync.
        await this.uiService.SelectMultipleFromMultipleElementsAsync(this.uiService.GetModalStackProviderFromRoot(this), new List<CanData>(allCanData), this.OpenElementEventHandlerAsync).ConfigureAwait(false);

        this.Loading = false;
    }

    private CanPriceExt AddExt(CanPrice canPrice) => this.CreateCanPriceExt(canPrice.CanReferenceOid);

    private CanPriceExt CreateCanPriceExt(Guid canReferenceOid)
    {
        // Requires a selected price list. A can with no price in the list gets an empty one from
        // the factory, added to the list at once, so each row wraps a price held by the list.
        CanPrice selectedCanprice = this.SelectedPriceList.CanPrices.FirstOrDefault(i => i.CanReferenceOid == canReferenceOid);
        if (selectedCanprice == null)
        {
            selectedCanprice = this.canPriceFactory.CreateEmpty(canReferenceOid);
            this.SelectedPriceList.AddCanPrice(selectedCanprice);
        }

        CanPriceExt cpx = new(selectedCanprice);
        CanData canData = this.AllCanData.FirstOrDefault(i => i.Oid == canReferenceOid);
        if (canData == null)
        {
            // load the canData from the database and save it in the collection to avoid multiple database calls
            Task.Run(async () =>
            {
                // The surrounding Wait blocks until this load is done, so the returned row already
                // has its CanData set.
                CanData canData = await this.canDataRepository.GetSingleAsync(canReferenceOid, this.RamphastosCancellationToken).ConfigureAwait(false);
                cpx.CanData = canData;
                this.AllCanData.Add(canData);
            }).Wait();
        }
        else
        {
            cpx.CanData = canData;
        }

        return cpx;
    }

    private async Task OpenElementEventHandlerAsync(object sender, ElementSelectedEventArgs e)
    {
        await Task.Delay(0);
        // The event args are cast to the generic preview-element form. Cans that already have a
        // price in the selected list are skipped, so picking one twice adds no duplicate row.
        IEnumerable<IPreviewElement> selectableCanPrices = ((ElementSelectedEventArgsGeneric<IPreviewElement>)e).Elements.Where(i => this.SelectedPriceList.CanPrices.All(c => c.CanReferenceOid != i.Oid));

        foreach (IPreviewElement selectableCanPrice in selectableCanPrices)
        {
            // Also adds the empty price to the selected list, as CreateCanPriceExt does for any
            // can not yet priced.
            CanPriceExt cpx = this.CreateCanPriceExt(selectableCanPrice.Oid);
            this.AllCanPriceExt.Add(cpx);
        }
        // Refreshes the filtered grid data so the new rows appear.
        this.UpdateGridData();
    }

    public void Dispose()
    {
        // nothing to do here
    }

    /// <summary>
    /// Present for IPriceCalculationViewModel; the loads in this class take
    /// RamphastosCancellationToken rather than being stopped here.
    /// </summary>
    public void CancelAll()
    {
        // nothing to do here
    }
}
