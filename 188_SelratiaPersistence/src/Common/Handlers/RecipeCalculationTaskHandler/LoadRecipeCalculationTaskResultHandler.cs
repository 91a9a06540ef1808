/*
 * Turns each recipe calculation task's stored TaskResult string back into its
 * RecipeCalculationTaskResult object, first decompressing it and then deserializing under
 * SerializationContext.BlobDeblob. It follows the same shape as the product template loader: it
 * runs in parallel over the tasks with a configured cap, skips null or empty input, and logs
 * failures per task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.ColibriTasks;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;

namespace Selratia.Persistence.Common.Handlers.RecipeCalculationTaskHandler
{
    public class LoadRecipeCalculationTaskResultHandler<TEntity> : GenericHandler<TEntity>
        where TEntity : RecipeCalculationTask
    {
        readonly IColibriLoggerSingleton logger;
        readonly IStreamCompressor streamCompressor;
        readonly ISerializationService serializationService;
        readonly ParallelOptions parallelOptions = new ParallelOptions();

        public LoadRecipeCalculationTaskResultHandler(ISerializationService serializationService, IStreamCompressor streamCompressor, IParallelOptionsProvider parallelOptionsProvider, IColibriLoggerSingleton logger)
        {
            this.serializationService = serializationService;
            this.streamCompressor = streamCompressor;
            this.logger = logger;
            parallelOptions.MaxDegreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism();
        }

        protected override void DoWork(IList<TEntity> recipeCalculationTasks)
        {
            Parallel.ForEach(recipeCalculationTasks, parallelOptions, recipeCalculationTask =>
            {
                try
                {
                    // A null or empty TaskResult leaves RecipeCalculationTaskResult untouched; it
                    // is not reset to null.
                    if (!string.IsNullOrEmpty(recipeCalculationTask.TaskResult))
                    {
                        recipeCalculationTask.RecipeCalculationTaskResult = CreateTaskResultFromBlob(recipeCalculationTask.TaskResult);
                    }
                }
                catch (Exception exception)
                {
                    // Uses the same message text as the event info loader; the exception is logged
                    // and swallowed so the other tasks still load.
                    logger.Error("Load task blob failed.", exception);
                }
            });
        }

        /// <summary>
        /// Decompresses the blob into a stream and then deserializes that stream, reversing
        /// CreateBlobFromTaskResult in the save handler.
        /// </summary>
        RecipeCalculationTaskResult CreateTaskResultFromBlob(string blob)
        {
            var stream = streamCompressor.DeCompressIntoStream(blob);
            return serializationService.Deserialize<RecipeCalculationTaskResult>(stream, SerializationContext.BlobDeblob);
        }
    }
}
