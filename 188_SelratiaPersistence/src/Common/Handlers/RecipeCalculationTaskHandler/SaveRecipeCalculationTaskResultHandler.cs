/*
 * Stores each recipe calculation task's RecipeCalculationTaskResult in its TaskResult string by
 * serializing it under SerializationContext.BlobDeblob into a compressing stream;
 * LoadRecipeCalculationTaskResultHandler reverses this. Tasks are handled sequentially, and an
 * exception propagates to the caller.
 */
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColibriTasks;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;

namespace Selratia.Persistence.Common.Handlers.RecipeCalculationTaskHandler
{
    public class SaveRecipeCalculationTaskResultHandler<TEntity> : GenericHandler<TEntity>
        where TEntity : RecipeCalculationTask
    {
        readonly IStreamCompressor streamCompressor;
        readonly ISerializationService serializationService;

        public SaveRecipeCalculationTaskResultHandler(ISerializationService serializationService, IStreamCompressor streamCompressor)
        {
            this.serializationService = serializationService;
            this.streamCompressor = streamCompressor;
        }

        protected override void DoWork(IList<TEntity> recipeCalculationTasks)
        {
            foreach (var recipeCalculationTask in recipeCalculationTasks)
            {
                // When the result object is null, TaskResult keeps its earlier string, so a result
                // stored before is not erased.
                if (recipeCalculationTask.RecipeCalculationTaskResult is not null)
                {
                    recipeCalculationTask.TaskResult = CreateBlobFromTaskResult(recipeCalculationTask.RecipeCalculationTaskResult);
                }
            }
        }

        /// <summary>
        /// Same compress-around-serialize shape as the other save handlers, differing only in the
        /// object written.
        /// </summary>
        string CreateBlobFromTaskResult(RecipeCalculationTaskResult recipeCalculationTaskResult) =>
            streamCompressor.Compress(stream => serializationService.Serialize(recipeCalculationTaskResult, stream, SerializationContext.BlobDeblob));
    }
}
