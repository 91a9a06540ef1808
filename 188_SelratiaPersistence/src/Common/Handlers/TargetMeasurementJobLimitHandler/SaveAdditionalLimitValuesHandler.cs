/*
 * Packs each job limit's AdditionalLimitValues into a compressed AdditionalLimitValuesBlob in
 * parallel, logging each entity's failure instead of throwing. The load handler reads this blob
 * back.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Common.Handlers;
using Selratia.Framework.Interfaces;

namespace Selratia.Persistence.Common.Handlers.TargetMeasurementJobLimitHandler;

public class SaveAdditionalLimitValuesHandler<TEntity> : GenericHandler<TEntity> where TEntity : AbstractJobLimit
{
    private readonly IColibriLoggerSingleton logger;
    /// <summary>
    /// The parallelism cap is read from the provider once, at construction.
    /// </summary>
    private readonly ParallelOptions parallelOptions = new();
    private readonly IStreamCompressor streamCompressor;
    private readonly ISerializationService serializationService;

    public SaveAdditionalLimitValuesHandler
    (
        IStreamCompressor streamCompressor,
        ISerializationService serializationService,
        IParallelOptionsProvider parallelOptionsProvider,
        IColibriLoggerSingleton logger
    )
    {
        this.serializationService = serializationService;
        this.logger = logger;
        this.streamCompressor = streamCompressor;
        this.parallelOptions.MaxDegreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism();
    }

    protected override void DoWork(IList<TEntity> entities)
    {
        base.DoWork(entities);
        // Null or empty lists return before any parallel work starts.
        if (entities == null || entities.Count == 0)
        {
            return;
        }

        _ = Parallel.ForEach(source: entities, parallelOptions: this.parallelOptions, this.DoWork);
    }

    private void DoWork(AbstractJobLimit abstractJobLimit)
    {
        try
        {
            // A null collection leaves the existing blob string untouched instead of clearing it.
            if (abstractJobLimit.AdditionalLimitValues == null)
            {
                return;
            }

            // Serialization writes directly into the compressor's stream, so the stored blob is
            // always compressed, never the plain JSON that the loader also accepts.
            abstractJobLimit.AdditionalLimitValuesBlob = this.streamCompressor.Compress(writeAction: stream => this.serializationService.Serialize(abstractJobLimit.AdditionalLimitValues, stream, SerializationContext.BlobDeblob));
        }
        catch (Exception e)
        {
            // A failure is logged and leaves the previous blob in place, so the rest of the list
            // is still saved.
            this.logger.Error(message: "Save additional limit values blob failed.", exception: e);
        }
    }
}
