/*
 * Builds the product template save pipeline from two steps, one for the template data and one for
 * the sequential groups, passed to the base in that order.
 */
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Persistence.Handlers;

namespace Selratia.Persistence.Common.Handlers.ProductTemplateHandler;

public class ProductTemplateSavePipeline<TEntity> : GenericSavePipeline<TEntity>
  where TEntity : ProductTemplate
{
  public ProductTemplateSavePipeline(SaveProductTemplateDataHandler<TEntity> saveProductTemplateDataHandler,
    SaveSequentialGroupHandler<TEntity> saveSequentialGroupHandler)
    : base(saveProductTemplateDataHandler, saveSequentialGroupHandler)
  {
  }
}
