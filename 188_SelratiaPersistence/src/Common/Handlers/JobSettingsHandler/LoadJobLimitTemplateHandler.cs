/*
 * Restores each JobSettings entity's LimitTemplate from its compressed LimitTemplateBlob. The blob
 * is decompressed into a stream and deserialized as JobLimitTemplate in the BlobDeblob context. A
 * null or empty list does nothing. Entities with no blob are skipped, and errors are swallowed
 * without logging.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Newtonsoft.Json;

namespace Selratia.Persistence.Common.Handlers.JobSettingsHandler;

public class LoadJobLimitTemplateHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : JobSettings
{
    private readonly IStreamCompressor streamCompressor;
    private readonly ISerializationService serializationService;

    public LoadJobLimitTemplateHandler(IStreamCompressor streamCompressor,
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
            // An empty or null blob leaves LimitTemplate as it was.
            if (string.IsNullOrEmpty(e.LimitTemplateBlob))
            {
                continue;
            }

            // Any exception from decompressing or deserializing is dropped; LimitTemplate is then
            // not assigned and the next entity is processed.
            try
            {
                var blob = streamCompressor.DeCompressIntoStream(e.LimitTemplateBlob);
                var settings = serializationService.Deserialize<JobLimitTemplate>(blob, SerializationContext.BlobDeblob);
                e.LimitTemplate = settings;
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
