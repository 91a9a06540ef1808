/*
 * Edits the collection-and-shade to price-group lookups of one price list for one colorant set.
 * InitAsync loads the colorant sets and price lists and selects the first of each. Each selection
 * change goes through UpdateGridData, which rebuilds the grid and wraps every
 * CollectionShadeLookup of the selected price list's data for the selected colorant set in a
 * CollectionShadeLookupExt row. Adding, removing, importing from a file and picking a shade from
 * the library all change the in-memory price list objects, and SaveUiValuesAsync then persists
 * every price list. Context-menu items are built by
 * CollectionShadeLookupEditorContextMenuUiService, rendered through the JavaScript view model, and
 * executed by the same service.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tuples.PriceCalculation;
using Selratia.Framework.Architecture;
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
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.PriceCalculatorEditor.ViewModels
{
    public class CollectionShadeLookupEditorViewModel : ColibriViewModel, IDisposable, IPriceCalculationViewModel
    {
        private readonly ICollectionShadeLookupFactory collectionShadeLookupFactory;
        private readonly CollectionShadeLookupEditorContextMenuUiService collectionShadeLookupEditorContextMenuUiService;
        private readonly IColibriLogger logger;
        private readonly IPriceListRepository priceListRepository;
        private readonly ICollectionShadeLookupImportService importService;
        private readonly ILibraryUiService uiService;
        private readonly IRecipeRepository recipeRepository;
        private readonly IFolderRepository folderRepository;
        private readonly IPriceCalculationHelper priceCalculationHelper;
        /// <summary>
        /// Recreated by InitAsync before price lists are loaded, cancelled by CancelAll and
        /// disposed by Dispose.
        /// </summary>
        private readonly SelratiaCancellationTokenSource productCancellationToken = new SelratiaCancellationTokenSource();
        /// <summary>
        /// Built in the constructor with TriggerContextMenuUpdate as its callback;
        /// UpdateContextMenuCommand reports clicks to it and UpdateGridData reports selection
        /// updates.
        /// </summary>
        private readonly ContextMenuTrigger contextMenuTrigger;
        private ImprovedObservableCollection<MenuNode> contextMenuCollectionShadeLookupItems;
        private bool loading = false;
        private ImprovedObservableCollection<ColorantSet> allColorantSets;
        private ColorantSet selectedColorantSet;
        /// <summary>
        /// Kept apart from selectedColorantSet because every grid lookup goes through
        /// GetDataByColorantSet with this Oid; it is Guid.Empty when no colorant set exists.
        /// </summary>
        private Guid selectedColorantSetOid;
        private PriceList selectedPriceList;
        private IList<PriceList> allPriceLists;
        private GenericGridViewModel<CollectionShadeLookupExt> allCollectionShadeLookupsGridViewModel;
        private ImprovedObservableCollection<CollectionShadeLookupExt> allCollectionShadeLookupsExt;
        private RamphastosVoidCommand addCollectionShadeLookupCommand;
        private RamphastosVoidCommand updateContextMenuCommand;
        private RamphastosCommand executeContextMenuCommand;
        public ImprovedObservableCollection<MenuNode> ContextMenuCollectionShadeLookupItems
        {
            get
            {
                return contextMenuCollectionShadeLookupItems;
            }
            set
            {
                SetValue(ref contextMenuCollectionShadeLookupItems, value);
            }
        }

        public bool Loading
        {
            get
            {
                return loading;
            }
            set
            {
                SetValue(ref loading, value);
            }
        }

        public ImprovedObservableCollection<ColorantSet> AllColorantSets
        {
            get { return allColorantSets; }
            set { SetValue(ref allColorantSets, value); }
        }

        /// <summary>
        /// The UI works with SelectedColorantSetOid; this object is resolved from that Oid in its
        /// setter.
        /// </summary>
        [DoNotSerializeToUi]
        public ColorantSet SelectedColorantSet
        {
            get { return selectedColorantSet; }
            set
            {
                SetValue(ref selectedColorantSet, value);
            }
        }

        public Guid SelectedColorantSetOid
        {
            get { return selectedColorantSetOid; }
            set
            {
                // The order matters: the Oid is stored first, then the object is resolved from
                // AllColorantSets, which must already be assigned, and is null when no set
                // matches; only then is the grid rebuilt for the new Oid.
                SetValue(ref selectedColorantSetOid, value);
                SelectedColorantSet = AllColorantSets.FirstOrDefault(i => i.Oid == value);
                UpdateGridData();
            }
        }

        [DoNotSerializeToUi]
        public PriceList SelectedPriceList
        {
            get { return selectedPriceList; }
            set
            {
                // The grid is rebuilt even when the value becomes null; UpdateGridData then shows
                // no rows.
                SetValue(ref selectedPriceList, value);
                UpdateGridData();
            }
        }

        public Guid? SelectedPriceListOid
        {
            // No backing field of its own: the Oid comes from the selected price list, and the
            // setter resolves it from AllPriceLists, which must already be assigned. A null or
            // unmatched Oid selects no price list, and OnPropertyChanged is raised by hand because
            // SetValue is not used here.
            get { return selectedPriceList?.Oid; }
            set
            {
                SelectedPriceList = AllPriceLists.FirstOrDefault(i => i.Oid == value);
                OnPropertyChanged();
            }
        }

        public IList<PriceList> AllPriceLists
        {
            get { return allPriceLists; }
            set { SetValue(ref allPriceLists, value); }
        }

        public GenericGridViewModel<CollectionShadeLookupExt> AllCollectionShadeLookupsGridViewModel
        {
            get { return allCollectionShadeLookupsGridViewModel; }
            private set { SetValue(ref allCollectionShadeLookupsGridViewModel, value); }
        }

        public ImprovedObservableCollection<CollectionShadeLookupExt> AllCollectionShadeLookupsExt
        {
            get { return allCollectionShadeLookupsExt; }
            set { SetValue(ref allCollectionShadeLookupsExt, value); }
        }

        /// <summary>
        /// Created on first access by CreateCommand, which receives the backing field by reference.
        /// </summary>
        public RamphastosVoidCommand AddCollectionShadeLookupCommand =>
            addCollectionShadeLookupCommand ?? CreateCommand(ref addCollectionShadeLookupCommand,
                () =>
                {
                    CreateAndEditCollectionShadeLookup();
                });

        public RamphastosVoidCommand UpdateContextMenuCommand =>
            updateContextMenuCommand ?? CreateCommand(ref updateContextMenuCommand,
                () =>
                {
                    // The trigger was constructed with TriggerContextMenuUpdate, so menu building
                    // is routed through it and not done here directly.
                    contextMenuTrigger.ContextMenuClicked();
                });

        private void TriggerContextMenuUpdate()
        {
            try
            {
                // Menu items are rebuilt on every request and then handed to the JavaScript side
                // through a dynamic call. A missing script member fails only at run time, and that
                // failure, like any other, is logged and not rethrown.
                InitContextMenu();
                ((dynamic)JavaScriptViewModel).renderContextMenuCallBackWithMenuItems(ContextMenuCollectionShadeLookupItems);
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        /// <summary>
        /// The string parameter is the identifier of the clicked menu item, passed on unchanged to
        /// ExecuteContextMenuCommandItem.
        /// </summary>
        public RamphastosCommand ExecuteContextMenuCommand => executeContextMenuCommand ?? CreateCommand<string>(ref executeContextMenuCommand, (itemId) =>
                                                                                                                 {
                                                                                                                     ExecuteContextMenuCommandItem(itemId);
                                                                                                                 });

        /// <summary>
        /// Exactly one file is accepted. With none or several, an error is logged and the method
        /// returns early, skipping the grid refresh at the end.
        /// </summary>
        public void OnImportFromFile(IList<FileLoadResult> fileLoadResults)
        {
            try
            {
                if (fileLoadResults == null || fileLoadResults.Count == 0)
                {
                    logger.Error("No file given.");
                    return;
                }

                if (fileLoadResults.Count != 1)
                {
                    logger.Error("More than one file given.");
                    return;
                }

                foreach (FileLoadResult fileLoadResult in fileLoadResults)
                {
                    // The async import runs on the thread pool and .Result blocks this caller
                    // until it finishes. A failure arrives wrapped in an AggregateException and is
                    // handled by the catch below.
                    ImportResult<Tuple<Guid, CollectionShadeLookup>> importInfo = Task.Run(() =>
                        importService.ImportAsync(fileLoadResult.Filestream, AllColorantSets, selectedPriceList))
                        .Result;

                    // Item1 is the colorant set Oid and Item2 the imported lookup. An entry
                    // matches only when both Collection and Shade are equal. For example,
                    // importing ("A", "101", group X) when ("A", "101", group Y) already exists
                    // sets the group to X and adds no row, while ("A", "102") is added as new.
                    foreach (Tuple<Guid, CollectionShadeLookup> tuple in importInfo.Results)
                    {
                        CollectionShadeLookup collectionShadeLookup = SelectedPriceList.GetDataByColorantSet(tuple.Item1).CollectionShadeLookups.FirstOrDefault(i => i.Collection == tuple.Item2.Collection && i.Shade == tuple.Item2.Shade);

                        if (collectionShadeLookup == null)
                        {
                            /* add new collection shade lookup */
                            SelectedPriceList.GetDataByColorantSet(tuple.Item1).AddCollectionShadeLookup(tuple.Item2);
                        }
                        else
                        {
                            /* set found entry to imported priceGroup */
                            collectionShadeLookup.PriceGroupOid = tuple.Item2.PriceGroupOid;
                        }
                    }

                    // Each rejected line becomes its own error toast that names the line number
                    // and message reported by the import service.
                    foreach (var info in importInfo.Errors)
                    {
                        CreateToastr(LiteralsResx.LINE + " " + info.LineNumber + ": " + info.Message, LiteralsResx.ImportInformation, ToastrTypeEnum.Error, info.Type);
                    }

                    // The summary appears only when at least one row was imported, and its count
                    // includes rows that only had their price group updated.
                    if (importInfo.Results.Count > 0)
                    {
                        CreateToastr(LiteralsResx.IMPORTED + $" {importInfo.Results.Count} " + LiteralsResx.CollectionShadeLookups, LiteralsResx.SUCCESSFULLY_IMPORTED, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastInfo);
                    }
                }
            }
            catch (Exception e)
            {
                CreateToastr(LiteralsResx.ImportOfFileFailed, LiteralsResx.CANCEL_IMPORT, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastError, e);
            }
            // Runs after a successful import and after a caught failure alike, so any rows applied
            // before an exception still show up.
            UpdateGridData();
        }

        /// <summary>
        /// The row collection is created before the grid because the grid options take it as their
        /// data. At this point no price list is selected, so the price-group dropdown has no
        /// options until a later selection rebuilds the grid.
        /// </summary>
        public CollectionShadeLookupEditorViewModel(ICollectionShadeLookupFactory collectionShadeLookupFactory,
            CollectionShadeLookupEditorContextMenuUiService collectionShadeLookupEditorContextMenuUiService,
            IColibriLogger logger,
            IPriceListRepository priceListRepository,
            ICollectionShadeLookupImportService importService,
            ILibraryUiService uiService,
            IRecipeRepository recipeRepository,
            IFolderRepository folderRepository,
            IPriceCalculationHelper priceCalculationHelper)
        {
            this.collectionShadeLookupFactory = collectionShadeLookupFactory;
            this.collectionShadeLookupEditorContextMenuUiService = collectionShadeLookupEditorContextMenuUiService;
            this.logger = logger;
            this.priceListRepository = priceListRepository;
            this.importService = importService;
            this.uiService = uiService;
            this.recipeRepository = recipeRepository;
            this.folderRepository = folderRepository;
            this.priceCalculationHelper = priceCalculationHelper;
            AllCollectionShadeLookupsExt = new ImprovedObservableCollection<CollectionShadeLookupExt>();
            InitializeCollectionShadeLookupGrid();
            contextMenuTrigger = new ContextMenuTrigger(TriggerContextMenuUpdate);
        }

        /// <summary>
        /// SelectFirstPriceList rebuilds the grid while SelectedColorantSetOid is still Guid.Empty,
        /// and SelectFirstColorantSet then rebuilds it again for the first set. Because
        /// ConfigureAwait(false) is used, these setters may run off the calling context.
        /// </summary>
        public async Task InitAsync()
        {
            IList<ColorantSet> allColorantSets = await priceCalculationHelper.LoadAllAvailableColorantSetsMinimalisticAsync(RamphastosCancellationToken).ConfigureAwait(false);
            AllColorantSets = new ImprovedObservableCollection<ColorantSet>(allColorantSets);

            productCancellationToken.RecreateToken();
            IList<PriceList> allPriceLists = await priceListRepository.GetAllAsync(RamphastosCancellationToken).ConfigureAwait(false);
            AllPriceLists = allPriceLists;
            SelectFirstPriceList();
            SelectFirstColorantSet();
        }

        private void SelectFirstColorantSet()
        {
            // Falls back to Guid.Empty when there are no colorant sets. The setter still rebuilds
            // the grid in that case.
            SelectedColorantSetOid = AllColorantSets.FirstOrDefault()?.Oid ?? Guid.Empty;
        }

        private void OnShadeSelectClick(object sender, CustomActionEventHandlerArgs args)
        {
            // Only the action raised by the select button in the Oid column starts a library
            // selection; args.Oid identifies the clicked row. The task is discarded, so its
            // exceptions are not observed here.
            if (args.ActionName == "select-button")
            {
                _ = SelectShadeFromLibraryAsync(args.Oid);
            }
        }

        private async Task SelectShadeFromLibraryAsync(Guid argsOid)
        {
            // Loading is raised, and the loading animation is given time to appear before the
            // library picker opens.
            Loading = true;
            await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken).ConfigureAwait(false);
            await uiService.SelectRecipeAsync(this,
                async (s, e) => await OnSelectShadeAsync(e.GetNonGenericArgs(), argsOid),
                null,
                RamphastosCancellationToken)
                .ConfigureAwait(false);
            Loading = false;
        }

        private async Task OnSelectShadeAsync(ElementSelectedEventArgs e, Guid argsOid)
        {
            try
            {
                // Only the first selected element counts. With no selection the Oid is Guid.Empty
                // and nothing changes.
                Guid oid = e.Elements?.FirstOrDefault()?.Oid ?? Guid.Empty;
                if (oid != Guid.Empty)
                {
                    var recipeFilterSet = new ResultFilterSet(oid) { ForNavigation = true };
                    var recipes = await recipeRepository.GetByFilterAsync(recipeFilterSet, RamphastosCancellationToken).ConfigureAwait(false);

                    Recipe recipeLoaded = recipes.FirstOrDefault();

                    var folderFilterSet = new FolderFilterSet { Depth = 0, ForNavigation = true };

                    // A recipe without a folder leaves the row unchanged. The folder query indexes
                    // [0], so an empty result throws and ends up in the failure toast below.
                    if (recipeLoaded != null && recipeLoaded.FolderOid != null)
                    {
                        folderFilterSet.AddPrimaryKeys(recipeLoaded.FolderOid.Value);
                        Folder recipeFolder = (await folderRepository.GetByFilterAsync(folderFilterSet, RamphastosCancellationToken).ConfigureAwait(false))[0];
                        // The row is looked up in the current rows. If the grid was rebuilt since
                        // the click and the Oid is gone, the result is dropped.
                        var item = AllCollectionShadeLookupsExt.FirstOrDefault(i => i.Oid == argsOid);
                        if (item != null)
                        {
                            item.Collection = recipeFolder.Name;
                            item.Shade = recipeLoaded.Name;
                            item.OnSelectedFromLibrary();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while loading the recipe or folder is shown as a load-failure toast
                // and is not rethrown.
                CreateToastr(LiteralsResx.FAILED_TO_LOAD, LiteralsResx.ERROR_TITLE, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastError, ex);
            }
        }

        public async Task SaveUiValuesAsync(CancellationToken cancellationToken)
        {
            // Every loaded price list is saved, not only the selected one, because edits made
            // under other price lists or colorant sets live in those objects too. A save failure
            // propagates to the caller before the toast is shown.
            await priceListRepository.SaveAsync(AllPriceLists, cancellationToken).ConfigureAwait(false);

            CreateToastr(LiteralsResx.SuccessfullySaved, LiteralsResx.CollectionShadeLookups, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastInfo);
        }

        public void CancelAll()
        {
            // Cancels only productCancellationToken. The repository calls in this class pass
            // RamphastosCancellationToken instead.
            productCancellationToken.Cancel();
        }

        public void Dispose()
        {
            productCancellationToken.Dispose();
        }

        private void UpdateGridData()
        {
            // The grid is rebuilt first so the price-group dropdown reflects the current price
            // list and colorant set. The new grid still points at the old row collection, which is
            // why its data is set again after the new rows are filled.
            InitializeCollectionShadeLookupGrid();
            AllCollectionShadeLookupsExt = new ImprovedObservableCollection<CollectionShadeLookupExt>();
            foreach (CollectionShadeLookup csLookup in SelectedPriceList?.GetDataByColorantSet(SelectedColorantSetOid).CollectionShadeLookups ?? new ManualTrackingCollection<CollectionShadeLookup>())
            {
                var collectionShadeLookup = new CollectionShadeLookupExt();
                collectionShadeLookup.CSLookup = csLookup;
                AllCollectionShadeLookupsExt.Add(collectionShadeLookup);
            }
            AllCollectionShadeLookupsGridViewModel.Options.data = AllCollectionShadeLookupsExt;
            // Tells the context-menu trigger that the rows changed, because the previous selection
            // no longer refers to these rows.
            contextMenuTrigger.SelectionUpdated();
        }

        public void RemoveCollectionShadeLookup()
        {
            // Works on the first selected row. With multiSelect off, at most one row can be
            // selected.
            if (AllCollectionShadeLookupsGridViewModel.FirstSelectedElementOid == Guid.Empty)
            {
                return;
            }

            CollectionShadeLookupExt deleteItem = AllCollectionShadeLookupsExt.FirstOrDefault(i => i.Oid == AllCollectionShadeLookupsGridViewModel.FirstSelectedElementOid);
            if (deleteItem != null)
            {
                // The lookup is deleted from the price list's data, where SaveUiValuesAsync will
                // pick up the change. The row is then dropped from the bound collection without
                // rebuilding the grid.
                SelectedPriceList?.GetDataByColorantSet(SelectedColorantSetOid).CollectionShadeLookups.DeleteItem(deleteItem.CSLookup);
            }

            AllCollectionShadeLookupsExt.Remove(deleteItem);
        }

        private void SelectFirstPriceList()
        {
            // Passes null when there are no price lists, which selects no price list.
            SelectedPriceListOid = AllPriceLists?.FirstOrDefault()?.Oid;
        }

        private void InitContextMenu()
        {
            // The service builds the whole menu for this view model, and only its top-level
            // SubItems are copied into the bound collection.
            MenuBranch contextMenu = collectionShadeLookupEditorContextMenuUiService.InitCollectionShadeLookupContextMenu(this, RamphastosMessageBox);
            ContextMenuCollectionShadeLookupItems = new ImprovedObservableCollection<MenuNode>(contextMenu.SubItems.ToList());
        }

        private void ExecuteContextMenuCommandItem(string itemId)
        {
            try
            {
                // The context-menu command runs as a separate task, so this try block only catches
                // errors from starting it. Errors inside the command are reported by the
                // continuation. An unsuccessful result is shown as a warning.
                _ = Task.Factory.StartNew(async () =>
                {
                    // StartNew with an async lambda returns Task<Task>. Unwrap below yields the
                    // inner task, so the fault-only continuation also fires when the awaited
                    // command itself throws.
                    var commandResult = await collectionShadeLookupEditorContextMenuUiService.ExecuteContextMenuCommandsAsync(itemId,
                        this,
                        RamphastosMessageBox,
                        RamphastosCancellationToken)
                        .ConfigureAwait(false);
                    if (!commandResult.Success)
                    {
                        RamphastosMessageBox.Show(commandResult.Message,
                            LiteralsResx.WARNING,
                            MessageBoxButtons.Ok);
                    }
                },
                    RamphastosCancellationToken,
                    TaskCreationOptions.None,
                    TaskScheduler.Current).Unwrap().ContinueWith(t =>
                {
                    // Runs only when the task faults, so success and cancellation skip it. A
                    // generic error box is shown and the base exception is logged.
                    RamphastosMessageBox.Show(LiteralsResx.ERROR, "", MessageBoxButtons.Ok);
                    logger.Error("Error while executing ExecuteContextMenuCommand command", t.Exception!.GetBaseException());
                }, TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception e)
            {
                RamphastosMessageBox.Show(LiteralsResx.ERROR, "", MessageBoxButtons.Ok);
                logger.Error("Error while executing ExecuteContextMenuCommand command", e);
            }
        }

        /// <summary>
        /// A new grid view model is created on each call. Removing the handler before adding it
        /// keeps at most one subscription of OnShadeSelectClick on this grid.
        /// </summary>
        private void InitializeCollectionShadeLookupGrid()
        {
            var columnDefinitons = CreateColumnDefinitons();
            GridOptions<CollectionShadeLookupExt> gridOptions = CreateGridOptions(columnDefinitons);

            AllCollectionShadeLookupsGridViewModel = new GenericGridViewModel<CollectionShadeLookupExt>(gridOptions);
            AllCollectionShadeLookupsGridViewModel.Options.data = AllCollectionShadeLookupsExt;

            AllCollectionShadeLookupsGridViewModel.CustomAction -= OnShadeSelectClick;
            AllCollectionShadeLookupsGridViewModel.CustomAction += OnShadeSelectClick;
        }

        private GridOptions<CollectionShadeLookupExt> CreateGridOptions(ObservableCollection<ColumnDefiniton> columnDefinitons)
        {
            // Single row selection with noUnselect keeps one row selected once a row is chosen,
            // which RemoveCollectionShadeLookup relies on through FirstSelectedElementOid.
            return new GridOptions<CollectionShadeLookupExt>(columnDefinitons, AllCollectionShadeLookupsExt)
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
                rowTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/doubleClickRowTemplate.html",
            };
        }

        private ObservableCollection<ColumnDefiniton> CreateColumnDefinitons()
        {
            // Four columns: a narrow select-button column, editable Collection and Shade text
            // cells with Collection sorted ascending at first, and a price-group dropdown. The
            // dropdown options are captured when the columns are built, which is why the grid is
            // rebuilt on every selection change.
            return new ObservableCollection<ColumnDefiniton>
            {
                new ColumnDefiniton
                {
                    // The select button in this column raises the custom action whose Oid
                    // OnShadeSelectClick passes on to identify the row.
                    name = "Oid",
                    enableSorting = false,
                    enableColumnMenu = false,
                    enableFiltering = false,
                    cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/selectButtonCell.html",
                    maxWidth = 50
                },
                new ColumnDefiniton
                {
                    name = "Collection",
                    displayName   = LiteralsResx.Collection,
                    enableSorting = true,
                    enableFiltering = true,
                    enableColumnMenu = false,
                    cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/editableStringCell.html",
                    sort = new SortOptions
                    {
                        SortDirection = SortOptions.Direction.Ascending,
                        priority = 0
                    }
                },
                new ColumnDefiniton
                {
                    name ="Shade",
                    displayName = LiteralsResx.Shade,
                    enableSorting = true,
                    enableFiltering = true,
                    enableColumnMenu = false,
                    cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/editableStringCell.html",
                },
                new ColumnDefiniton
                {
                    name = "SelectedOption",
                    displayName = LiteralsResx.PriceGroup,
                    enableSorting = false,
                    enableColumnMenu = false,
                    cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/dropdownCell.html",
                    editDropdownOptionsArray = GetSelectablePriceGroups()
                }
            };
        }

        private IList<GridDropdownItem> GetSelectablePriceGroups()
        {
            // Returns null when no price list is selected. Otherwise it lists the Oid and Name of
            // each price group in the data for the current colorant set.
            return SelectedPriceList?.GetDataByColorantSet(SelectedColorantSetOid).PriceGroups.Select(i =>
                                                                                                          new GridDropdownItem
                                                                                                          {
                                                                                                              Oid = i.Oid,
                                                                                                              DisplayName = i.Name
                                                                                                          }).ToList();
        }

        private void CreateAndEditCollectionShadeLookup()
        {
            // The empty lookup is stored only when a price list is selected. UpdateGridData then
            // replaces all rows with fresh wrappers built from the stored data, so the new row
            // shows only in that case.
            CollectionShadeLookup collectionShadeLookup = collectionShadeLookupFactory.CreateEmpty();
            SelectedPriceList?.GetDataByColorantSet(SelectedColorantSetOid).AddCollectionShadeLookup(collectionShadeLookup);
            var CollectionShadeLookupExt = new CollectionShadeLookupExt();
            CollectionShadeLookupExt.CSLookup = collectionShadeLookup;
            AllCollectionShadeLookupsExt.Add(CollectionShadeLookupExt);
            UpdateGridData();
        }
    }
}
