/*
 * Serializes the limit entities of standards into their LimitBlob fields before saving. It covers
 * the sample's own limits when it is a Standard, and the limits of each dependent when it is a
 * MasterStandard. Null lists, null limits and limits without a LimitBlobEntity are skipped.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Persistence.Common.Handlers.SampleHandler;

public class SaveLimitHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : AbstractSample
{
    private readonly ISerializationService serializationService;

    public SaveLimitHandler(ISerializationService serializationService)
    {
        this.serializationService = serializationService;
    }

    protected override void DoWork(IList<TEntity> samples)
    {
        foreach (var sampleEntity in samples)
        {
            // The var subpattern matches even when Limits is null, so BlobLimits does the null
            // check itself.
            if (sampleEntity is Standard { Limits: var limits })
            {
                this.BlobLimits(limits);
            }

            // Only MasterStandard entities carry dependents; all other samples stop here after
            // their own limits.
            if (sampleEntity is not MasterStandard { Dependents: var dependents })
            {
                continue;
            }

            foreach (var dependent in dependents)
            {
                this.BlobLimits(dependent.Limits);
            }
        }
    }

    private void BlobLimits(IList<Limit> limits)
    {
        if (limits == null)
        {
            return;
        }

        foreach (var limit in limits)
        {
            this.BlobLimit(limit);
        }
    }

    private void BlobLimit(Limit limit)
    {
        // Covers both a null entry in the list and a limit with nothing to serialize; such limits
        // keep their current LimitBlob.
        if (limit?.LimitBlobEntity == null)
        {
            return;
        }

        var blobLimit = this.serializationService.Serialize(limit.LimitBlobEntity,
            SerializationContext.BlobDeblob);

        limit.LimitBlob = blobLimit;
    }
}
