using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.PriceCalculationAggregate
{
    /// <summary>
    /// Creates new, empty price lists under a given name.
    /// </summary>
    public class PriceListFactory : EntityFactoryBase<PriceList>, IPriceListFactory
    {
        public PriceList Create(string name)
        {
            var priceList = Create();
            priceList.Name = name;
            return priceList;
        }
    }
}
