/*
 * Fills each result's FormulationParameters by passing its shared formulation blob to the V1
 * reader of LoadFormulationParametersHandler, which handles the blob format.
 */
using System.Collections.Generic;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Persistence.Common.Handlers.FormulationParametersHandler;

namespace Selratia.Persistence.Common.Handlers.ResultHandler;

public class LoadResultFormulationParametersHandler<TEntity> : GenericHandler<TEntity> where TEntity : Result
{
    private readonly LoadFormulationParametersHandler loadFormulationParametersHandler;

    public LoadResultFormulationParametersHandler(LoadFormulationParametersHandler loadFormulationParametersHandler)
    {
        this.loadFormulationParametersHandler = loadFormulationParametersHandler;
    }

    protected override void DoWork(IList<TEntity> results)
    {
        // A result whose shared blob is null or has empty Data is skipped and keeps its current
        // FormulationParameters.
        foreach (var entity in results)
        {
            if (entity.SharedBlobFormulationParameters != null && !string.IsNullOrEmpty(entity.SharedBlobFormulationParameters.Data))
            {
                entity.FormulationParameters = loadFormulationParametersHandler.CreateFormulationParametersFromBlobV1(entity.SharedBlobFormulationParameters.Data);
            }
        }
    }
}
