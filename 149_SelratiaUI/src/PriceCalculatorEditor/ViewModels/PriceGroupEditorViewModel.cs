/*
 * Backs a price-group editor: it loads every colorant set and price list, and shows in a grid the
 * price groups that the selected price list holds for the selected colorant set. Selection
 * setters, imports, additions and removals all end in UpdateGridData, which rebuilds the grid and
 * refills AllPriceGroups from SelectedPriceList.GetDataByColorantSet for the current colorant set
 * Oid. InitAsync must run before the Oid setters are used, because they look up AllColorantSets
 * and AllPriceLists. Context-menu requests pass through a ContextMenuTrigger, which calls back to
 * build the menu and hand it to the JavaScript view. SaveUiValuesAsync recomputes auto ranges for
 * the current selection and stores all price lists.
 */
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Ui;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Main.Models;
using System.Collections.ObjectModel;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Localization.Abstractions;
using ObriLin.Core.Commands;
using ObriLin.Core.Files;
using ObriLin.Core.MessageBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Ui.PriceCalculatorEditor.ViewModels
{
    public class PriceGroupEditorViewModel : ColibriViewModel, IDisposable, IPriceCalculationViewModel
    {
        private readonly IColibriLogger logger;
        private readonly PriceGroupEditorContextMenuUiService priceGroupEditorContextMenuUiService;
        private readonly IPriceGroupFactory priceGroupFactory;
        private readonly IPriceGroupImportService importService;
        private readonly IPriceCalculationHelper priceCalculationHelper;
        private readonly IPriceListRepository priceListRepository;
        /// <summary>
        /// Renewed in InitAsync through RecreateToken, cancelled by CancelAll and disposed by
        /// Dispose.
        /// </summary>
        private readonly SelratiaCancellationTokenSource productCancellationToken = new SelratiaCancellationTokenSource();
        /// <summary>
        /// Created with TriggerContextMenuUpdate as its callback; UpdateContextMenuCommand reports
        /// clicks to it and UpdateGridData reports changed rows.
        /// </summary>
        private readonly ContextMenuTrigger contextMenuTrigger;

        private PriceList selectedPriceList;
        private ImprovedObservableCollection<ColorantSet> allColorantSets;
        private ColorantSet selectedColorantSet;
        private Guid selectedColorantSetOid;
        private IList<PriceList> allPriceLists;
        private GenericGridViewModel<PriceGroup> allPriceGroupsGridViewModel;

        /// <summary>
        /// A public field, so replacing it raises no change notification; the grid reads the rows
        /// through Options.data, which UpdateGridData sets after each replacement.
        /// </summary>
        public ImprovedObservableCollection<PriceGroup> AllPriceGroups;

        private ImprovedObservableCollection<MenuNode> contextMenuPriceGroupItems;

        private RamphastosVoidCommand addPriceGroupCommand;
        private RamphastosVoidCommand updateContextMenuCommand;

        private RamphastosCommand executeContextMenuCommand;

        public PriceGroupEditorViewModel(IColibriLogger logger,
            PriceGroupEditorContextMenuUiService priceGroupEditorContextMenuUiService,
            IPriceGroupFactory priceGroupFactory,
            IPriceCalculationHelper priceCalculationHelper,
            IPriceGroupImportService importService,
            IPriceListRepository priceListRepository)
        {
            this.priceGroupEditorContextMenuUiService = priceGroupEditorContextMenuUiService;
            this.logger = logger;
            this.priceGroupFactory = priceGroupFactory;
            this.priceCalculationHelper = priceCalculationHelper;
            this.importService = importService;
            this.priceListRepository = priceListRepository;

            ContextMenuPriceGroupItems = new ImprovedObservableCollection<MenuNode>();
            // Created before InitializePriceGroupsGrid because the grid options take this
            // collection, so the grid starts out empty.
            AllPriceGroups = new ImprovedObservableCollection<PriceGroup>();

            InitializePriceGroupsGrid();

            contextMenuTrigger = new ContextMenuTrigger(TriggerContextMenuUpdate);
        }

        [Selratia.Domain.Abstractions.DoNotSerializeToUi]
        public PriceList SelectedPriceList
        {
            get
            { return selectedPriceList; }
            set
            {
                this.SetValue(ref selectedPriceList, value);
                // Rebuilding the grid here lets both the rows and the Price column header follow
                // the new selection, since the header reads this list's currency label and
                // quantity unit.
                UpdateGridData();
            }
        }

        public ImprovedObservableCollection<ColorantSet> AllColorantSets
        {
            get { return allColorantSets; }
            set { this.SetValue(ref allColorantSets, value); }
        }

        [Selratia.Domain.Abstractions.DoNotSerializeToUi]
        public ColorantSet SelectedColorantSet
        {
            get
            {
                return selectedColorantSet;
            }

            set
            {
                this.SetValue(ref selectedColorantSet, value);
            }
        }

        public Guid SelectedColorantSetOid
        {
            get { return selectedColorantSetOid; }
            set
            {
                this.SetValue(ref selectedColorantSetOid, value);
                // Resolves the object from AllColorantSets, which must already be loaded; an Oid
                // with no match, such as Guid.Empty from SelectFirstColorantSet on an empty list,
                // leaves SelectedColorantSet null. The grid data is looked up by the Oid, not by
                // this object.
                SelectedColorantSet = AllColorantSets.FirstOrDefault(i => i.Oid == value);
                UpdateGridData();
            }
        }

        public Guid? SelectedPriceListOid
        {
            get
            {
                return selectedPriceList?.Oid;
            }
            set
            {
                // Looks the list up in AllPriceLists; null or an unknown Oid leaves no price list
                // selected. Change notification is raised by hand because this property has no
                // backing field of its own.
                SelectedPriceList = AllPriceLists.FirstOrDefault(i => i.Oid == value);
                OnPropertyChanged(nameof(SelectedPriceListOid));
            }
        }

        public IList<PriceList> AllPriceLists
        {
            get { return allPriceLists; }
            set { this.SetValue(ref allPriceLists, value); }
        }

        public GenericGridViewModel<PriceGroup> AllPriceGroupsGridViewModel
        {
            get { return allPriceGroupsGridViewModel; }
            private set { this.SetValue(ref allPriceGroupsGridViewModel, value); }
        }

        public ImprovedObservableCollection<MenuNode> ContextMenuPriceGroupItems
        {
            get { return contextMenuPriceGroupItems; }
            set { this.SetValue(ref contextMenuPriceGroupItems, value); }
        }

        public void OnImportFromFile(IList<FileLoadResult> fileLoadResults)
        {
            try
            {
                // Exactly one file is accepted; either early return also skips the grid refresh at
                // the end of the method.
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
                    // Blocks the calling thread until the import finishes, with the import itself
                    // started on a thread-pool thread. In each result, Item1 picks the
                    // colorant-set data and Item2 is the parsed price group.
                    var errorAndResultList = Task.Run(() => importService.ImportAsync(fileLoadResult.Filestream, AllColorantSets)).Result;

                    foreach (var item in errorAndResultList.Results)
                    {
                        // Merges by name within that colorant set's data: an existing group named,
                        // say, "A" only takes the imported price, while an unknown name adds the
                        // imported group itself. A null SelectedPriceList throws here and lands in
                        // the catch below.
                        var priceGroup = SelectedPriceList.GetDataByColorantSet(item.Item1)
                            .PriceGroups.FirstOrDefault(i => i.Name == item.Item2.Name);
                        if (priceGroup == null)
                        {
                            SelectedPriceList.GetDataByColorantSet(item.Item1).AddPriceGroup(item.Item2);
                        }
                        else
                        {
                            priceGroup.Price = item.Item2.Price;
                        }
                    }

                    // Row errors do not stop the import; each one becomes an information toast
                    // that names its line number.
                    foreach (var item in errorAndResultList.Errors)
                    {
                        CreateToastr(
                            LiteralsResx.LINE + " " + item.LineNumber + ": " + item.Message,
                            LiteralsResx.ImportInformation,
                            Domain.Constants.ToastModel.ToastrTypeEnum.Information,
                            item.Type);
                    }
                    // The success count covers merged and newly added groups together.
                    if (errorAndResultList.Results.Count > 0)
                    {
                        CreateToastr(
                            $"{LiteralsResx.IMPORTED} {errorAndResultList.Results.Count} {LiteralsResx.CollectionShadeLookups}",
                            LiteralsResx.SUCCESSFULLY_IMPORTED,
                            Domain.Constants.ToastModel.ToastrTypeEnum.Information, Domain.Constants.ToastModel.ToastrMessageTypeEnum.ToastSuccess);
                    }
                }
            }
            catch (Exception exc)
            {
                // Results merged before the failure stay in the price list, and the grid is still
                // refreshed below.
                CreateToastr(LiteralsResx.ImportOfFileFailed, LiteralsResx.CANCEL_IMPORT, Domain.Constants.ToastModel.ToastrTypeEnum.Information, Domain.Constants.ToastModel.ToastrMessageTypeEnum.ToastError, exc);
            }
            UpdateGridData();
        }

        public RamphastosVoidCommand AddPriceGroupCommand
        {
            get
            {
                // Created on first read and cached in the field by CreateCommand, so every later
                // read returns the same command.
                return addPriceGroupCommand ?? CreateCommand(ref addPriceGroupCommand, () =>
                {
                    CreateAndEditPriceGroup();
                });
            }
        }

        public RamphastosVoidCommand UpdateContextMenuCommand
        {
            get
            {
                return updateContextMenuCommand ?? CreateCommand(ref updateContextMenuCommand, () =>
                {
                    // Only notifies the trigger; the menu itself is built when the trigger calls
                    // TriggerContextMenuUpdate.
                    contextMenuTrigger.ContextMenuClicked();
                });
            }
        }

        private void TriggerContextMenuUpdate()
        {
            try
            {
                // The menu is rebuilt from this view model's current state on every request, then
                // passed to the JavaScript view model through a dynamic call. Any failure,
                // including one raised by that dynamic call, is only logged.
                InitContextMenu();
                ((dynamic)JavaScriptViewModel).renderContextMenuCallBackWithMenuItems(ContextMenuPriceGroupItems);
            }
            catch (Exception exc)
            {
                logger.Error(exc);
            }
        }

        public RamphastosCommand ExecuteContextMenuCommand
        {
            get
            {
                // The command takes the clicked menu item's id as a string.
                return executeContextMenuCommand ?? CreateCommand<string>(ref executeContextMenuCommand, (string itemId) =>
                {
                    ExecuteContextMenuCommandItem(itemId);
                });
            }
        }

        public async Task InitAsync()
        {
            // Colorant sets are assigned before the price lists, and both before the selection
            // calls at the end, because the Oid setters look up these collections.
            var allColorantSets = await priceCalculationHelper.LoadAllAvailableColorantSetsMinimalisticAsync(RamphastosCancellationToken).ConfigureAwait(false);
            AllColorantSets = new ImprovedObservableCollection<ColorantSet>(allColorantSets);

            allColorantSets = await priceCalculationHelper.LoadAllAvailableColorantSetsMinimalisticAsync(RamphastosCancellationToken).ConfigureAwait(false);
            // Gives a fresh token, so work started after an earlier CancelAll is not cancelled
            // from the outset.
            productCancellationToken.RecreateToken();

            var allPriceLists = await priceListRepository.GetAllAsync(RamphastosCancellationToken).ConfigureAwait(false);
            AllPriceLists = allPriceLists;

            // The price list is selected first, so selecting the colorant set then rebuilds the
            // grid with both selections in place.
            SelectFirstPriceList();
            SelectFirstColorantSet();
        }

        private void SelectFirstColorantSet()
        {
            SelectedColorantSetOid = AllColorantSets.FirstOrDefault()?.Oid ?? Guid.Empty;
        }

        public async Task SaveUiValuesAsync(CancellationToken cancellationToken)
        {
            // Only the data of the selected price list for the selected colorant set gets its auto
            // ranges recomputed, yet every price list is saved. A null SelectedPriceList throws
            // before anything is saved.
            priceCalculationHelper.UpdatePriceGroupAutoRanges(SelectedPriceList.GetDataByColorantSet(SelectedColorantSetOid));

            await priceListRepository.SaveAsync(AllPriceLists, cancellationToken).ConfigureAwait(false);

            // Shown only once the save has completed without throwing.
            CreateToastr(
                LiteralsResx.SuccessfullySaved,
                LiteralsResx.PriceGroups, Domain.Constants.ToastModel.ToastrTypeEnum.Success, Domain.Constants.ToastModel.ToastrMessageTypeEnum.ToastSuccess);
        }

        public void CancelAll()
        {
            productCancellationToken.Cancel();
        }

        public void Dispose()
        {
            productCancellationToken.Dispose();
        }

        public void RemovePriceGroup()
        {
            // Guid.Empty means no row is selected; the grid allows at most one selected row.
            if (AllPriceGroupsGridViewModel.FirstSelectedElementOid == default(Guid))
                return;

            var priceGroup = selectedPriceList?.GetDataByColorantSet(SelectedColorantSetOid).PriceGroups.FirstOrDefault(i => i.Oid == AllPriceGroupsGridViewModel.FirstSelectedElementOid);
            if (priceGroup != null)
            {
                // Groups still in the Added state are taken out of the collection with Remove; any
                // other state goes through DeleteItem instead.
                if (priceGroup.TrackingState == TrackingState.Added)
                    SelectedPriceList?.GetDataByColorantSet(SelectedColorantSetOid).PriceGroups?.Remove(priceGroup);
                else
                    SelectedPriceList?.GetDataByColorantSet(SelectedColorantSetOid).PriceGroups?.DeleteItem(priceGroup);
            }

            UpdateGridData();
        }

        private void SelectFirstPriceList()
        {
            SelectedPriceListOid = AllPriceLists?.FirstOrDefault()?.Oid;
        }

        private void UpdateGridData()
        {
            // The grid is rebuilt, not just refilled, so the Price column header is recomputed
            // from the current price list. Its options hold the previous AllPriceGroups until
            // Options.data is set below.
            InitializePriceGroupsGrid();

            AllPriceGroups = new ImprovedObservableCollection<PriceGroup>(SelectedPriceList?.GetDataByColorantSet(SelectedColorantSetOid)?.PriceGroups);
            AllPriceGroupsGridViewModel.Options.data = AllPriceGroups;

            // Tells the trigger that the rows have changed.
            contextMenuTrigger.SelectionUpdated();
        }

        private void InitContextMenu()
        {
            // Only the direct sub-items of the returned branch become the menu entries.
            MenuBranch contextMenu = priceGroupEditorContextMenuUiService.InitPriceGroupContextMenu(this, RamphastosMessageBox);
            ContextMenuPriceGroupItems = new ImprovedObservableCollection<MenuNode>(contextMenu.SubItems.ToList());
        }

        private void ExecuteContextMenuCommandItem(string itemId)
        {
            try
            {
                // The context-menu command runs fire-and-forget. Exceptions thrown inside the
                // async lambda surface on the returned task and are handled by its continuation.
                // The catch only sees failures that happen while the task is being started.
                Task.Factory.StartNew(async () =>
                {
                    ICommandResultBase result = await priceGroupEditorContextMenuUiService.ExecuteContextMenuCommandsAsync(itemId, this, RamphastosMessageBox, RamphastosCancellationToken).ConfigureAwait(false);
                    // A failed result is shown as a warning carrying the result's own message and
                    // is not treated as a fault.
                    if (!result.Success)
                    {
                        RamphastosMessageBox.Show(result.Message, LiteralsResx.WARNING,
                            MessageBoxButtons.Ok);
                    }
                },
                RamphastosCancellationToken).Unwrap().ContinueWith(t =>
                {
                    // Runs only when the task faults, showing a generic error and logging the base
                    // exception instead of the aggregate wrapper.
                    RamphastosMessageBox.Show(LiteralsResx.ERROR, "", MessageBoxButtons.Ok);
                    logger.Error("Error while executing ExecuteContextMenuCommand command", t.Exception!.GetBaseException());
                }, TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception exc)
            {
                RamphastosMessageBox.Show(LiteralsResx.ERROR, "", MessageBoxButtons.Ok);
                logger.Error("Error while executing ExecuteContextMenuCommand command", exc);
            }
        }

        private void InitializePriceGroupsGrid()
        {
            ObservableCollection<ColumnDefiniton> columnDefiniton = CreatePriceGroupsColumnDefinitons();
            GridOptions<PriceGroup> gridOptions = CreatePriceGroupsGridOptions(columnDefiniton);

            AllPriceGroupsGridViewModel = new GenericGridViewModel<PriceGroup>(gridOptions);
        }

        private GridOptions<PriceGroup> CreatePriceGroupsGridOptions(ObservableCollection<ColumnDefiniton> columnDefinitons)
        {
            // Single-row selection without unselect keeps FirstSelectedElementOid pointing at one
            // row once a row is chosen; rows use a double-click template.
            return new GridOptions<PriceGroup>(columnDefinitons, AllPriceGroups)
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
                enableVerticalScrollbar = Ui.Grid.uiGrid.AbstractGridOptionsBase.ScrollConstants.WhenNeeded,
                enableHorizontalScrollbar = Ui.Grid.uiGrid.AbstractGridOptionsBase.ScrollConstants.Never,
                rowTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/doubleClickRowTemplate.html",
            };
        }

        private ObservableCollection<ColumnDefiniton> CreatePriceGroupsColumnDefinitons()
        {
            return new ObservableCollection<ColumnDefiniton>()
            {
                new ColumnDefiniton()
                {
                    // Column names match the PriceGroup properties Name and Price, and both
                    // columns use editable cell templates.
                    name = "Name",
                    displayName = LiteralsResx.NAME,
                    enableSorting = true,
                    enableColumnMenu = false,
                    cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/editableStringCell.html",
                },
                new ColumnDefiniton()
                {
                    name = "Price",
                    displayName = PriceDisplayName(),
                    enableSorting = false,
                    enableColumnMenu = false,
                    cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/editableNumberCell.html",
                    sort = new SortOptions()
                    {
                        SortDirection = SortOptions.Direction.Ascending,
                        priority = 0
                    },
                }
            };
        }

        private string PriceDisplayName()
        {
            // With currency label "EUR" and a quantity unit whose formulation type has
            // DefaultUnitName "l", the header becomes Price1 followed by " (EUR/l)". A missing
            // label or an Undefined formulation type falls back to Price1 alone, or to an empty
            // string if that resource is null.
            if (!string.IsNullOrEmpty(selectedPriceList?.PriceCurrencyLabel))
            {
                PriceCalculationFormulationType formulationType = PriceCalculationFormulationType.FromEnumOrDefault(selectedPriceList?.QuantityUnit);
                if (formulationType != PriceCalculationFormulationType.Undefined)
                {
                    return $"{LiteralsResx.Price1} ({selectedPriceList?.PriceCurrencyLabel}/{formulationType.DefaultUnitName})";
                }
            }
            return LiteralsResx.Price1 ?? "";
        }

        private void CreateAndEditPriceGroup()
        {
            // The empty group is appended to the selected price list's data for the selected
            // colorant set; with no price list selected nothing is added, yet the grid is still
            // refreshed.
            PriceGroup priceGroup = priceGroupFactory.CreateEmpty();
            SelectedPriceList?.GetDataByColorantSet(SelectedColorantSetOid).AddPriceGroup(priceGroup);
            UpdateGridData();
        }
    }
}
