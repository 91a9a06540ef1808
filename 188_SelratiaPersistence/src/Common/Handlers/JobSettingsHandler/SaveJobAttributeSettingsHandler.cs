/*
 * Compresses each JobSettings entity's JobAttributeSettings into its JobAttributeSettingsBlob, one
 * entity at a time. The serializer writes into the compressor's stream in the BlobDeblob context.
 * A null or empty list does nothing. This handler has no catch, so any failure leaves DoWork.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Newtonsoft.Json;

namespace Selratia.Persistence.Common.Handlers.JobSettingsHandler;

public class SaveJobAttributeSettingsHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : JobSettings
{
    private readonly IStreamCompressor streamCompressor;
    private readonly ISerializationService serializationService;

    public SaveJobAttributeSettingsHandler(IStreamCompressor streamCompressor,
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
            // Null settings are skipped and leave the existing blob as it is.
            if (entity.JobAttributeSettings is null)
            {
                continue;
            }

            // If serialization fails, the error is passed on so no stale blob is saved.
            var result = streamCompressor.Compress(stream =>
                serializationService.Serialize(entity.JobAttributeSettings, stream, SerializationContext.BlobDeblob)
            );
            // When an exception passes through, entities earlier in the list already hold new
            // blobs, and later ones are not processed in this call.
            entity.JobAttributeSettingsBlob = result;
        }
    }
}
