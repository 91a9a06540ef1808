/*
 * Builds the save pipeline for price lists from one step, the shared deletion save handler; no
 * other handling is attached.
 */
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using Selratia.Persistence.Common.Handlers.Deletion;

namespace Selratia.Persistence.Common.Handlers.PriceListHandler;

public class PriceListSavePipeline<TEntity> : GenericSavePipeline<TEntity>
  where TEntity : PriceList
{
  public PriceListSavePipeline(DeletionSaveHandler<TEntity> deletionSaveHandler)
    : base(deletionSaveHandler)
  {
  }
}
