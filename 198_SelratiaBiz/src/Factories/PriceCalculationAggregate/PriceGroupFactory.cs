using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.PriceCalculationAggregate
{
    /// <summary>
    /// Creates new price groups with a name and an optional price.
    /// </summary>
    public class PriceGroupFactory : EntityFactoryBase<PriceGroup>, IPriceGroupFactory
    {
        public PriceGroup Create(string name, decimal? price)
        {
            var priceGroup = Create();
            priceGroup.Name = name;
            priceGroup.Price = price;
            return priceGroup;
        }

        public PriceGroup CreateEmpty()
        {
            return Create();
        }
    }
}
