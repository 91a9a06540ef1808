/*
 * Rebuilds each recipe calculation task's ProductTemplate from its TaskInfo string, which holds
 * the template serialized under SerializationContext.BlobDeblob and compressed. Tasks are
 * processed in parallel up to the provider's degree of parallelism. Each parallel body writes only
 * to its own task's ProductTemplate.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColibriTasks;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.Common.Handlers.RecipeCalculationTaskHandler
{
    public class LoadProductTemplateHandler<TEntity> : GenericHandler<TEntity>
        where TEntity : RecipeCalculationTask
    {
        readonly IColibriLoggerSingleton logger;
        readonly IStreamCompressor streamCompressor;
        readonly ISerializationService serializationService;
        readonly ParallelOptions parallelOptions = new ParallelOptions();

        public LoadProductTemplateHandler(IStreamCompressor streamCompressor, ISerializationService serializationService, IParallelOptionsProvider parallelOptionsProvider, IColibriLoggerSingleton logger)
        {
            this.streamCompressor = streamCompressor;
            this.serializationService = serializationService;
            this.logger = logger;
            // The degree is read once at construction, so a later change in the provider does not
            // affect this instance.
            parallelOptions.MaxDegreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism();
        }

        protected override void DoWork(IList<TEntity> recipeCalculationTasks)
        {
            Parallel.ForEach(recipeCalculationTasks, parallelOptions, recipeCalculationTask =>
            {
                try
                {
                    // A null or empty TaskInfo leaves ProductTemplate as it was.
                    if (!string.IsNullOrEmpty(recipeCalculationTask.TaskInfo))
                    {
                        recipeCalculationTask.ProductTemplate = CreateProductTemplateFromBlob(recipeCalculationTask.TaskInfo);
                    }
                }
                catch (Exception exception)
                {
                    // Errors are logged per task and swallowed, so a task whose blob fails keeps
                    // its previous ProductTemplate while the other tasks still load.
                    logger.Error("Load PT blob failed.", exception);
                }
            });
        }

        ProductTemplate CreateProductTemplateFromBlob(string blob)
        {
            var stream = streamCompressor.DeCompressIntoStream(blob);
            return serializationService.Deserialize<ProductTemplate>(stream, SerializationContext.BlobDeblob);
        }
    }
}
