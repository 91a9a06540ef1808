using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Permissions;

namespace Selratia.Domain.Interfaces.Services;

public interface IPriceCalculationHelper
{
    /// <summary>
    /// Loads the full colorant sets; LoadAllAvailableColorantSetsMinimalisticAsync loads a lighter
    /// form.
    /// </summary>
    Task<IList<ColorantSet>> GetColorantSetsAsync(CancellationToken cancellationToken);
    /// <summary>
    /// Creates a new price list without storing it.
    /// </summary>
    PriceList GetNewPriceList();
    /// <summary>
    /// Returns null when the user group has no price list.
    /// </summary>
    Task<PriceList?> GetPriceListByUserGroupAsync(Guid priceListUserGroupOid, CancellationToken cancellationToken);
    Task<IList<PriceList>> GetAssignedPriceListsAsync(CancellationToken cancellationToken);
    Task<IList<DealerMargin>> GetAssignedDealerMarginsAsync(CancellationToken cancellationToken);
    /// <summary>
    /// Takes a token but has no Async suffix, unlike the methods around it.
    /// </summary>
    Task<IList<DealerMargin>> GetDealerMarginsByPermission(Permission[] permissions, CancellationToken token);

    /// <summary>
    /// Updates auto-generated price group ranges based on pack-size weightedRanges.
    /// </summary>
    void UpdatePriceGroupAutoRanges(DataByColorantSet dataByColorantSet);

    /// <summary>
    /// Adjusts weightedRanges of nearby price groups to keep weightedMins/maxs in sync.
    /// </summary>
    void AdjustNearbyPriceGroups(DataByColorantSet dataByColorantSet);

    /// <summary>
    /// Resets all price group ranges to null (auto) and recalculates weightedRanges.
    /// </summary>
    void ResetPriceGroupRanges(DataByColorantSet dataByColorantSet);

    /// <summary>
    /// Loads all available colorant set oids.
    /// </summary>
    /// <param name="cancellationToken">An optional cancellation token.</param>
    /// <returns>An awaitable task.</returns>
    Task<IList<ColorantSet>> LoadAllAvailableColorantSetsMinimalisticAsync(CancellationToken cancellationToken);
}
