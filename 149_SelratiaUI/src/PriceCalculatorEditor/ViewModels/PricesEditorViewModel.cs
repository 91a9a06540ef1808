/*
 * Edits the prices that one selected price list holds for the ingredients of one selected colorant
 * set, and shows those ingredients in a grid. InitAsync loads the colorant sets and the price
 * lists, then selects the first price list. Changing either selection rebuilds the grid and starts
 * UpdateIngredients on the thread pool. UpdateIngredients holds a one-slot semaphore, which is
 * exposed as Loading, while it fetches full colorant-set data on demand and refills
 * AllIngredients. Along the way, missing IngredientPrice entries are created in the selected list.
 * File imports merge prices into every loaded price list, and saving writes all of them back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Main.Models;
using Selratia.Ui.PriceCalculatorEditor.Models;
using ObriLin.Core.Commands;
using ObriLin.Core.Files;
using ObriLin.Core.MessageBox;
using Microsoft.CSharp.RuntimeBinder;

namespace Selratia.Ui.PriceCalculatorEditor.ViewModels
{
    public class PricesEditorViewModel : ColibriViewModel, IDisposable, IPriceCalculationViewModel
    {
        private PriceList selectedPriceList;
        private ColorantSet selectedColorantSet;
        /// <summary>
        /// One-slot gate that lets only one ingredient refresh run at a time; its held state is
        /// what Loading reports, and OnImportFromFile waits on it.
        /// </summary>
        private readonly SemaphoreSlim semaphoreSlim = new SemaphoreSlim(SemaphoreCount, SemaphoreCount);

        private const int SemaphoreCount = 1;

        private GenericGridViewModel<IngredientPriceExt> allIngredientsGridViewModel;
        private IList<PriceList> allPriceLists;
        private ImprovedObservableCollection<ColorantSet> allColorantSets;
        private Guid selectedColorantSetOid;

        /// <summary>
        /// The grid's data source. The same instance is handed to every grid built by
        /// InitializeCostGrid, so SetLoadedIngredients clears and refills it instead of replacing
        /// it.
        /// </summary>
        private ImprovedObservableCollection<IngredientPriceExt>? allIngredients;

        private ImprovedObservableCollection<MenuNode> contextMenuCostItems;

        private RamphastosVoidCommand updateContextMenuCommand;
        private RamphastosCommand executeContextMenuCommand;
        private readonly IColibriLogger logger;
        private readonly IColorantSetRepository colorantSetRepository;
        private readonly IPriceListRepository priceListRepository;
        private readonly IIngredientPriceFactory ingredientPriceFactory;
        private readonly IIngredientPriceImportService importService;
        private readonly CostsEditorContextMenuUiService costsEditorContextMenuUiService;
        private readonly IPriceCalculationHelper priceCalculationHelper;
        /// <summary>
        /// Created last in the constructor with TriggerContextMenuUpdate as its callback; selection
        /// changes and context-menu clicks are reported to it.
        /// </summary>
        private readonly ContextMenuTrigger contextMenuTrigger;

        /// <summary>
        /// Set by CostGridChanged from the grid's first selected row; selections whose Oid is
        /// Guid.Empty leave it unchanged.
        /// </summary>
        public Guid CurrentIngredientOid { get; set; }

        /// <summary>
        /// Returns null when AllIngredients is null, when no row matches CurrentIngredientOid, or
        /// when the matching row has no product code.
        /// </summary>
        public string CurrentProductCode()
        {
            return AllIngredients?.FirstOrDefault(i => i.Oid == CurrentIngredientOid)?.ProductCode;
        }

        /// <summary>
        /// The setter rebuilds the grid because the Price column header depends on this list's
        /// currency and unit. It then refreshes the rows on the thread pool without awaiting;
        /// failures there are handled inside UpdateIngredients.
        /// </summary>
        public PriceList SelectedPriceList
        {
            get => this.selectedPriceList;
            set
            {
                SetValue(ref this.selectedPriceList, value);
                InitializeCostGrid();
                Task.Run(UpdateIngredients);
            }
        }

        /// <summary>
        /// An unknown or null Oid yields a null selection. Both properties are raised explicitly,
        /// and the context-menu trigger is told the selection changed.
        /// </summary>
        public Guid? SelectedPriceListOid
        {
            get => selectedPriceList?.Oid;
            set
            {
                SelectedPriceList = AllPriceLists.FirstOrDefault(i => i.Oid == value);
                OnPropertyChanged(nameof(SelectedPriceList));
                OnPropertyChanged(nameof(SelectedPriceListOid));
                this.contextMenuTrigger.SelectionUpdated();
            }
        }

        /// <summary>
        /// Besides the UI, LoadColorantSetIngredientsAsync replaces this with the fully loaded
        /// instance that has the same Oid.
        /// </summary>
        public ColorantSet SelectedColorantSet
        {
            get => selectedColorantSet;
            set
            {
                SetValue(ref selectedColorantSet, value);
            }
        }

        /// <summary>
        /// True while the semaphore's single slot is taken. It is not raised by the semaphore
        /// itself, so every place that takes or releases the slot raises it by hand.
        /// </summary>
        public bool Loading => this.semaphoreSlim.CurrentCount < 1;

        public GenericGridViewModel<IngredientPriceExt> AllIngredientsGridViewModel
        {
            get => this.allIngredientsGridViewModel;
            private set => SetValue(ref this.allIngredientsGridViewModel, value);
        }

        public IList<PriceList> AllPriceLists
        {
            get => this.allPriceLists;
            set => SetValue(ref this.allPriceLists, value);
        }

        public ImprovedObservableCollection<ColorantSet> AllColorantSets
        {
            get => this.allColorantSets;
            set => SetValue(ref this.allColorantSets, value);
        }

        /// <summary>
        /// If the Oid matches no set in AllColorantSets, SelectedColorantSet becomes null and the
        /// refresh started here returns at once.
        /// </summary>
        public Guid SelectedColorantSetOid
        {
            get => selectedColorantSetOid;
            set
            {
                SetValue(ref selectedColorantSetOid, value);
                SelectedColorantSet = AllColorantSets.FirstOrDefault(i => i.Oid == value);
                InitializeCostGrid();
                Task.Run(UpdateIngredients);
            }
        }

        public ImprovedObservableCollection<IngredientPriceExt> AllIngredients
        {
            get => allIngredients;
            set => SetValue(ref allIngredients, value);
        }

        public ImprovedObservableCollection<MenuNode> ContextMenuCostItems
        {
            get => this.contextMenuCostItems;
            set => SetValue(ref this.contextMenuCostItems, value);
        }

        /// <summary>
        /// Built once and cached through both ??= and CreateCommand's ref parameter; running it
        /// only forwards the click to the context-menu trigger.
        /// </summary>
        public RamphastosVoidCommand UpdateContextMenuCommand
        {
            get
            {
                return this.updateContextMenuCommand ??= CreateCommand(ref this.updateContextMenuCommand, () => { this.contextMenuTrigger.ContextMenuClicked(); });
            }
        }

        /// <summary>
        /// Callback run by the context-menu trigger. It rebuilds the menu items and hands them to
        /// the script-side view model; any failure is only logged.
        /// </summary>
        private void TriggerContextMenuUpdate()
        {
            try
            {
                InitContextMenu();
                ((dynamic)JavaScriptViewModel).renderContextMenuCallBackWithMenuItems(ContextMenuCostItems);
            }
            catch (Exception ex)
            {
                this.logger.Error(ex);
            }
        }

        /// <summary>
        /// The bound command receives the clicked item's id as a string and runs it detached
        /// through ExecuteContextMenuCommandItem.
        /// </summary>
        public RamphastosCommand ExecuteContextMenuCommand
        {
            get
            {
                return this.executeContextMenuCommand ??= CreateCommand(ref this.executeContextMenuCommand, (string itemId) =>
                {
                    ExecuteContextMenuCommandItem(itemId);
                });
            }
        }

        /// <summary>
        /// Accepts exactly one file and blocks the calling thread on the asynchronous steps through
        /// Wait and Result. Each imported price updates the entry with the same ProductCode in its
        /// price list, or is added as a new entry when none exists. Results whose PriceListOid
        /// matches no loaded list are dropped. For example, three results with one existing code
        /// give one update, two additions and a success toast for 3 prices.
        /// </summary>
        public void OnImportFromFile(IList<FileLoadResult> fileLoadResults)
        {
            try
            {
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

                // Loads full data for every colorant set whose ingredients are not yet present,
                // before the import runs.
                LoadColorantSetIngredientsAsync(AllColorantSets.Select(i => i.Oid).ToList()).Wait();
                foreach (FileLoadResult fileLoadResult in fileLoadResults)
                {
                    var result = Task.Run(() =>
                    {
                        return this.importService.ImportAsync(fileLoadResult.Filestream, AllPriceLists);
                    }).Result;

                    foreach (var price in result.Results)
                    {
                        var priceList = AllPriceLists.FirstOrDefault(i => i.Oid == price.PriceListOid);
                        var newPrice = priceList?.IngredientPrices.FirstOrDefault(i => i.ProductCode == price.ProductCode);

                        if (newPrice != null)
                        {
                            newPrice.Price = price.Price;
                        }
                        else
                        {
                            priceList?.AddIngredientPrice(price);
                        }
                    }

                    // Each import error becomes its own toast with its line number; the error's
                    // Type decides the toast's message type.
                    foreach (var error in result.Errors)
                    {
                        CreateToastr(
                            $"{LiteralsResx.LINE} {error.LineNumber}: {error.Message}",
                            LiteralsResx.ImportInformation,
                            ToastrTypeEnum.Information,
                            error.Type);
                    }

                    // The success toast counts every result, including the ones dropped above for
                    // an unknown price list.
                    if (result.Results.Count > 0)
                    {
                        CreateToastr(
                            LiteralsResx.IMPORTED + $" {result.Results.Count} " + LiteralsResx.Prices,
                            LiteralsResx.SUCCESSFULLY_IMPORTED,
                            ToastrTypeEnum.Information,
                            ToastrMessageTypeEnum.ToastSuccess);
                    }
                }
            }
            catch (Exception exception)
            {
                // Any failure while loading or importing ends the whole import with one error
                // toast; the grid is still rebuilt below.
                CreateToastr(
                    LiteralsResx.ImportOfFileFailed,
                    LiteralsResx.CANCEL_IMPORT,
                     ToastrTypeEnum.Information,
                     ToastrMessageTypeEnum.ToastError,
                    exception);
            }

            // Whether the import succeeded or failed, the grid is rebuilt and the rows are
            // refreshed synchronously so the merged prices appear.
            InitializeCostGrid();
            UpdateIngredients().Wait();

            // If a load still holds the slot when the import ends, the import waits for that load
            // to give it back, so Loading turns false.
            if (this.semaphoreSlim.CurrentCount < 1)
            {
                this.semaphoreSlim.Wait();
                this.semaphoreSlim.Release();
            }

            OnPropertyChanged(nameof(Loading));
        }

        /// <summary>
        /// AllIngredients must exist before InitializeCostGrid, because the grid options capture
        /// that collection. With no price list selected yet, the Price header has no unit.
        /// </summary>
        public PricesEditorViewModel(
            IColibriLogger logger,
            IColorantSetRepository colorantSetRepository,
            CostsEditorContextMenuUiService costsEditorContextMenuUiService,
            IIngredientPriceFactory ingredientPriceFactory,
            IIngredientPriceImportService importService,
            IPriceListRepository priceListRepository,
            IPriceCalculationHelper priceCalculationHelper)
        {
            this.logger = logger;
            this.colorantSetRepository = colorantSetRepository;
            this.costsEditorContextMenuUiService = costsEditorContextMenuUiService;
            this.ingredientPriceFactory = ingredientPriceFactory;
            this.importService = importService;
            this.priceListRepository = priceListRepository;
            this.priceCalculationHelper = priceCalculationHelper;

            AllIngredients = new ImprovedObservableCollection<IngredientPriceExt>();
            ContextMenuCostItems = new ImprovedObservableCollection<MenuNode>();
            InitializeCostGrid();

            this.contextMenuTrigger = new ContextMenuTrigger(TriggerContextMenuUpdate);
        }

        /// <summary>
        /// Colorant sets must be loaded first. LoadPriceListsAsync selects the first price list,
        /// which starts a refresh that returns early unless a colorant set is already selected.
        /// ConfigureAwait(false) lets the property setters run off the caller's context.
        /// </summary>
        public async Task InitAsync()
        {
            this.AllColorantSets = new ImprovedObservableCollection<ColorantSet>(
                await this.priceCalculationHelper
                    .LoadAllAvailableColorantSetsMinimalisticAsync(RamphastosCancellationToken)
                    .ConfigureAwait(false));

            await LoadPriceListsAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Writes every price list, not only the selected one, using RamphastosCancellationToken
        /// rather than the passed token. IsValid returns true in every case, so this always saves.
        /// </summary>
        public async Task SaveUiValuesAsync(CancellationToken cancellationToken)
        {
            if (IsValid())
            {
                await this.priceListRepository.SaveAsync(AllPriceLists, RamphastosCancellationToken).ConfigureAwait(false);
                CreateToastr(LiteralsResx.SuccessfullySaved, LiteralsResx.Prices, ToastrTypeEnum.Information, ToastrMessageTypeEnum.ToastSuccess);
            }
        }

        public void CancelAll()
        {
        }

        /// <summary>
        /// Detaches the selection handler before disposing the grid's bindings; nothing is done
        /// when no grid exists.
        /// </summary>
        public void Dispose()
        {
            CancelAll();
            if (AllIngredientsGridViewModel != null)
            {
                AllIngredientsGridViewModel.SelectionChanged -= CostGridChanged;

                AllIngredientsGridViewModel.DisposeNewManualBindings();
                AllIngredientsGridViewModel.TryTriggerDispose(true);
            }
        }

        /// <summary>
        /// Clears the price both on the price-list entry and on the grid row of the current
        /// ingredient. GetIngredientPrice creates an entry when the code is non-empty and none
        /// exists, so clearing can add an empty entry. SingleOrDefault throws if two rows share the
        /// Oid.
        /// </summary>
        public void RemoveIngredientPrice()
        {
            var ingredientPrice = GetIngredientPrice(CurrentProductCode());
            if (ingredientPrice != null)
            {
                ingredientPrice.Price = null;
            }

            var model = AllIngredients.SingleOrDefault(c => c.Oid == CurrentIngredientOid);
            if (model != null)
            {
                model.Price = null;
            }
        }

        /// <summary>
        /// Goes through SelectedPriceListOid so that notifications and the context-menu trigger
        /// fire; a null or empty list clears the selection.
        /// </summary>
        private void SelectFirstPriceList()
        {
            SelectedPriceListOid = this.AllPriceLists?.FirstOrDefault()?.Oid;
        }

        /// <summary>
        /// Each call builds a new collection from the service's root node and replaces the
        /// property, raising its change.
        /// </summary>
        private void InitContextMenu()
        {
            var menuContext = costsEditorContextMenuUiService.InitIngredientPriceContextMenu(this, RamphastosMessageBox);
            this.ContextMenuCostItems = new ImprovedObservableCollection<MenuNode>(menuContext.SubItems.ToList());
        }

        /// <summary>
        /// The command runs detached. Exceptions inside the async body are shown by the continuation,
        /// failures to start it by this catch. An unsuccessful result is shown as a warning.
        /// </summary>
        private void ExecuteContextMenuCommandItem(string itemId)
        {
            try
            {
                // StartNew with an async lambda returns a task of a task; Unwrap lets the
                // continuation see failures inside the async body, not only failures to start it.
                Task.Factory.StartNew(
                    async () =>
                    {
                        var result = await costsEditorContextMenuUiService.ExecuteContextMenuCommandsAsync(itemId, this, RamphastosMessageBox, RamphastosCancellationToken).ConfigureAwait(false);
                        if (!result.Success)
                        {
                            RamphastosMessageBox.Show(result.Message, LiteralsResx.WARNING, MessageBoxButtons.Ok);
                        }
                    },
                    RamphastosCancellationToken).Unwrap().ContinueWith(t =>
                    {
                        RamphastosMessageBox.Show(LiteralsResx.ERROR, "", MessageBoxButtons.Ok);
                        this.logger.Error("Error while executing ExecuteContextMenuCommand command", t.Exception!.GetBaseException());
                    }, TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception ex)
            {
                RamphastosMessageBox.Show(LiteralsResx.ERROR, "", MessageBoxButtons.Ok);
                this.logger.Error("Error while executing ExecuteContextMenuCommand command", ex);
            }
        }

        /// <summary>
        /// Returns at once without a colorant set. Otherwise it waits without a time limit for the
        /// slot; if cancellation interrupts the wait, waitSuccess stays false and nothing is
        /// released. Overlapping calls run one after another, and a later call finds the
        /// ingredients loaded and only rebuilds the rows.
        /// </summary>
        private async Task UpdateIngredients()
        {
            if (SelectedColorantSet == null)
            {
                return;
            }
            bool waitSuccess = false;
            try
            {
                waitSuccess = await this.semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));
                // Awaits the SleepService loading-animation delay while the slot is held and
                // Loading is true.
                await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken).ConfigureAwait(false);

                if (!HasLoadedIngredients(SelectedColorantSet))
                {
                    // The continuation runs whether or not the load succeeded;
                    // SetLoadedIngredients then does nothing if the set still has no ingredient
                    // rows.
                    await LoadColorantSetIngredientsAsync(SelectedColorantSet.Oid).ContinueWith((task) => { SetLoadedIngredients(); });
                }
                else
                {
                    SetLoadedIngredients();
                }
            }
            catch (Exception ex)
            {
                ShowErrorAndLogDetails(this.logger, ex, ColibriModule.ColorTools.EnumValue, "UpdateIngredients");
            }
            finally
            {
                if (waitSuccess)
                {
                    this.semaphoreSlim.Release();
                }

                OnPropertyChanged(nameof(Loading));
            }
        }

        /// <summary>
        /// Counts the set's ColorantSetIngredient links, including links whose Ingredient is null;
        /// for example, three links give 3 &gt; 0, so the set counts as loaded.
        /// </summary>
        private bool HasLoadedIngredients(ColorantSet set)
        {
            return set.ColorantSetIngredient.Select(i => i.Ingredient).ToList().Count > 0;
        }

        /// <summary>
        /// Prefers the set stored in AllColorantSets and falls back to SelectedColorantSet when
        /// that copy has no ingredients. GetIngredientPrice is called twice per row, but the second
        /// call finds the entry created by the first, so no duplicates are added. Rows are
        /// collected first and added in one AddRange after the clear.
        /// </summary>
        private void SetLoadedIngredients()
        {
            if (HasLoadedIngredients(SelectedColorantSet))
            {
                ImprovedObservableCollection<IngredientPriceExt> newIngredientse = new ImprovedObservableCollection<IngredientPriceExt>();
                this.AllIngredients.Clear();
                List<Ingredient> ingredients = this.AllColorantSets.FirstOrDefault(i => i.Oid == SelectedColorantSet.Oid)?.ColorantSetIngredient.Select(i => i.Ingredient).ToList() ?? new List<Ingredient>();
                if (ingredients.Count == 0)
                {
                    ingredients = SelectedColorantSet.ColorantSetIngredient.Select(i => i.Ingredient).ToList();
                }

                foreach (var ingredient in ingredients)
                {
                    IngredientPriceExt ingredientPriceExt = new IngredientPriceExt();
                    ingredientPriceExt.Ingredient = ingredient;
                    ingredientPriceExt.IngredientPrice = GetIngredientPrice(ingredient.ProductCode);
                    ingredientPriceExt.Price = GetIngredientPrice(ingredient.ProductCode)?.Price;
                    ingredientPriceExt.ViewModel = this;

                    newIngredientse.Add(ingredientPriceExt);
                }

                AllIngredients.AddRange(newIngredientse);
            }
        }

        /// <summary>
        /// Replaces AllPriceLists with the repository's lists and then selects the first one, which
        /// starts an ingredient refresh.
        /// </summary>
        private async Task LoadPriceListsAsync()
        {
            var priceLists = await this.priceListRepository.GetAllAsync(RamphastosCancellationToken).ConfigureAwait(false);
            AllPriceLists = priceLists;
            SelectFirstPriceList();
        }

        /// <summary>
        /// Convenience overload that wraps the single Oid in a list.
        /// </summary>
        private async Task LoadColorantSetIngredientsAsync(Guid colorantSetOid)
        {
            await LoadColorantSetIngredientsAsync(new List<Guid> { colorantSetOid });
        }
        /// <summary>
        /// Drops Guid.Empty and sets that already have ingredients, then fetches the rest in one
        /// query without custom properties or calibration samples. For ids A (loaded), Empty and B,
        /// only B is queried. Each fetched set replaces the entry with the same Oid in
        /// AllColorantSets, and also SelectedColorantSet when the Oids match. ConfigureAwait(true)
        /// resumes on the captured context, if there is one.
        /// </summary>
        private async Task LoadColorantSetIngredientsAsync(IList<Guid> colorantSetOid)
        {
            colorantSetOid = colorantSetOid.Where(i =>
                i != Guid.Empty &&
                !HasLoadedIngredients(AllColorantSets.FirstOrDefault(c => c.Oid == i))).ToList();
            if (colorantSetOid.Count > 0)
            {
                ColorantSetFilterSet filterSet = new ColorantSetFilterSet();
                filterSet.AddPrimaryKeys(colorantSetOid);
                filterSet.ExcludeCustomProperties = true;
                filterSet.ExcludeCalibrationSample = true;

                var sets = await this.colorantSetRepository.GetByFilterAsync(filterSet, RamphastosCancellationToken).ConfigureAwait(true);

                foreach (var set in sets)
                {
                    if (set != null)
                    {
                        if (set.Oid == SelectedColorantSet?.Oid)
                        {
                            SelectedColorantSet = set;
                        }

                        for (int i = 0; i < AllColorantSets.Count; i++)
                        {
                            if (AllColorantSets[i].Oid == set.Oid)
                            {
                                AllColorantSets[i] = set;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the grid's first selected Oid into CurrentIngredientOid; any failure shows an
        /// error toast and is logged.
        /// </summary>
        private void CostGridChanged(object sender, SelectionChangedEventArgs args)
        {
            try
            {
                if (AllIngredientsGridViewModel.FirstSelectedElementOid == Guid.Empty)
                {
                    return;
                }

                CurrentIngredientOid = AllIngredientsGridViewModel.FirstSelectedElementOid;
            }
            catch (Exception ex)
            {
                CreateToastr(LiteralsResx.ERROR, ColibriModule.ColorTools.DisplayName, ToastrTypeEnum.Information, ToastrMessageTypeEnum.ToastError, ex);
                this.logger.Error("CostGridChanged", ex);
            }
        }

        /// <summary>
        /// Needs a selected price list. It finds the entry by ProductCode, or creates one through
        /// the factory and adds it to the list when the code is non-empty, so a lookup can change
        /// the list that is later saved. A null or empty code with no match returns null.
        /// </summary>
        private IngredientPrice GetIngredientPrice(string productCode)
        {
            var ingredientPrice = this.selectedPriceList.IngredientPrices.FirstOrDefault(c => c.ProductCode == productCode);
            if (ingredientPrice != null)
            {
                return ingredientPrice;
            }
            else if (!string.IsNullOrEmpty(productCode))
            {
                ingredientPrice = ingredientPriceFactory.Create(productCode);
                this.selectedPriceList.AddIngredientPrice(ingredientPrice);
            }

            return ingredientPrice;
        }

        /// <summary>
        /// Unhooks the old grid's handler before replacing it, so the old grid no longer moves
        /// CurrentIngredientOid.
        /// </summary>
        private void InitializeCostGrid()
        {
            var columnDefinitons = CreateCostsColumns();
            var options = CreateCostsGridOptions(columnDefinitons);
            if (this.AllIngredientsGridViewModel != null)
            {
                this.AllIngredientsGridViewModel.SelectionChanged -= CostGridChanged;
            }

            this.AllIngredientsGridViewModel = new GenericGridViewModel<IngredientPriceExt>(options);
            this.AllIngredientsGridViewModel.SelectionChanged += CostGridChanged;
        }

        /// <summary>
        /// Single-row selection that cannot be cleared by clicking, with filtering and a vertical
        /// scrollbar shown when needed; the row template is referenced by path.
        /// </summary>
        private GridOptions<IngredientPriceExt> CreateCostsGridOptions(ImprovedObservableCollection<ColumnDefiniton> columnDefinitons)
        {
            GridOptions<IngredientPriceExt> gridOptions;
            gridOptions = new GridOptions<IngredientPriceExt>(columnDefinitons, AllIngredients)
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
            };
            gridOptions.rowTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/doubleClickRowTemplate.html";
            return gridOptions;
        }

        /// <summary>
        /// Six columns. The Price header is computed when the grid is built, which is why changing
        /// the price list rebuilds the grid.
        /// </summary>
        private ImprovedObservableCollection<ColumnDefiniton> CreateCostsColumns()
        {
            ImprovedObservableCollection<ColumnDefiniton> columnDefinitons = new ImprovedObservableCollection<ColumnDefiniton>();
            columnDefinitons.Add(new ColumnDefiniton
            {
                name = "ColorPreview",
                displayName = " ",
                enableSorting = false,
                enableColumnMenu = false,
                cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/colorCell.html",
                maxWidth = 30,
                enableColumnResizing = false
            });
            columnDefinitons.Add(new ColumnDefiniton { name = "Type", displayName = LiteralsResx.Type, enableSorting = false, enableColumnMenu = false });
            columnDefinitons.Add(new ColumnDefiniton { name = "ColorGroup", displayName = LiteralsResx.ColorGroupItem, enableSorting = false, enableColumnMenu = false });
            columnDefinitons.Add(new ColumnDefiniton { name = "IngredientName", displayName = LiteralsResx.INGREDIENT_NAME, enableSorting = false, enableColumnMenu = false });
            columnDefinitons.Add(new ColumnDefiniton { name = "ProductCode", displayName = LiteralsResx.PRODUCT_CODE, enableSorting = false, enableColumnMenu = false });
            columnDefinitons.Add(new ColumnDefiniton { name = "Price", displayName = GetIngredientPriceLabel(), enableSorting = false, enableColumnMenu = false, cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/editableNumberCell.html" });
            return columnDefinitons;
        }

        /// <summary>
        /// The unit is added only when the list has a currency label and its QuantityUnit maps to a
        /// defined formulation type. A list labelled EUR whose unit's DefaultUnitName is kg gives
        /// Price1 followed by "(EUR/kg)"; otherwise only Price1 is shown.
        /// </summary>
        private string GetIngredientPriceLabel()
        {
            if (!string.IsNullOrEmpty(selectedPriceList?.PriceCurrencyLabel) && PriceCalculationFormulationType.FromEnumOrDefault(selectedPriceList?.QuantityUnit) != PriceCalculationFormulationType.Undefined)
            {
                return $"{LiteralsResx.Price1} ({selectedPriceList?.PriceCurrencyLabel}/{PriceCalculationFormulationType.FromEnumOrDefault(selectedPriceList?.QuantityUnit).DefaultUnitName})";
            }
            else
            {
                return $"{LiteralsResx.Price1}";
            }
        }

        /// <summary>
        /// Returns true for every state.
        /// </summary>
        private bool IsValid()
        {
            return true;
        }
    }
}
