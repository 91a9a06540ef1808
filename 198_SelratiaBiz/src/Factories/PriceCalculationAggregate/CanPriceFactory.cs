using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.PriceCalculationAggregate
{
    /// <summary>
    /// Creates new can prices for a can reference; an empty one carries no price.
    /// </summary>
    public class CanPriceFactory : EntityFactoryBase<CanPrice>, ICanPriceFactory
    {
        public CanPrice Create(Guid canReference, decimal price)
        {
            var canPrice = CreateEmpty(canReference);
            canPrice.Price = price;
            return canPrice;
        }

        public CanPrice CreateEmpty(Guid canReference)
        {
            var canPrice = Create();
            canPrice.CanReferenceOid = canReference;
            return canPrice;
        }
    }
}
