/*
 * Turns each JobSequenceMetaData entity's compressed MetaDataBlob back into a MetaData object,
 * working through the entities in parallel. Each entity's blob is decompressed into a stream and
 * deserialized as AbstractJobSequenceMetaData. If the owning sequence's ColorQuality has a
 * JobType, the entity then cleans up its metadata for that type. A failure on one entity is logged
 * and does not stop the others. The compressor, serializer and logger are called from several
 * threads at once.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Newtonsoft.Json;

namespace Selratia.Persistence.Common.Handlers.JobSequenceMetaDataHandler;

public class LoadJobSequenceMetaDataBlobHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : JobSequenceMetaData
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IStreamCompressor streamCompressor;
    private readonly ISerializationService serializationService;
    /// <summary>
    /// Caps concurrency for the loop in DoWork, set once in the constructor; with a cap of 4 and 10
    /// entities, at most 4 are processed at the same time, and -1 means no cap.
    /// </summary>
    private readonly ParallelOptions parallelOptions = new();

    public LoadJobSequenceMetaDataBlobHandler(IStreamCompressor streamCompressor,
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
        // Each iteration writes only to its own entity, so entities never share state; the list
        // itself is only read.
        Parallel.ForEach(entities, parallelOptions, entity =>
        {
            try
            {
                if (entity is null || entity.MetaDataBlob is null)
                {
                    return;
                }

                var blob = streamCompressor.DeCompressIntoStream(entity.MetaDataBlob);
      
                entity.MetaData = serializationService.Deserialize<AbstractJobSequenceMetaData>(blob, SerializationContext.BlobDeblob);
                
                // The JobType is reached through the sequence and its ColorQuality. If either is
                // null, MetaData keeps the deserialized value with no cleanup.
                var jobType = entity.JobSequence?.ColorQuality?.JobType;
                if (jobType is null)
                {
                    return;
                }

                entity.CleanUpWrongMetaData(jobType);
            }
            catch (Exception ex)
            {
                // The catch is per entity. If the cleanup throws after deserialization succeeded,
                // MetaData still holds the uncleaned object.
                logger.Error("MetaDataBlob load handler problem.", ex);
            }
        });
    }
}
