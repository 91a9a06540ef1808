/*
 * Builds the colorant-set load pipeline from an optical-data handler and a spectrum handler,
 * passed to the base in that order.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Persistence.Common.Handlers.ColorantSetHandler;

public class ColorantSetLoadPipeline<TEntity> : GenericLoadPipeline<TEntity> where TEntity : ColorantSet
{
    public ColorantSetLoadPipeline(
        LoadOpticalDataHandler<TEntity> loadOpticalDataHandler,
        LoadSpectrumHandler<TEntity> loadSpectrumHandler
    ) : base(new GenericHandler<TEntity>[]
        {
            loadOpticalDataHandler,
            loadSpectrumHandler
        })
    { }
}
