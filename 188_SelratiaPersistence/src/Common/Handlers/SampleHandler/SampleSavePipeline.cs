/*
 * Builds the save pipeline for Sample entities from four injected handlers. It passes them to the
 * base in this order: spectra, limits, sample blob, formulation parameters.
 */
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Persistence.Common.Handlers.SampleHandler;

public class SampleSavePipeline<TEntity> : GenericSavePipeline<TEntity>
    where TEntity : Sample
{
    public SampleSavePipeline(SaveSpectrumHandler<TEntity> saveSpectrumHandler, SaveLimitHandler<TEntity> saveLimitHandler, SaveBlobSampleHandler<TEntity> saveBlobSampleHandler, SaveSampleFormulationParametersHandler<TEntity> saveSampleFormulationParametersHandler) : base([saveSpectrumHandler, saveLimitHandler, saveBlobSampleHandler, saveSampleFormulationParametersHandler])
    {
    }
}
