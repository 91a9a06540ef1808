/*
 * Builds DealerMargin entities. User groups are reduced to their Oids, and the margin is named
 * through CreateEmpty. The two optional margins are then set, and each group Oid is added as an
 * external user group.
 */
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.PriceCalculationAggregate
{
    /// <summary>
    /// Creates dealer margins with their margins and the dealer user groups they apply to.
    /// </summary>
    public class DealerMarginFactory : EntityFactoryBase<DealerMargin>, IDealerMarginFactory
    {
        public DealerMargin Create(IList<ColibriUserGroup> dealerUserGroup, string name,
            decimal? marginBaseMaterial, decimal? marginPastes)
        {
            // Only the Oids of the groups are passed on. dealerUserGroup must not be null.
            return Create(dealerUserGroup.Select(g => g.Oid).ToList(), name, marginBaseMaterial, marginPastes);
        }

        public DealerMargin Create(IList<Guid> dealerUserGroup, string name,
            decimal? marginBaseMaterial, decimal? marginPastes)
        {
            var dealerMargin = CreateEmpty(name);
            dealerMargin.MarginBaseMaterial = marginBaseMaterial;
            dealerMargin.MarginPastes = marginPastes;
            // AddExternalUserGroup is called once for each entry, in list order, so an empty list
            // adds no groups.
            foreach (var userGroupOid in dealerUserGroup)
            {
                dealerMargin.AddExternalUserGroup(userGroupOid);
            }
            return dealerMargin;
        }

        public DealerMargin CreateEmpty(string name)
        {
            var dealerMargin = Create();
            dealerMargin.Name = name;
            return dealerMargin;
        }
    }
}
