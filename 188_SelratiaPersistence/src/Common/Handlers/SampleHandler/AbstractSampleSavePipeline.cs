/*
 * Save chain for samples: spectra first, then limits, then the sample blob, following the
 * constructor's argument order.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Persistence.Common.Handlers;

namespace Selratia.Persistence.Common.Handlers.SampleHandler;

public class AbstractSampleSavePipeline<TEntity> : GenericSavePipeline<TEntity>
    where TEntity : AbstractSample
{
    /// <summary>
    /// This is the reverse of the load pipeline's order.
    /// </summary>
    public AbstractSampleSavePipeline
    (
        SaveSpectrumHandler<TEntity> saveSpectrumHandler,
        SaveLimitHandler<TEntity> saveLimitHandler,
        SaveBlobSampleHandler<TEntity> saveBlobSampleHandler
    ) : base(saveSpectrumHandler, saveLimitHandler, saveBlobSampleHandler)
    {
    }
}
