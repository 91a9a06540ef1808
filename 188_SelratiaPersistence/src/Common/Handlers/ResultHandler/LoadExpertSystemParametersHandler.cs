/*
 * Converts each result's shared expert system blob into an ExpertSystemParameters object.
 * CreateExpertSystemParametersFromBlobV1 expands the compressed blob into an
 * ExpertSystemParametersDS, upgrades it and hands it to the static CreateExpertSystemParameters.
 * That method copies the parameter, application and flag rows, plus the first exposed row, into
 * the domain object. A V2 reader instead deserializes the blob directly through the serialization
 * service.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.Common.Handlers.ResultHandler;

public class LoadExpertSystemParametersHandler<TEntity> : GenericHandler<TEntity> where TEntity : Result
{
    private readonly IStreamCompressor streamCompressor;
    private readonly ISerializationService serializationService;

    public LoadExpertSystemParametersHandler(IStreamCompressor streamCompressor, ISerializationService serializationService)
    {
        this.streamCompressor = streamCompressor;
        this.serializationService = serializationService;
    }

    /// <summary>
    /// A result whose shared blob is null or has empty Data is skipped and keeps its current
    /// ExpertSystemParameters.
    /// </summary>
    protected override void DoWork(IList<TEntity> results)
    {
        foreach (var entity in results)
        {
            if (entity.SharedBlobExpertSystemParameters != null && !string.IsNullOrEmpty(entity.SharedBlobExpertSystemParameters.Data))
            {
                entity.ExpertSystemParameters = CreateExpertSystemParametersFromBlobV1(entity.SharedBlobExpertSystemParameters.Data);
            }
        }
    }

    public ExpertSystemParameters CreateExpertSystemParametersFromBlobV1(string blob)
    {
        var expertSystemParametersDS = new ExpertSystemParametersDS();
        // Constraints stay off while the data is loaded and upgraded, so intermediate states that
        // break them do not stop loading. Turning them back on makes the DataSet check every row
        // at once and throw a ConstraintException if any row still breaks a constraint.
        expertSystemParametersDS.EnforceConstraints = false;
        streamCompressor.DeCompress(expertSystemParametersDS, blob);

        expertSystemParametersDS.UpgradeDataset();

        expertSystemParametersDS.EnforceConstraints = true;
        return CreateExpertSystemParameters(expertSystemParametersDS);
    }

    /// <summary>
    /// Uses no injected service, so it can convert any filled dataset; rows are copied field by
    /// field in table order.
    /// </summary>
    public static ExpertSystemParameters CreateExpertSystemParameters(ExpertSystemParametersDS ds)
    {
        var eSParams = new ExpertSystemParameters();

        foreach (var row in ds.ExpertSystemParameter)
        {
            eSParams.ExpertSysParameters.Add(new ExpertSystemParameter
            {
                ExpertKeyOid = row.ExpertKey_OID,
                ExpertKey = row.ExpertKey,
                LimitKind = (EXPERT_LIMITKIND)row.LimitKind,
                DefaultValue = row.DefaultValue,
                Memo = row.Memo,
                ExpertOptionOid = row.ExpertOption_OID,
                ExpertGroupOid = row.ExpertGroup_OID,
                ApplicationOid = row.Application_OID
            });
        }

        foreach (var row in ds.ExpertApplication)
        {
            eSParams.ExpertApplications.Add(new ExpertApplication
            {
                ApplicationOid = row.Application_OID,
                Name = row.Name,
                TreatAs = row.TreatAs,
                DefaultApplication = row.DefaultApplication,
                KeepBadIngredientsOrDefault = row.KeepBadIngredientsOrDefault,
            });
        }

        foreach (var row in ds.Flags)
        {
            eSParams.Flags.Add(new Flags
            {
                SwitchedOn = row.SwitchedOn
            });
        }

        // Only the first Exposed row is read; when there is none, eSParams.Exposed is left as it
        // was.
        var exposed = ds.Exposed.FirstOrDefault();
        if (exposed != null)
        {
            eSParams.Exposed.ColorantSetOid1 = exposed.GetColorantSetOid1();
            eSParams.Exposed.ColorantSetOid2 = exposed.GetColorantSetOid2();
            eSParams.Exposed.ColorantSetAlias1 = exposed.GetColorantSetAlias1();
            eSParams.Exposed.ColorantSetAlias2 = exposed.GetColorantSetAlias2();
        }

        return eSParams;
    }

    /// <summary>
    /// Reads the V2 format, which skips the dataset and its upgrade step and deserializes the
    /// decompressed stream straight into ExpertSystemParameters.
    /// </summary>
    public ExpertSystemParameters CreateExpertSystemParametersFromBlobV2(string blob)
    {
        var stream = streamCompressor.DeCompressIntoStream(blob);

        return serializationService.Deserialize<ExpertSystemParameters>(stream, SerializationContext.BlobDeblob);
    }
}
