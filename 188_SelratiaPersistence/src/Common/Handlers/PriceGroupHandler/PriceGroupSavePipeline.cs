/*
 * Builds the save pipeline for price groups from one step, the shared deletion save handler; no
 * other handling is attached.
 */
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using Selratia.Persistence.Common.Handlers.Deletion;

namespace Selratia.Persistence.Common.Handlers.PriceGroupHandler;

public class PriceGroupSavePipeline<TEntity> : GenericSavePipeline<TEntity>
  where TEntity : PriceGroup
{
  public PriceGroupSavePipeline(DeletionSaveHandler<TEntity> deletionSaveHandler)
    : base(deletionSaveHandler)
  {
  }
}
