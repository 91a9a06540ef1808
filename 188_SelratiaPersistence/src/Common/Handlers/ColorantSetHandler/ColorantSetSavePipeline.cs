/*
 * Builds the colorant-set save pipeline from an optical-data handler and a spectrum handler,
 * passed to the base in that order.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Persistence.Common.Handlers.ColorantSetHandler;

public class ColorantSetSavePipeline<TEntity> : GenericSavePipeline<TEntity> where TEntity : ColorantSet
{
    public ColorantSetSavePipeline(
        SaveOpticalDataHandler<TEntity> saveOpticalDataHandler,
        SaveSpectrumHandler<TEntity> saveSpectrumHandler
    ) : base(new GenericHandler<TEntity>[]
        {
            saveOpticalDataHandler,
            saveSpectrumHandler
        })
    { }
}
