/*
 * Creates price entries for a can, which is identified by its Guid.
 */
using System;

using Selratia.Domain.DbEntities.PriceCalculationAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface ICanPriceFactory : IEntityFactoryBase<CanPrice>
    {
        CanPrice Create(Guid canReference, decimal price);
        /// <summary>
        /// Takes the same can reference as Create but no price.
        /// </summary>
        CanPrice CreateEmpty(Guid canReference);
    }
}
