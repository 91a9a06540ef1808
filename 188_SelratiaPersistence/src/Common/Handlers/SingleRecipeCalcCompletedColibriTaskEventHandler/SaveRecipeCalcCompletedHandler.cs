/*
 * Serializes each recipe-calc-completed event's EventInfo directly into a compressor stream and
 * stores the resulting string in EventInfoBlob. This is the format the load handler reads back.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.Interfaces.Services;
using Newtonsoft.Json;

namespace Selratia.Persistence.Common.Handlers.SingleRecipeCalcCompletedColibriTaskEventHandler;

public class SaveRecipeCalcCompletedHandler<TEntity> : GenericHandler<TEntity> where TEntity : RecipeCalcCompleted
{
    private readonly IStreamCompressor streamCompressor;
    private readonly ISerializationService serializationService;

    public SaveRecipeCalcCompletedHandler
    (
        ISerializationService serializationService,
        IStreamCompressor streamCompressor
    )
    {
        this.serializationService = serializationService;
        this.streamCompressor = streamCompressor;
    }

    protected override void DoWork(IList<TEntity> entities)
    {
        // Runs one entity after another, unlike the parallel load side.
        foreach (TEntity entity in entities)
        {
            // Null entities are skipped, but a null EventInfo is still passed to Blob and
            // serialized.
            if (entity != null)
            {
                entity.EventInfoBlob = Blob(entity.EventInfo);
            }
        }
    }

    /// <summary>
    /// Public; returns the compressor's string output.
    /// </summary>
    public string Blob(RecipeCalcCompletedInfo recipeCalcCompletedInfo)
    {
        return this.streamCompressor.Compress(stream =>
            this.serializationService.Serialize(recipeCalcCompletedInfo, stream, SerializationContext.BlobDeblob));
    }
}
