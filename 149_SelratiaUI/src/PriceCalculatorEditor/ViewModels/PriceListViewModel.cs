/*
 * Exposes the editable settings of one selected price list as flat properties for the UI:
 * calculation algorithm, currency label, quantity unit and ingredient-price label. InitAsync loads
 * all price lists and selects the first. Changing the selection by Oid re-raises notifications for
 * every property that reads through the selected list. Saving writes all loaded lists and shows a
 * success toast.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Framework.Architecture;
using Selratia.Localization.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using ObriLin.Core.Commands;

namespace Selratia.Ui.PriceCalculatorEditor.ViewModels;

public class PriceListViewModel : ColibriViewModel, IDisposable, IPriceCalculationViewModel
{
    private readonly IPriceListRepository priceListRepository;

    private IList<PriceList> allPriceLists;
    private PriceList selectedPriceList;

    public PriceListViewModel(IPriceListRepository priceListRepository)
    {
        this.priceListRepository = priceListRepository;
    }

    public IList<PriceCalculationAlgorithmType> Algorithms => PriceCalculationAlgorithmType.GetAll();

    public PriceCalculationAlgorithm AlgorithmEnum
    {
        // Falls back to Mathematical while nothing is selected, so the bound selector
        // always has a value; with no selection, setting it has no effect.
        get => SelectedPriceList?.CalculationAlgorithmEnum ?? PriceCalculationAlgorithm.Mathematical;
        set
        {
            if (SelectedPriceList != null)
                SelectedPriceList.CalculationAlgorithmEnum = value;
        }
    }

    /// <summary>
    /// Returns null when nothing is selected. In that case the setter does nothing and raises no
    /// notification.
    /// </summary>
    public string PriceCurrencyLabel
    {
        get => SelectedPriceList?.PriceCurrencyLabel;
        set
        {
            if (SelectedPriceList != null)
            {
                SelectedPriceList.PriceCurrencyLabel = value;
                OnPropertyChanged(nameof(PriceCurrencyLabel));
            }
        }
    }

    /// <summary>
    /// Reports Gravimetric while nothing is selected. Unlike PriceCurrencyLabel, setting it raises
    /// no change notification.
    /// </summary>
    public PriceCalculationFormulation QuantityUnit
    {
        get => SelectedPriceList?.QuantityUnit ?? PriceCalculationFormulation.Gravimetric;
        set
        {
            if (SelectedPriceList != null)
                SelectedPriceList.QuantityUnit = value;
        }
    }

    public IList<PriceList> AllPriceLists
    {
        get => allPriceLists;
        set => SetValue(ref allPriceLists, value);
    }

    [DoNotSerializeToUi]
    public PriceList SelectedPriceList
    {
        get => selectedPriceList;
        set => SetValue(ref selectedPriceList, value);
    }

    /// <summary>
    /// A null or unmatched Oid clears the selection. The wrapper properties have no fields of their
    /// own and read through SelectedPriceList, so each is notified here for the UI to read it
    /// again.
    /// </summary>
    public Guid? SelectedPriceListOid
    {
        get => selectedPriceList?.Oid;
        set
        {
            SelectedPriceList = AllPriceLists.FirstOrDefault(i => i.Oid == value);
            OnPropertyChanged(nameof(SelectedPriceListOid));
            OnPropertyChanged(nameof(QuantityUnit));
            OnPropertyChanged(nameof(AlgorithmEnum));
            OnPropertyChanged(nameof(PriceCurrencyLabel));
            OnPropertyChanged(nameof(LabelIfIngredientPriceIsUsed));
        }
    }

    /// <summary>
    /// Writes to the selected list only. With no selection the setter is ignored and the getter
    /// returns an empty string.
    /// </summary>
    public string LabelIfIngredientPriceIsUsed
    {
        get => selectedPriceList?.LabelIfIngredientPriceIsUsed ?? "";
        set
        {
            if (selectedPriceList != null)
            {
                selectedPriceList.LabelIfIngredientPriceIsUsed = value;
                OnPropertyChanged(nameof(LabelIfIngredientPriceIsUsed));
            }
        }
    }

    public void Dispose()
    {
    }

    /// <summary>
    /// The selection is made only after AllPriceLists is assigned, because SelectedPriceListOid
    /// searches that list.
    /// </summary>
    public async Task InitAsync()
    {
        var priceLists = await priceListRepository.GetAllAsync(RamphastosCancellationToken)
            .ConfigureAwait(false);
        AllPriceLists = priceLists;
        SelectFirstPriceList();
    }
    private void SelectFirstPriceList() => SelectedPriceListOid = AllPriceLists?.FirstOrDefault()?.Oid;

    /// <summary>
    /// Saves every loaded price list, not only the selected one, using the view model's own
    /// RamphastosCancellationToken.
    /// </summary>
    public async Task SaveUiValuesAsync(CancellationToken cancellationToken)
    {
        await priceListRepository.SaveAsync(AllPriceLists, RamphastosCancellationToken)
            .ConfigureAwait(false);
        CreateToastr(LiteralsResx.SuccessfullySaved, LiteralsResx.Prices, ToastModel.ToastrTypeEnum.Success, ToastModel.ToastrMessageTypeEnum.ToastSuccess);
    }

    public void CancelAll()
    {
    }
}
