/*
 * Restores each job limit's AdditionalLimitValues from AdditionalLimitValuesBlob in parallel. It
 * accepts either plain JSON or compressed text, and it logs each entity's failure instead of
 * throwing.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Common.Handlers;
using Selratia.Framework.Interfaces;

namespace Selratia.Persistence.Common.Handlers.TargetMeasurementJobLimitHandler;

public class LoadAdditionalLimitValuesHandler<TEntity> : GenericHandler<TEntity> where TEntity : AbstractJobLimit
{
    private readonly IColibriLoggerSingleton logger;
    /// <summary>
    /// The parallelism cap is set once from the provider in the constructor and shared by every
    /// DoWork call.
    /// </summary>
    private readonly ParallelOptions parallelOptions = new();
    private readonly IStreamCompressor streamCompressor;
    private readonly ISerializationService serializationService;

    public LoadAdditionalLimitValuesHandler
    (
        IStreamCompressor streamCompressor,
        ISerializationService serializationService,
        IParallelOptionsProvider parallelOptionsProvider,
        IColibriLoggerSingleton logger
    )
    {
        this.streamCompressor = streamCompressor;
        this.serializationService = serializationService;
        this.logger = logger;
        this.parallelOptions.MaxDegreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism();
    }

    protected override void DoWork(IList<TEntity> entities)
    {
        base.DoWork(entities);
        // Null or empty lists return before Parallel.ForEach is called.
        if (entities == null || entities.Count == 0)
        {
            return;
        }

        // Binds to the private single-entity overload, so each entity is handled on its own under
        // the configured cap.
        _ = Parallel.ForEach(source: entities, parallelOptions: this.parallelOptions, this.DoWork);
    }

    private void DoWork(TEntity entity)
    {
        try
        {
            string blob = entity.AdditionalLimitValuesBlob;

            if (string.IsNullOrEmpty(blob))
            {
                return;
            }

            // The blob is used as raw JSON if it contains a { or the text []. For example, a blob
            // of "[]" is deserialized as is, while any other text goes through DeCompress first.
            bool isJson = blob.TrimStart().Contains("{") || blob.Contains("[]");
            string json = isJson ? blob : this.streamCompressor.DeCompress(blob);
            entity.AdditionalLimitValues = this.serializationService.Deserialize<ManualTrackingCollection<JobLimitValue>>(json, SerializationContext.BlobDeblob);
        }
        catch (Exception e)
        {
            // Any failure during decompression or deserialization is logged and leaves
            // AdditionalLimitValues unchanged, so the other entities still load.
            this.logger.Error(message: "Load additional limit blob failed.", exception: e);
        }
    }
}
