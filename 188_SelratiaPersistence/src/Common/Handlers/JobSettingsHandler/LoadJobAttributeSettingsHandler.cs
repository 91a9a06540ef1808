/*
 * Restores each JobSettings entity's JobAttributeSettings from its compressed
 * JobAttributeSettingsBlob, one entity at a time. The blob is decompressed into a stream and
 * deserialized in the BlobDeblob context. A null or empty list does nothing. Errors are swallowed
 * without logging.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Newtonsoft.Json;

namespace Selratia.Persistence.Common.Handlers.JobSettingsHandler;

public class LoadJobAttributeSettingsHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : JobSettings
{
    private readonly IStreamCompressor streamCompressor;
    private readonly ISerializationService serializationService;

    public LoadJobAttributeSettingsHandler(IStreamCompressor streamCompressor,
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

        foreach (var e in entities)
        {
            // A null or empty blob means nothing was stored, so JobAttributeSettings is left
            // untouched.
            if (string.IsNullOrEmpty(e.JobAttributeSettingsBlob))
            {
                continue;
            }

            // If decompressing or deserializing fails, the exception is dropped and
            // JobAttributeSettings keeps whatever value it had; the loop moves on to the next
            // entity.
            try
            {
                var stream = streamCompressor.DeCompressIntoStream(e.JobAttributeSettingsBlob);
                var settings = serializationService.Deserialize<JobAttributeSettings>(stream, SerializationContext.BlobDeblob);
                e.JobAttributeSettings = settings;
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
