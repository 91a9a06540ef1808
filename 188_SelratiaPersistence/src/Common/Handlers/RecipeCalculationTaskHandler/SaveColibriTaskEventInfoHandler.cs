/*
 * Writes the EventInfo of every RecipeCalcCompleted event back into its EventInfoBlob, serializing
 * it under SerializationContext.BlobDeblob inside a compression stream. Tasks and their events are
 * walked sequentially, and events of other types are left alone.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.DbEntities.ColibriTasks;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.Common.Handlers.RecipeCalculationTaskHandler
{
    public class SaveColibriTaskEventInfoHandler<TEntity> : GenericHandler<TEntity>
        where TEntity : ColibriTask
    {
        readonly IStreamCompressor streamCompressor;
        readonly ISerializationService serializationService;

        public SaveColibriTaskEventInfoHandler(IStreamCompressor streamCompressor, ISerializationService serializationService)
        {
            this.streamCompressor = streamCompressor;
            this.serializationService = serializationService;
        }

        protected override void DoWork(IList<TEntity> colibriTasks)
        {
            foreach (var colibriTask in colibriTasks)
            {
                foreach (var colibriTaskEvent in colibriTask.ColibriTaskEvents)
                {
                    // Unlike the load side, there is no null or empty check here, so every
                    // completed event has its blob rewritten from its current EventInfo.
                    if (colibriTaskEvent is RecipeCalcCompleted recipeCalcCompleted)
                    {
                        recipeCalcCompleted.EventInfoBlob = Blob(recipeCalcCompleted.EventInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Compress supplies the stream, the serializer writes into it, and the compressed result
        /// comes back as the string.
        /// </summary>
        public string Blob(RecipeCalcCompletedInfo recipeCalcCompletedInfo) =>
            streamCompressor.Compress(stream => serializationService.Serialize(recipeCalcCompletedInfo, stream, SerializationContext.BlobDeblob));

    }
}
