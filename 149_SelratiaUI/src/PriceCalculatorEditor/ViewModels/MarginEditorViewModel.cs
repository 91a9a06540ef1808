/*
 * Lets the user pick one dealer margin, edit its base-material and pastes margins, and save all
 * loaded margins. InitAsync must run first. It recreates a token, asks the price calculation
 * helper for the margins tied to the edit-all-dealer-margins permission, stores them, and selects
 * the first. The two margin properties read and write the selected entity directly, so edits stay
 * on the objects in AllDealerMargins until SaveUiValuesAsync persists the whole list. Selection
 * and list changes raise notices for the dependent properties, and CancelAll and Dispose act on
 * both token sources.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.Architecture;
using Selratia.Localization.Abstractions;
using ObriLin.Core.Commands;

namespace Selratia.Ui.PriceCalculatorEditor.ViewModels;

public class MarginEditorViewModel : ColibriViewModel, IDisposable, IWindowName
{
    private DealerMargin selectedDealerMargin;
    private System.Collections.Generic.IList<DealerMargin> allDealerMargins;
    private readonly IPriceCalculationHelper priceCalculationService;
    private readonly IDealerMarginRepository dealerMarginRepository;

    private RamphastosVoidCommand saveCommand;

    public decimal? MarginBaseMaterial
    {
        // Null when no margin is selected, and writes are then ignored.
        get => SelectedDealerMargin?.MarginBaseMaterial;
        set
        {
            if (SelectedDealerMargin != null)
            {
                SelectedDealerMargin.MarginBaseMaterial = value;
            }
        }
    }

    public decimal? MarginPastes
    {
        get => SelectedDealerMargin?.MarginPastes;
        set
        {
            if (SelectedDealerMargin != null)
            {
                SelectedDealerMargin.MarginPastes = value;
            }
        }
    }

    /// <summary>
    /// True for zero or one loaded margin, for example a single margin hides the group picker.
    /// </summary>
    public bool HideUserGroups => AllDealerMargins.Count <= 1;

    public DealerMargin SelectedDealerMargin
    {
        get => selectedDealerMargin;
        set
        {
            SetValue(ref selectedDealerMargin, value);
            // Both value properties read through the selected margin, so they are re-notified.
            // Without this, bound fields would keep showing the previous margin's numbers.
            OnPropertyChanged(nameof(MarginBaseMaterial));
            OnPropertyChanged(nameof(MarginPastes));
        }
    }

    public System.Collections.Generic.IList<DealerMargin> AllDealerMargins
    {
        get => allDealerMargins;
        set
        {
            SetValue(ref allDealerMargins, value);
            // HideUserGroups depends on the list's count, so its notice follows every list
            // replacement.
            OnPropertyChanged(nameof(HideUserGroups));
        }
    }

    public Guid? SelectedDealerMarginOid
    {
        get => SelectedDealerMargin?.Oid;
        set
        {
            // The Oid is resolved against AllDealerMargins, and an Oid not in the list, or null,
            // leaves no margin selected. The setter then raises SelectedDealerMargin a second time
            // along with its own change.
            SelectedDealerMargin = AllDealerMargins.FirstOrDefault(i => i.Oid == value);
            OnPropertyChanged(nameof(SelectedDealerMargin));
            OnPropertyChanged();
        }
    }

    private readonly SelratiaCancellationTokenSource cancellationTokenUserGroups = new();
    private readonly SelratiaCancellationTokenSource cancellationTokenDealerMargin = new();

    public MarginEditorViewModel(IPriceCalculationHelper priceCalculationService, IDealerMarginRepository dealerMarginRepository)
    {
        this.priceCalculationService = priceCalculationService;
        this.dealerMarginRepository = dealerMarginRepository;
    }

    public async Task InitAsync()
    {
        await InitUserGroupsAsync().ConfigureAwait(false);
    }

    public string TryGetName() => LiteralsResx.DealerMargin;

    public async Task SaveUiValuesAsync()
    {
        // Saves every loaded margin without a cancellation token. The success toast is reached
        // only if SaveAsync completes without throwing.
        await dealerMarginRepository.SaveAsync(AllDealerMargins, System.Threading.CancellationToken.None).ConfigureAwait(false);
        CreateToastr(LiteralsResx.SuccessfullySaved, LiteralsResx.MARGINS, ToastrTypeEnum.Information, ToastrMessageTypeEnum.ToastSuccess);
    }
    
    public void CancelAll()
    {
        // Cancels both token sources. Of the two, only the user-group token is passed to a load in
        // this class.
        cancellationTokenUserGroups.Cancel();
        cancellationTokenDealerMargin.Cancel();
    }

    public void Dispose()
    {
        cancellationTokenUserGroups.Dispose();
        cancellationTokenDealerMargin.Dispose();
    }

    private async Task InitUserGroupsAsync()
    {
        // A new token is created before each load, and its token is what the helper receives.
        cancellationTokenUserGroups.RecreateToken();

        var allUserGroups = await priceCalculationService
            .GetDealerMarginsByPermission(new[]
            {
                Selratia.Permissions.Permission.PriceCalculationEditAllDealerMargins
            }, cancellationTokenUserGroups.CancellationTokenSource.Token).ConfigureAwait(false);

        AllDealerMargins = allUserGroups;

        SelectFirstUserGroup();
    }

    private void SelectFirstUserGroup()
    {
        // With an empty list, FirstOrDefault yields null and Guid.Empty is passed on. The lookup
        // over the empty list then leaves the selection null.
        SelectedDealerMarginOid = AllDealerMargins.FirstOrDefault()?.Oid ?? Guid.Empty;
    }

    /// <summary>
    /// Built on first access by CreateCommand and cached in saveCommand, so later reads return the
    /// same command, which runs SaveUiValuesAsync.
    /// </summary>
    public RamphastosVoidCommand SaveCommand => saveCommand ?? CreateCommand(ref saveCommand, async () =>
    {
        await SaveUiValuesAsync().ConfigureAwait(false);
    });
}
