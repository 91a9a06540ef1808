/*
 * Declares how a DealerMargin is built from dealer user groups, a name and two optional decimal
 * margins, one for base material and one for pastes, or empty with only a name.
 */
using Selratia.Domain.DbEntities.PriceCalculationAggregate;

namespace Selratia.Domain.Interfaces.Factory;

public interface IDealerMarginFactory : IEntityFactoryBase<DealerMargin>
{
    DealerMargin Create(
        IList<Selratia.Domain.DbEntities.UserAggregate.ColibriUserGroup> dealerUserGroup,
        string name,
        decimal? marginBaseMaterial,
        decimal? marginPastes);
    /// <summary>
    /// Same as above, with the user groups given only by Guid.
    /// </summary>
    DealerMargin Create(
        IList<Guid> dealerUserGroup,
        string name,
        decimal? marginBaseMaterial,
        decimal? marginPastes);
    DealerMargin CreateEmpty(string name);
}
