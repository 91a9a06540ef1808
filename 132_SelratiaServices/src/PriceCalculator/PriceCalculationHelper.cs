/*
 * Loads price lists, dealer margins and colorant sets scoped to the current user's groups, and
 * keeps each colorant set's price range lookups in step with its price groups. The assignment
 * lookups run in two queries. The first loads entities tied to user groups, whose groups are then
 * intersected with the user's; the second fetches by the matched groups. Range upkeep turns price
 * group prices into contiguous bands. Each band ends at its group's price and starts where the
 * next lower band ends, and the lowest band starts at zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Permissions;

namespace Selratia.Services.PriceCalculator;

public class PriceCalculationHelper : IPriceCalculationHelper
{
    private readonly IColorantSetRepository colorantSetRepository;
    private readonly IPriceListRepository priceListRepository;
    private readonly IDealerMarginRepository dealerMarginRepository;
    private readonly IPriceListFactory priceListFactory;
    private readonly IPriceRangeLookupFactory priceRangeLookupFactory;
    private readonly IUserState userState;

    public PriceCalculationHelper(IColorantSetRepository colorantSetRepository,
        IPriceListRepository priceListRepository, IPriceListFactory priceListFactory,
        IDealerMarginRepository dealerMarginRepository,
        IPriceRangeLookupFactory priceRangeLookupFactory, IUserState userState)
    {
        this.colorantSetRepository = colorantSetRepository;
        this.priceListRepository = priceListRepository;
        this.priceListFactory = priceListFactory;
        this.dealerMarginRepository = dealerMarginRepository;
        this.priceRangeLookupFactory = priceRangeLookupFactory;
        this.userState = userState;
    }

    /// <summary>
    /// Example: lists are tied to groups A, B and C, and the user belongs to B, C and D. The match
    /// is [B, C], and the second query filters by B and C. A group shared by several lists appears
    /// more than once in the matched list.
    /// </summary>
    public async Task<IList<PriceList>> GetAssignedPriceListsAsync(CancellationToken cancellationToken)
    {
        PriceListFilterSet priceListFilterSet = new()
        {
            OnlyUserGroups = true
        };
        IList<PriceList> priceLists =
            await priceListRepository.GetByFilterAsync(priceListFilterSet, cancellationToken).ConfigureAwait(false);
        IEnumerable<Guid> userGroupsFromPriceList =
            priceLists.SelectMany(i => i.ExternalUserGroups).Select(i => i.ColibriUserGroupOid);
        IList<Guid> userGroups = userState.GetUserGroups();
        var matchedUserGroups = userGroupsFromPriceList.Where(userGroups.Contains).ToList();

        PriceListFilterSet pl = new();
        pl.AddUserGroups(matchedUserGroups);
        return await priceListRepository.GetByFilterAsync(pl, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Uses the same two-query intersection as GetAssignedPriceListsAsync, applied to dealer
    /// margins.
    /// </summary>
    public async Task<IList<DealerMargin>> GetAssignedDealerMarginsAsync(CancellationToken cancellationToken)
    {
        DealerMarginFilterSet dealerMarginWithoutUserGroupSelectionFilterSet = new()
        {
            OnlyUserGroups = true
        };
        IList<Domain.DbEntities.PriceCalculationAggregate.DealerMargin> dealerMargins =
            await dealerMarginRepository.GetByFilterAsync(dealerMarginWithoutUserGroupSelectionFilterSet,
                cancellationToken).ConfigureAwait(false);
        IEnumerable<Guid> userGroupsFromDealerMargins = dealerMargins.SelectMany(i => i.ExternalUserGroups)
            .Select(i => i.ColibriUserGroupOid);
        IList<Guid> userGroups = userState.GetUserGroups();
        var matchedUserGroups = userGroupsFromDealerMargins.Where(userGroups.Contains).ToList();

        DealerMarginFilterSet dealerMarginFilterSet = new();
        dealerMarginFilterSet.AddUserGroups(matchedUserGroups);
        return await dealerMarginRepository.GetByFilterAsync(dealerMarginFilterSet, cancellationToken)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Filters directly by the user's groups and leaves out calibration samples, custom properties
    /// and ingredients.
    /// </summary>
    public async Task<IList<ColorantSet>> LoadAllAvailableColorantSetsMinimalisticAsync(CancellationToken
        cancellationToken)
    {
        ColorantSetFilterSet colorantSetFilterSet = new()
        {
            ExcludeCalibrationSample = true,
            ExcludeCustomProperties = true,
            ForNavigation = true,
            ExcludeIngredients = true
        };
        colorantSetFilterSet.AddUserGroups(userState.GetUserGroups());

        IList<ColorantSet> allAvailableColorantSets =
            await colorantSetRepository.GetByFilterAsync(colorantSetFilterSet, cancellationToken).ConfigureAwait(false);

        return allAvailableColorantSets;
    }

    /// <summary>
    /// Users holding the given permissions get every dealer margin; everyone else gets only the
    /// margins assigned through their groups. Only the chosen branch's query runs.
    /// </summary>
    public async Task<IList<DealerMargin>> GetDealerMarginsByPermission(Permission[] permissions,
        CancellationToken token)
    {
        return userState.Principal.HasColibriPermissions(permissions)
            ? await dealerMarginRepository.GetAllAsync(token).ConfigureAwait(false)
            : await GetAssignedDealerMarginsAsync(token).ConfigureAwait(false);
    }

    /// <summary>
    /// Applies no user-group filter and, unlike the method above, does not exclude calibration
    /// samples.
    /// </summary>
    public async Task<IList<ColorantSet>> GetColorantSetsAsync(CancellationToken cancellationToken)
    {
        ColorantSetFilterSet colorantSetFilterSet = new()
        {
            ExcludeCustomProperties = true,
            ForNavigation = true,
            ExcludeIngredients = true
        };
        IList<ColorantSet> colorantSets = await colorantSetRepository.GetByFilterAsync(colorantSetFilterSet,
            cancellationToken).ConfigureAwait(false);

        return colorantSets;
    }

    public PriceList GetNewPriceList()
    {
        return priceListFactory.Create(string.Empty);
    }

    /// <summary>
    /// Guid.Empty is rejected with NotSupportedException. Otherwise returns the first list tied to
    /// the group, or null when none is.
    /// </summary>
    public async Task<PriceList> GetPriceListByUserGroupAsync(Guid priceListUserGroupOid,
        CancellationToken cancellationToken)
    {
        if (priceListUserGroupOid == Guid.Empty)
        {
            throw new NotSupportedException("The usergroup has to be selected first");
        }
        
        PriceListFilterSet filtersSet = new();
        filtersSet.AddUserGroups(priceListUserGroupOid);

        return (await priceListRepository.GetByFilterAsync(filtersSet, cancellationToken).ConfigureAwait(false))
            .FirstOrDefault();
    }

    /// <summary>
    /// Order matters. Stale lookups are removed first so they are not treated as neighbours when
    /// new groups are placed, and the bounds are re-chained last over the final set.
    /// </summary>
    public void UpdatePriceGroupAutoRanges(DataByColorantSet dataByColorantSet)
    {
        RemoveRemovedPricegroups(dataByColorantSet);
        AddAddedPricegroups(dataByColorantSet);
        AdjustNearbyPriceGroups(dataByColorantSet);
    }

    /// <summary>
    /// A price group counts as added when no lookup references its Oid. The loop walks lookups by
    /// ascending RangeTo and stops at the first that reaches the price, so prev is the last band
    /// below it. Example: bands end at 10, 20 and 30 and start at 0, 10 and 20, and a new price is
    /// 25. The loop stops at 30, prev is the band ending at 20, and Create receives 10. With no
    /// lower band, Create receives 0.
    /// </summary>
    private void AddAddedPricegroups(DataByColorantSet dataByColorantSet)
    {
        IEnumerable<PriceGroup> addedPriceGroups = dataByColorantSet.PriceGroups
            .Where(i => dataByColorantSet.PriceRangeLookups.All(c => c.PriceGroupOid != i.Oid)).ToList();
        foreach (PriceGroup addedPriceGroup in addedPriceGroups)
        {
            PriceRangeLookup prev = null;
            foreach (var range in dataByColorantSet.PriceRangeLookups.OrderBy(o => o.RangeTo))
            {
                if (range.RangeTo >= addedPriceGroup.Price)
                {
                    break;
                }

                prev = range;
            }

            dataByColorantSet.AddPriceRangeLookup(
                priceRangeLookupFactory.Create(addedPriceGroup, prev?.RangeFrom ?? 0));
        }
    }

    /// <summary>
    /// A lookup is stale when no price group has its PriceGroupOid. ToList snapshots the query
    /// before the loop, because changing PriceRangeLookups while the lazy query enumerates it would
    /// break the enumeration.
    /// </summary>
    private void RemoveRemovedPricegroups(DataByColorantSet dataByColorantSet)
    {
        IEnumerable<PriceRangeLookup?> removedPriceGroups = dataByColorantSet.PriceRangeLookups
            .Where(i => dataByColorantSet.PriceGroups.All(c => c.Oid != i.PriceGroupOid)).ToList();
        foreach (PriceRangeLookup? removedPriceGroup in removedPriceGroups)
        {
            if (removedPriceGroup == null)
                continue;
            // A lookup still marked Added is taken out of the collection directly; any other
            // lookup goes through DeleteItem instead of a plain Remove.
            if (removedPriceGroup.TrackingState == TrackingState.Added)
            {
                dataByColorantSet.PriceRangeLookups.Remove(removedPriceGroup);
            }
            else
            {
                dataByColorantSet.PriceRangeLookups.DeleteItem(removedPriceGroup);
            }
        }
    }

    /// <summary>
    /// Sorts by RangeTo, forces the first band to start at zero, then sets each later band's
    /// RangeFrom to the previous band's RangeTo. Example: RangeTo values of 30, 10 and 20 sort to
    /// 10, 20 and 30, giving RangeFrom values of 0, 10 and 20. With zero or one lookup the loop
    /// does not run.
    /// </summary>
    public void AdjustNearbyPriceGroups(DataByColorantSet dataByColorantSet)
    {
        var sortedRangeList = dataByColorantSet.PriceRangeLookups.OrderBy(o => o.RangeTo).ToList();

        PriceRangeLookup firstRange = sortedRangeList.FirstOrDefault();
        if (firstRange != null)
        {
            firstRange.RangeFrom = decimal.Zero;
        }

        // Only RangeFrom is written and only RangeTo is read, so walking backwards gives the same
        // result as walking forwards.
        for (int i = sortedRangeList.Count - 2; i >= 0; i--)
        {
            var prev = sortedRangeList[i];
            sortedRangeList[i + 1].RangeFrom = prev.RangeTo;
        }
    }

    /// <summary>
    /// Sets each band's end to its group's current price and then re-chains the starts. A lookup
    /// whose group is gone gets RangeTo zero, so it sorts first.
    /// </summary>
    public void ResetPriceGroupRanges(DataByColorantSet dataByColorantSet)
    {
        foreach (PriceRangeLookup lookup in dataByColorantSet.PriceRangeLookups)
        {
            PriceGroup priceGroup = dataByColorantSet.PriceGroups.FirstOrDefault(i => i.Oid == lookup.PriceGroupOid);
            lookup.RangeTo = priceGroup?.Price ?? decimal.Zero;
        }

        AdjustNearbyPriceGroups(dataByColorantSet);
    }
}
