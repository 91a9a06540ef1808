/*
 * Stores each Sample's formulation parameters as a SharedBlob built by the shared
 * SaveFormulationParametersHandler. When the new blob text equals the existing data, the blob is
 * reused. Otherwise a fresh SharedBlob is created and the sample's FormulationParametersOid is
 * pointed at it.
 */
using System.Collections.Generic;
using System.Globalization;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SharedBlob;
using Selratia.Persistence.Common.Handlers.FormulationParametersHandler;

namespace Selratia.Persistence.Common.Handlers.SampleHandler;

public class SaveSampleFormulationParametersHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : Sample
{
    private readonly SaveFormulationParametersHandler saveFormulationParametersHandler;

    public SaveSampleFormulationParametersHandler(SaveFormulationParametersHandler saveFormulationParametersHandler)
    {
        this.saveFormulationParametersHandler = saveFormulationParametersHandler;
    }

    protected override void DoWork(IList<TEntity> samples)
    {
        foreach (var sample in samples)
        {
            // Samples without formulation parameters keep their current blob and Oid.
            if (sample.FormulationParameters == null)
            {
                continue;
            }

            var blob = this.saveFormulationParametersHandler.CreateBlobV1(sample.FormulationParameters);

            // Only the data decides whether the existing blob is reused: the string hash differs
            // between processes, so the stored Hashkey is not compared.
            if (sample.SharedBlobFormulationParameters is { Data: not null } &&
                sample.SharedBlobFormulationParameters.Data == blob)
            {
                continue;
            }

            // A new SharedBlob object replaces the reference; the existing blob is not edited in
            // place.
            sample.SharedBlobFormulationParameters = new SharedBlob();
            sample.SharedBlobFormulationParameters.Data = blob;
            sample.SharedBlobFormulationParameters.Hashkey = blob.GetHashCode().ToString(CultureInfo.InvariantCulture);
            // nameof gives the property name, so Type becomes "Result.FormulationParameters".
            sample.SharedBlobFormulationParameters.Type = $"Result.{nameof(sample.FormulationParameters)}";

            // Copies the Oid of the new SharedBlob so the id field matches the referenced blob;
            // the value comes from whatever SharedBlob holds after construction.
            sample.FormulationParametersOid = sample.SharedBlobFormulationParameters.Oid;
        }
    }
}
