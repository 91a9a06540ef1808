/*
 * Deserializes each limit's stored blob text into LimitBlobEntity. This covers a Standard's own
 * limits and the limits of every dependent of a MasterStandard.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Persistence.Common.Handlers;

namespace Selratia.Persistence.Common.Handlers.SampleHandler;

public class LoadLimitHandler<TEntity> : GenericHandler<TEntity> where TEntity : AbstractSample
{
    private readonly ISerializationService serializationService;

    public LoadLimitHandler(ISerializationService serializationService)
    {
        this.serializationService = serializationService;
    }

    protected override void DoWork(IList<TEntity> samples)
    {
        foreach (TEntity sample in samples)
        {
                     
            // The two type checks are independent, so a sample that matches both has both sets of
            // limits processed.
            if (sample as Standard is { } standard)
            {
                DeblobLimits(standard.Limits);
            }
            
            if (sample as MasterStandard is { } masterStandard)
            {
                foreach (DependentStandard dependentStandard in masterStandard.Dependents)
                {
                    DeblobLimits(dependentStandard.Limits);
                }
            }
        }
    }
    private void DeblobLimits(IList<Limit> limits)
    {
        if (limits == null)
        {
            return;
        }

        foreach (Limit limit in limits)
        {
            DeblobLimit(limit);
        }
    }

    private void DeblobLimit(Limit limit)
    {
        // Null limits and blank blob strings are skipped and leave LimitBlobEntity unchanged; the
        // text is deserialized as is, without decompression.
        if (string.IsNullOrWhiteSpace(limit?.LimitBlob))
        {
            return;  
        }

        // Deserialization errors are not caught, so they leave Process and stop any handlers later
        // in the chain.
        var limitBlob = serializationService.Deserialize<LimitBlob>(limit.LimitBlob, SerializationContext.BlobDeblob);

        limit.LimitBlobEntity = limitBlob;
    }
}
