/*
 * Exposes one parameterless method that returns a new ProductTemplateData.
 */
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;

namespace Selratia.Domain.Interfaces.Factory;

public interface IProductTemplateDataFactory : IEntityFactoryBase<ProductTemplate>
{
    ProductTemplateData CreateProductTemplateData();
}
