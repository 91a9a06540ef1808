/*
 * Compresses each JobSettings entity's TemplateData into its TemplateDataBlob, one entity at a
 * time. The serializer writes into the compressor's stream in the BlobDeblob context. A null or
 * empty list does nothing. Unlike the attribute and limit savers, a failure is caught and logged
 * per entity, so the rest of the list is still saved.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Newtonsoft.Json;

namespace Selratia.Persistence.Common.Handlers.JobSettingsHandler;

public class SaveJobTemplateDataSettingsHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : JobSettings
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IStreamCompressor streamCompressor;
    private readonly ISerializationService serializationService;

    public SaveJobTemplateDataSettingsHandler(IStreamCompressor streamCompressor,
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

        foreach (var entity in entities)
        {
            // Null TemplateData is skipped, so the existing blob is neither cleared nor rewritten.
            if (entity.TemplateData is null)
            {
                continue;
            }

            try
            {
                var result = streamCompressor.Compress(stream =>
                    serializationService.Serialize(entity.TemplateData, stream, SerializationContext.BlobDeblob)
                );
                entity.TemplateDataBlob = result;
            }
            catch (Exception e)
            {
                // The assignment above is skipped when Compress throws, so TemplateDataBlob keeps
                // its earlier value. The log records the concrete handler type and the exception.
                logger.ErrorFormat("Error in '{0}':{1}.", GetType(), e);
            }
        }
    }
}
