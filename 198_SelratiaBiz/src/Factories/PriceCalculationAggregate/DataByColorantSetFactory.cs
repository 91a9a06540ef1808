using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.PriceCalculationAggregate
{
    /// <summary>
    /// Creates the price data of a price list for one colorant set.
    /// </summary>
    public class DataByColorantSetFactory : EntityFactoryBase<DataByColorantSet>, IDataByColorantSetFactory
    {
        public DataByColorantSet Create(Guid colorantSetOid)
        {
            var dataByColorantSet = Create();
            dataByColorantSet.ColorantSetOid = colorantSetOid;
            return dataByColorantSet;
        }
    }
}
