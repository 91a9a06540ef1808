/*
 * Load chain for samples: the shared blob is unpacked first, then limits, then spectra, following
 * the constructor's argument order.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Persistence.Common.Handlers;

namespace Selratia.Persistence.Common.Handlers.SampleHandler;

public class AbstractSampleLoadPipeline<TEntity> : GenericLoadPipeline<TEntity>
    where TEntity : AbstractSample
{
    /// <summary>
    /// The argument order sets the run order.
    /// </summary>
    public AbstractSampleLoadPipeline
    (
        LoadBlobSampleHandler<TEntity> loadBlobSampleHandler,
        LoadLimitHandler<TEntity> loadLimitHandler,
        LoadSpectrumHandler<TEntity> loadSpectrumHandler
    ) : base(loadBlobSampleHandler, loadLimitHandler, loadSpectrumHandler)
    {
    }
}
