/*
 * Stores each result's formulation parameters in a shared blob, building the compressed string
 * through the injected SaveFormulationParametersHandler's CreateBlobV1, so that handler alone
 * defines the blob format. A result whose parameters are null is skipped; otherwise a new blob is
 * attached only when none exists, it has no data or the string differs.
 */
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Persistence.Common.Handlers.FormulationParametersHandler;
using System.Collections.Generic;
using System.Globalization;

namespace Selratia.Persistence.Common.Handlers.ResultHandler;

public class SaveResultFormulationParametersHandler<TEntity> : GenericHandler<TEntity> where TEntity : Result
{
    private readonly SaveFormulationParametersHandler saveFormulationParametersHandler;

    public SaveResultFormulationParametersHandler(SaveFormulationParametersHandler saveFormulationParametersHandler)
    {
        this.saveFormulationParametersHandler = saveFormulationParametersHandler;
    }

    protected override void DoWork(IList<TEntity> results)
    {
        foreach (var result in results)
        {
            if (result.FormulationParameters != null)
            {
                var newData = saveFormulationParametersHandler.CreateBlobV1(result.FormulationParameters);

                // A blob is replaced only when it is missing, has no data, or its data differ; the
                // string hash differs between processes, so the stored Hashkey is not compared.
                if (result.SharedBlobFormulationParameters == null ||
                    result.SharedBlobFormulationParameters.Data == null ||
                    result.SharedBlobFormulationParameters.Data != newData)
                {
                    // The fresh blob's Oid is copied to FormulationParametersOid below, so the
                    // result points at the new blob while the previous blob object keeps its old
                    // data.
                    result.SharedBlobFormulationParameters = new Domain.DbEntities.SharedBlob.SharedBlob();
                    result.SharedBlobFormulationParameters.Data = newData;
                    result.SharedBlobFormulationParameters.Hashkey = newData.GetHashCode().ToString(CultureInfo.InvariantCulture);
                    result.SharedBlobFormulationParameters.Type = "Result.FormulationParameters";

                    result.FormulationParametersOid = result.SharedBlobFormulationParameters.Oid;
                }
            }
        }
    }
}
