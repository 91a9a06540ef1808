/*
 * Restores each JobSettings entity's TemplateData from its compressed TemplateDataBlob. The blob
 * is decompressed into a stream and deserialized as JobTemplateData in the BlobDeblob context. A
 * null or empty list does nothing. Unlike the other settings loaders, a failure here is logged
 * with the handler type before the loop continues.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Newtonsoft.Json;

namespace Selratia.Persistence.Common.Handlers.JobSettingsHandler;

public class LoadJobTemplateDataSettingsHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : JobSettings
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IStreamCompressor streamCompressor;
    private readonly ISerializationService serializationService;

    public LoadJobTemplateDataSettingsHandler(IStreamCompressor streamCompressor,
        ISerializationService serializationService,
        IColibriLoggerSingleton logger)
    {
        this.streamCompressor = streamCompressor;
        this.serializationService = serializationService;
        this.logger = logger;
    }

    protected override void DoWork(IList<TEntity> entities)
    {
        if (entities is null || entities.Count <= 0)
        {
            return;
        }

        foreach (var e in entities)
        {
            // With no stored blob, TemplateData is left untouched.
            if (string.IsNullOrEmpty(e.TemplateDataBlob))
            {
                continue;
            }

            try
            {
                var blob = streamCompressor.DeCompressIntoStream(e.TemplateDataBlob);
                var settings = serializationService.Deserialize<JobTemplateData>(blob, SerializationContext.BlobDeblob);
                e.TemplateData = settings;
            }
            catch (Exception ex)
            {
                // The log names the concrete generic type, for example
                // LoadJobTemplateDataSettingsHandler of the actual entity type. TemplateData keeps
                // its previous value.
                logger.ErrorFormat("Error in '{0}':{1}.", GetType(), ex);
            }
        }
    }
}
