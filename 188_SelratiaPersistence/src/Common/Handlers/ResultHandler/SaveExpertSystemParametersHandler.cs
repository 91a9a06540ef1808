/*
 * Stores each result's expert system parameters as a compressed string in a shared blob, in the
 * same way as the combinatorics handler: DoWork calls CreateBlobV1, which builds a typed dataset
 * with CreateDataset and compresses it, and replaces the result's blob only when none exists, it
 * has no data or the string differs. CreateBlobV2 serializes the domain object into the
 * compressor's stream instead.
 */
using Selratia.Domain.DbEntities.JobAggregate;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Selratia.Persistence.Common.Handlers.ResultHandler;

using Domain.Abstractions.Constants;
using Domain.Abstractions.Interfaces;
using Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Domain.DbEntities.SharedBlob;
using Domain.Interfaces.Services;

public class SaveExpertSystemParametersHandler<TEntity> : GenericHandler<TEntity> where TEntity : Result
{
    private readonly IStreamCompressor streamCompressor;
    private readonly ISerializationService serializationService;

    public SaveExpertSystemParametersHandler(IStreamCompressor streamCompressor, ISerializationService serializationService)
    {
        this.streamCompressor = streamCompressor;
        this.serializationService = serializationService;
    }

    protected override void DoWork(IList<TEntity> results)
    {
        foreach (var result in results)
        {
            if (result.ExpertSystemParameters != null)
            {
                var newData = CreateBlobV1(result.ExpertSystemParameters);

                // Only the data decides whether the blob is replaced: the string hash differs
                // between processes, so the stored Hashkey is not compared.
                if (result.SharedBlobExpertSystemParameters == null ||
                    result.SharedBlobExpertSystemParameters.Data == null || 
                    result.SharedBlobExpertSystemParameters.Data != newData)
                {
                    // A new blob is created rather than the existing one changed, and its Oid is
                    // then copied to ExpertSystemParametersOid so the result refers to it; the
                    // Type string tags what the blob holds.
                    result.SharedBlobExpertSystemParameters = new SharedBlob();
                    result.SharedBlobExpertSystemParameters.Data = newData;
                    result.SharedBlobExpertSystemParameters.Hashkey = newData.GetHashCode().ToString(CultureInfo.InvariantCulture);
                    result.SharedBlobExpertSystemParameters.Type = "Result.ExpertSystemParameters";

                    result.ExpertSystemParametersOid = result.SharedBlobExpertSystemParameters.Oid;
                }
            }
        }
    }

    public string CreateBlobV1(ExpertSystemParameters expertSystemParameters)
    {
        return streamCompressor.Compress(CreateDataset(expertSystemParameters));
    }

    /// <summary>
    /// Four tables are filled from separate collections, and unlike the combinatorics dataset no
    /// row here looks up another, so the loop order carries no dependency.
    /// </summary>
    public ExpertSystemParametersDS CreateDataset(ExpertSystemParameters expertSystemParameters)
    {
        var ds = new ExpertSystemParametersDS();

        foreach (var expertCategory in expertSystemParameters.ExpertSysParameters)
        {
            ds.ExpertSystemParameter.AddExpertSystemParameterRow(expertCategory.ExpertKeyOid,
                expertCategory.ExpertKey,
                (int)expertCategory.LimitKind,
                expertCategory.DefaultValue,
                expertCategory.Memo,
                expertCategory.ExpertOptionOid,
                expertCategory.ExpertGroupOid,
                expertCategory.ApplicationOid
                );
        }

        foreach (var expertApplication in expertSystemParameters.ExpertApplications)
        {
            ds.ExpertApplication.AddExpertApplicationRow(
                expertApplication.ApplicationOid,
                expertApplication.Name,
                expertApplication.TreatAs,
                expertApplication.DefaultApplication,
                expertApplication.KeepBadIngredientsOrDefault
            );
        }

        // Each flag becomes a row holding only SwitchedOn, so flags are told apart only by row
        // order, which follows the order of the Flags enumeration.
        foreach (var flag in expertSystemParameters.Flags)
        {
            ds.Flags.AddFlagsRow(flag.SwitchedOn);
        }

        // Exactly one Exposed row is always added, and Exposed is read without a null check, so it
        // must be set before this runs or a NullReferenceException follows.
        ds.Exposed.AddExposedRow(
            expertSystemParameters.Exposed.ColorantSetOid1,
            expertSystemParameters.Exposed.ColorantSetOid2,
            expertSystemParameters.Exposed.ColorantSetAlias1,
            expertSystemParameters.Exposed.ColorantSetAlias2
        );

        return ds;
    }

    /// <summary>
    /// Serializes the object straight into the compressor's stream with the BlobDeblob context
    /// instead of building a dataset.
    /// </summary>
    public string CreateBlobV2(ExpertSystemParameters expertSystemParameters)
    {
        return streamCompressor.Compress(stream => serializationService.Serialize(expertSystemParameters, stream, SerializationContext.BlobDeblob));
    }
}
