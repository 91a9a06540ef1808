/*
 * Restores the EventInfo of each recipe-calc-completed event from its compressed EventInfoBlob by
 * decompressing it into a stream and deserializing that stream, handling entities in parallel.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.Interfaces.Services;
using Newtonsoft.Json;
using Selratia.Framework.Interfaces;

namespace Selratia.Persistence.Common.Handlers.SingleRecipeCalcCompletedColibriTaskEventHandler;

public class LoadRecipeCalcCompletedHandler<TEntity> : GenericHandler<TEntity> where TEntity : RecipeCalcCompleted
{
    private readonly ISerializationService serializationService;
    private readonly IStreamCompressor streamCompressor;

    public LoadRecipeCalcCompletedHandler
    (
        ISerializationService serializationService,
        IStreamCompressor streamCompressor,
        IParallelOptionsProvider parallelOptionsProvider,
        IColibriLoggerSingleton logger
    )
    {
        this.serializationService = serializationService;
        this.streamCompressor = streamCompressor;
    }

    protected override void DoWork(IList<TEntity> entities)
    {
        // Runs with default parallel options, and each iteration writes only to its own entity. An
        // exception from any iteration is rethrown by Parallel.ForEach wrapped in an
        // AggregateException.
        Parallel.ForEach(source: entities, body: colibriTaskEvent =>
        {
            // The null-conditional check skips null entities as well as empty blobs.
            if (!string.IsNullOrEmpty(((ColibriTaskEvent) colibriTaskEvent)?.EventInfoBlob))
            {
                colibriTaskEvent.EventInfo = DeBlob(colibriTaskEvent);
            }
        });
    }

    /// <summary>
    /// Public, and does no empty-blob check of its own; DoWork filters those out first.
    /// </summary>
    public RecipeCalcCompletedInfo DeBlob(RecipeCalcCompleted recipeCalcCompleted)
    {
        return this.serializationService.Deserialize<RecipeCalcCompletedInfo>(
            this.streamCompressor.DeCompressIntoStream(recipeCalcCompleted.EventInfoBlob), SerializationContext.BlobDeblob);
    }
}
