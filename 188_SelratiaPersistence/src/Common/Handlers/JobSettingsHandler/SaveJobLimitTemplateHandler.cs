/*
 * Compresses each JobSettings entity's LimitTemplate into its LimitTemplateBlob, one entity at a
 * time. The serializer writes into the compressor's stream in the BlobDeblob context. A null or
 * empty list does nothing. Errors are not caught, so the first failure ends the call.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Newtonsoft.Json;

namespace Selratia.Persistence.Common.Handlers.JobSettingsHandler;

public class SaveJobLimitTemplateHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : JobSettings
{
    private readonly IStreamCompressor streamCompressor;
    private readonly ISerializationService serializationService;

    public SaveJobLimitTemplateHandler(IStreamCompressor streamCompressor,
        ISerializationService serializationService)
    {
        this.streamCompressor = streamCompressor;
        this.serializationService = serializationService;
    }

    protected override void DoWork(IList<TEntity> entities)
    {
        if (entities is null || entities.Count <= 0)
        {
            return;
        }

        foreach (var entity in entities)
        {
            // A null template leaves any existing LimitTemplateBlob in place.
            if (entity.LimitTemplate is null)
            {
                continue;
            }

            // If serialization fails, the error is passed on so no stale blob is saved.
            var result = streamCompressor.Compress(stream =>
                serializationService.Serialize(entity.LimitTemplate, stream, SerializationContext.BlobDeblob)
            );
            // When an earlier entity threw, this and all later entities in the list are never
            // reached in this call.
            entity.LimitTemplateBlob = result;
        }
    }
}
