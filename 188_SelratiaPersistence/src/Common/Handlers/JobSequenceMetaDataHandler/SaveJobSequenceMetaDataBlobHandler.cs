/*
 * Compresses each JobSequenceMetaData entity's MetaData object into its MetaDataBlob, working
 * through the entities in parallel with the configured concurrency cap. The serializer writes
 * straight into the stream the compressor supplies, and the compressor's result replaces the blob.
 * A failure on one entity is logged and the others still run.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Newtonsoft.Json;

namespace Selratia.Persistence.Common.Handlers.JobSequenceMetaDataHandler;

public class SaveJobSequenceMetaDataBlobHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : JobSequenceMetaData
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IStreamCompressor streamCompressor;
    private readonly ISerializationService serializationService;
    private readonly ParallelOptions parallelOptions = new();

    public SaveJobSequenceMetaDataBlobHandler(IStreamCompressor streamCompressor,
        ISerializationService serializationService,
        IParallelOptionsProvider parallelOptionsProvider,
        IColibriLoggerSingleton logger)
    {
        this.streamCompressor = streamCompressor;
        this.serializationService = serializationService;
        this.logger = logger;
        parallelOptions.MaxDegreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism();
    }

    protected override void DoWork(IList<TEntity> entities)
    {
        Parallel.ForEach(entities, parallelOptions, entity =>
        {
            try
            {   
                // A null entity or a null MetaData is skipped, so any existing MetaDataBlob is
                // left unchanged rather than cleared.
                if (entity?.MetaData is null)
                {
                    return;
                }

                // Serialization runs inside the compressor's callback, so no uncompressed copy is
                // kept. If it throws, the assignment never happens and the previous blob stays.
                entity.MetaDataBlob = streamCompressor.Compress(stream =>
                    serializationService.Serialize(entity.MetaData, stream, SerializationContext.BlobDeblob)
                );
            }
            catch (Exception ex)
            {
                logger.Error("MetaDataBlob save handler problem.", ex);
            }
        });
    }
}
