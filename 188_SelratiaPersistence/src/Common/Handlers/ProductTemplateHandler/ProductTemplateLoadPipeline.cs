/*
 * Builds the product template load pipeline from two steps, one for the template data and one for
 * the sequential groups, passed to the base in that order.
 */
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Persistence.Handlers;

namespace Selratia.Persistence.Common.Handlers.ProductTemplateHandler;

public class ProductTemplateLoadPipeline<TEntity> : GenericLoadPipeline<TEntity>
  where TEntity : ProductTemplate
{
  public ProductTemplateLoadPipeline(LoadProductTemplateDataHandler<TEntity> loadProductTemplateDataHandler,
    LoadSequentialGroupHandler<TEntity> loadSequentialGroupHandler)
    : base(loadProductTemplateDataHandler, loadSequentialGroupHandler)
  {
  }
}
