/*
 * Edits the price-group ranges of one price list for one colorant set and shows them in a grid.
 * InitAsync loads colorant sets and price lists, then selects the first of each. Each selection
 * change rebuilds AllPriceGroups by wrapping the selected list's range lookups with their price
 * groups, and hands that collection to the existing grid. Changing the price list also rebuilds
 * the grid definition, because the price column header depends on that list's currency and
 * quantity unit.
 */
using System.Collections.ObjectModel;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Framework.Architecture;
using Selratia.Ui.PriceCalculatorEditor.Models;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Grid.uiGrid;
using ObriLin.Core.Commands;

namespace Selratia.Ui.PriceCalculatorEditor.ViewModels;

public class PriceGroupRangesEditorViewModel : ColibriViewModel, IDisposable, IPriceCalculationViewModel
{
    private readonly IPriceCalculationHelper priceCalculationHelper;

    private readonly IPriceListRepository priceListRepository;

    private ImprovedObservableCollection<PriceGroupRangeExt> allPriceGroups;

    private PriceList selectedPriceList;

    private ImprovedObservableCollection<ColorantSet> allColorantSets;

    /// <summary>
    /// Token for the price-list load in InitAsync. It is recreated before each load so that
    /// CancelAll can abort the current one, and Dispose releases it.
    /// </summary>
    private readonly SelratiaCancellationTokenSource productCancellationToken = new();

    /// <summary>
    /// AllPriceGroups must exist before InitializePriceGroupsGrid runs, because the grid options
    /// are built around that collection. UpdateGridData later relies on the grid view model created
    /// here.
    /// </summary>
    public PriceGroupRangesEditorViewModel(IPriceCalculationHelper priceCalculationHelper, IPriceListRepository priceListRepository)
    {
        this.priceCalculationHelper = priceCalculationHelper;
        this.priceListRepository = priceListRepository;
        // Custom Init:
        AllPriceGroups = new ImprovedObservableCollection<PriceGroupRangeExt>();
        InitializePriceGroupsGrid();
    }

    public ImprovedObservableCollection<PriceGroupRangeExt> AllPriceGroups
    {
        get => allPriceGroups;
        private set => SetValue(ref allPriceGroups, value);
    }


    /// <summary>
    /// Setting a price list first notifies the label. It then rebuilds the grid definition so the
    /// price header shows the new list's currency and unit. Only after that does it fill the new
    /// grid with that list's ranges for the current colorant set.
    /// </summary>
    [DoNotSerializeToUi]
    public PriceList SelectedPriceList
    {
        get => selectedPriceList;
        set
        {
            SetValue(ref selectedPriceList, value);
            OnPropertyChanged(nameof(LabelIfIngredientPriceIsUsed));
            // We need to adjust the grid definitions
            InitializePriceGroupsGrid();
            UpdateGridData();
        }
    }

    public ImprovedObservableCollection<ColorantSet> AllColorantSets
    {
        get => allColorantSets;
        set => SetValue(ref allColorantSets, value);
    }

    [DoNotSerializeToUi]
    public ColorantSet SelectedColorantSet
    {
        get => selectedColorantSet;
        set => SetValue(ref selectedColorantSet, value);
    }

    private Guid selectedColorantSetOid;
    /// <summary>
    /// Finds the colorant set by Oid in AllColorantSets, which must already be assigned. Guid.Empty
    /// or an unknown Oid leaves SelectedColorantSet null. The grid data is then rebuilt for the
    /// chosen set.
    /// </summary>
    public Guid SelectedColorantSetOid
    {
        get => selectedColorantSetOid;
        set
        {
            SetValue(ref selectedColorantSetOid, value);
            SelectedColorantSet = AllColorantSets.FirstOrDefault(i => i.Oid == value);
            UpdateGridData();
        }
    }




    /// <summary>
    /// The getter reads only the selected list, but the setter writes the value to every list in
    /// AllPriceLists, so all loaded lists share one label.
    /// </summary>
    public string LabelIfIngredientPriceIsUsed
    {
        get => selectedPriceList?.LabelIfIngredientPriceIsUsed ?? "";
        set
        {
            foreach (var priceList in AllPriceLists)
            {
                priceList.LabelIfIngredientPriceIsUsed = value;
            }
            OnPropertyChanged(nameof(LabelIfIngredientPriceIsUsed));
        }
    }

    /// <summary>
    /// A null or unmatched Oid clears the selection. SelectedPriceListOid is notified explicitly
    /// because it has no field of its own and is derived from selectedPriceList.
    /// </summary>
    public Guid? SelectedPriceListOid { get => selectedPriceList?.Oid;
        set
        {
            SelectedPriceList = AllPriceLists.FirstOrDefault(i => i.Oid == value);
            OnPropertyChanged(nameof(SelectedPriceListOid));
        }
    }
    private ColorantSet selectedColorantSet;
    private IList<PriceList> allPriceLists;

    public IList<PriceList> AllPriceLists
    {
        get => allPriceLists;
        set => SetValue(ref allPriceLists, value);
    }

    private GenericGridViewModel<PriceGroupRangeExt> allPriceGroupsGridViewModel;
    private RamphastosVoidCommand resetRangesCommand;

    public GenericGridViewModel<PriceGroupRangeExt> AllPriceGroupsGridViewModel
    {
        get => allPriceGroupsGridViewModel;
        private set => SetValue(ref allPriceGroupsGridViewModel, value);
    }

    /// <summary>
    /// Created on first access and cached in resetRangesCommand. It asks the helper to reset the
    /// ranges of the selected list's data for the current colorant set, so a price list must be
    /// selected.
    /// </summary>
    public RamphastosVoidCommand ResetRangesCommand => resetRangesCommand ?? CreateCommand(ref resetRangesCommand, () =>
    {
        priceCalculationHelper.ResetPriceGroupRanges(SelectedPriceList.GetDataByColorantSet(SelectedColorantSetOid));
    });

    /// <summary>
    /// Colorant sets are assigned before any selection, because selecting a colorant set looks them
    /// up in AllColorantSets. The price list is selected first, so the grid is filled once for
    /// Guid.Empty and then refilled when the first colorant set is chosen.
    /// </summary>
    public async Task InitAsync()
    {
        var loadedColorantSets = await priceCalculationHelper.LoadAllAvailableColorantSetsMinimalisticAsync(RamphastosCancellationToken).ConfigureAwait(false);
        AllColorantSets = new ImprovedObservableCollection<ColorantSet>(loadedColorantSets);
        // Load data:
        await priceCalculationHelper.LoadAllAvailableColorantSetsMinimalisticAsync(RamphastosCancellationToken).ConfigureAwait(false);
        productCancellationToken.RecreateToken();
        AllPriceLists = await priceListRepository.GetAllAsync(productCancellationToken.CancellationTokenSource.Token);
        SelectFirstPriceList();
        SelectFirstColorantSet();
    }
    private void SelectFirstColorantSet() => SelectedColorantSetOid = AllColorantSets.FirstOrDefault()?.Oid ?? Guid.Empty;

    /// <summary>
    /// Saves all loaded price lists, not just the selected one, and then shows a success toast.
    /// </summary>
    public async Task SaveUiValuesAsync(CancellationToken cancellationToken)
    {
        await priceListRepository.SaveAsync(AllPriceLists, cancellationToken);
        CreateToastr(LiteralsResx.SuccessfullySaved, LiteralsResx.PriceGroups, Domain.Constants.ToastModel.ToastrTypeEnum.Success, Domain.Constants.ToastModel.ToastrMessageTypeEnum.ToastSuccess);
    }

    public void CancelAll()
    {
        productCancellationToken.Cancel();
    }

    public void Dispose()
    {
        productCancellationToken.Dispose();
    }

    private void SelectFirstPriceList() => SelectedPriceListOid = AllPriceLists?.FirstOrDefault()?.Oid;

    /// <summary>
    /// Replaces AllPriceGroups with a fresh collection. Each PriceRangeLookup is paired with the
    /// PriceGroup whose Oid matches lookup.PriceGroupOid, or with null if none matches. Each
    /// wrapper gets a callback that lets the helper adjust neighbouring price groups after an edit.
    /// With no price list selected, the loop runs over an empty collection and the grid ends up
    /// empty.
    /// </summary>
    private void UpdateGridData()
    {
        AllPriceGroups = new ImprovedObservableCollection<PriceGroupRangeExt>();
        foreach (var lookup in SelectedPriceList?.GetDataByColorantSet(SelectedColorantSetOid).PriceRangeLookups ?? new ManualTrackingCollection<PriceRangeLookup>())
        {
            PriceGroup? relevantPriceGroup = SelectedPriceList?.GetDataByColorantSet(SelectedColorantSetOid).PriceGroups.FirstOrDefault(i => i.Oid == lookup.PriceGroupOid);
            var wrappedLookup = new PriceGroupRangeExt(lookup, relevantPriceGroup, () =>
            {
                priceCalculationHelper.AdjustNearbyPriceGroups(SelectedPriceList.GetDataByColorantSet(SelectedColorantSetOid));
            });
            AllPriceGroups.Add(wrappedLookup);
        }
        // Update the grid view model - IMPORTANT: Update existing grid instead of creating new one to preserve TransportCollections reference
        AllPriceGroupsGridViewModel.Options.data = AllPriceGroups;
    }

    #region Grid creation

    /// <summary>
    /// Replaces the grid view model with one built from fresh column definitions. This runs in the
    /// constructor and on each price-list change, so the price header text is recomputed.
    /// </summary>
    private void InitializePriceGroupsGrid()
    {
        // Create definitions:
        var columnDefinitions = CreatePriceGroupsColumnDefinitons();
        var gridOptions = CreatePriceGroupsGridOptions(columnDefinitions);
        // Create Grid View Model:
        AllPriceGroupsGridViewModel = new GenericGridViewModel<PriceGroupRangeExt>(gridOptions);
    }

    private GridOptions<PriceGroupRangeExt> CreatePriceGroupsGridOptions(ObservableCollection<ColumnDefiniton> columnDefinitons)
    {
        return new GridOptions<PriceGroupRangeExt>(columnDefinitons, AllPriceGroups)
        {
            enableGridMenu = false,
            enableExpandable = false, // saves A LOT of performance
            flatEntityAccess = false,
            fastWatch = true, // No Angular Object Watching
            excessRows = 30,
            enableColumnResizing = true, //defaults to true when undefined
            enableRowHeaderSelection = false, // Defaults to true
            enableRowSelection = true, // Defaults to true (might be overriden by multiselect)
            noUnselect = true, //defaults to false
            multiSelect = false,
            enableFiltering = true, // defaults to false
            enableVerticalScrollbar = AbstractGridOptionsBase.ScrollConstants.WhenNeeded,
            enableHorizontalScrollbar = AbstractGridOptionsBase.ScrollConstants.Never,
            rowTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/doubleClickRowTemplate.html",
        };
    }

    /// <summary>
    /// Only the RangeTo column uses the editable number cell template. Price carries the default
    /// ascending sort with priority 0.
    /// </summary>
    private ObservableCollection<ColumnDefiniton> CreatePriceGroupsColumnDefinitons()
    {
        var columnDefinitons = new ObservableCollection<ColumnDefiniton>() {
            new(){
                name="Name",
                displayName= LiteralsResx.NAME,
                enableSorting = true,
                enableColumnMenu = false,
            },
            new(){
                name="RangeFrom",
                displayName= LiteralsResx.RangeFrom,
                enableSorting = true,
                enableColumnMenu = false,

            },
            new(){
                name="RangeTo",
                displayName= LiteralsResx.RangeTo,
                enableSorting = true,
                enableColumnMenu = false,
                cellTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/editableNumberCell.html",
            },
            new(){
                name="Price",
                displayName= PriceDisplayLabel(),
                enableSorting = true,
                enableColumnMenu = false,
                sort = new SortOptions()
                {
                    SortDirection = SortOptions.Direction.Ascending,
                    priority = 0,
                }
            },
        };
        return columnDefinitons;
    }


    /// <summary>
    /// Example: with PriceCurrencyLabel "EUR" and a quantity unit whose DefaultUnitName is "kg",
    /// the header is the Price1 text followed by "(EUR/kg)". An empty currency label or an
    /// Undefined unit gives the bare Price1 text, or an empty string if that text is null.
    /// </summary>
    private string PriceDisplayLabel()
    {
        if (!string.IsNullOrEmpty(selectedPriceList?.PriceCurrencyLabel))
        {
            var unit = Selratia.Domain.Constants.PriceCalculationFormulationType.FromEnumOrDefault(selectedPriceList?.QuantityUnit);
            if (unit != Selratia.Domain.Constants.PriceCalculationFormulationType.Undefined)
            {
                return $"{LiteralsResx.Price1} ({selectedPriceList?.PriceCurrencyLabel}/{unit.DefaultUnitName})";
            }
        }
        return LiteralsResx.Price1 ?? "";
    }
    #endregion
}
