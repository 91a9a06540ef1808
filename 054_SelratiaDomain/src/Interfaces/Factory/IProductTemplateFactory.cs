/*
 * Supplies a new ProductTemplate from a parameterless creation method.
 */
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;

namespace Selratia.Domain.Interfaces.Factory;

public interface IProductTemplateFactory : IEntityFactoryBase<ProductTemplate>
{
    ProductTemplate CreateProductTemplate();
}
