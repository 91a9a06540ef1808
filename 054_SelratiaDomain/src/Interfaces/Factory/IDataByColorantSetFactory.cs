/*
 * Declares a factory building a DataByColorantSet from the Guid of a colorant set.
 */
using Selratia.Domain.DbEntities.PriceCalculationAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IDataByColorantSetFactory : IEntityFactoryBase<DataByColorantSet>
    {
        DataByColorantSet Create(Guid colorantSetOid);
    }
}
