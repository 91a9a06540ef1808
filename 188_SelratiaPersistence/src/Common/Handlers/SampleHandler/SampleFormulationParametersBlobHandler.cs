/*
 * Rebuilds each sample's FormulationParameters from its shared formulation-parameters blob by
 * passing the blob's Data to the formulation parameters load handler.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Persistence.Common.Handlers;
using Selratia.Persistence.Common.Handlers.FormulationParametersHandler;

namespace Selratia.Persistence.Common.Handlers.SampleHandler;

public class SampleFormulationParametersBlobHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : Sample
{
    private readonly LoadFormulationParametersHandler loadFormulationParametersHandler;

    public SampleFormulationParametersBlobHandler(LoadFormulationParametersHandler loadFormulationParametersHandler)
    {
        this.loadFormulationParametersHandler = loadFormulationParametersHandler;
    }

    protected override void DoWork(IList<TEntity> samples)
    {
        foreach (TEntity sample in samples)
        {
            // Samples without that blob entity keep their current FormulationParameters; when the
            // entity exists, its Data is passed on without checks.
            if (sample.SharedBlobFormulationParameters != null)
            {
                // Overwrites any existing value.
                sample.FormulationParameters = loadFormulationParametersHandler.CreateFormulationParametersFromBlobV1(sample.SharedBlobFormulationParameters.Data);
            }
        }
    }
}
