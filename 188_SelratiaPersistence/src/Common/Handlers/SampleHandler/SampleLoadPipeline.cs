/*
 * Builds the load pipeline for Sample entities from four injected handlers. It passes them to the
 * base pipeline in this order: blob, limits, formulation parameters, spectra.
 */
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Persistence.Common.Handlers.SampleHandler;

public class SampleLoadPipeline<TEntity> : GenericLoadPipeline<TEntity>
    where TEntity : Sample
{
    public SampleLoadPipeline(LoadBlobSampleHandler<TEntity> loadBlobSampleHandler, LoadLimitHandler<TEntity> loadLimitHandler, SampleFormulationParametersBlobHandler<TEntity> sampleFormulationParametersBlobHandler, LoadSpectrumHandler<TEntity> loadSpectrumHandler) : base([loadBlobSampleHandler, loadLimitHandler, sampleFormulationParametersBlobHandler, loadSpectrumHandler])
    {
    }
}
