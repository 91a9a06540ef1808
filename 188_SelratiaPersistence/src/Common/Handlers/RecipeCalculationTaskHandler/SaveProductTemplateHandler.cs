/*
 * Stores each recipe calculation task's ProductTemplate in its TaskInfo string, serialized under
 * SerializationContext.BlobDeblob and compressed, which is the form LoadProductTemplateHandler
 * reads back. Tasks are processed one at a time with no exception handling, so a failure stops the
 * remaining tasks.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.DbEntities.ColibriTasks;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;

namespace Selratia.Persistence.Common.Handlers.RecipeCalculationTaskHandler
{
    public class SaveProductTemplateHandler<TEntity> : GenericHandler<TEntity>
            where TEntity : RecipeCalculationTask
    {
        readonly IStreamCompressor streamCompressor;
        readonly ISerializationService serializationService;

        public SaveProductTemplateHandler(IStreamCompressor streamCompressor, ISerializationService serializationService)
        {
            this.streamCompressor = streamCompressor;
            this.serializationService = serializationService;
        }

        protected override void DoWork(IList<TEntity> recipeCalculationTasks)
        {
            foreach (var recipeCalculationTask in recipeCalculationTasks)
            {
                // A null ProductTemplate leaves TaskInfo unchanged; it is not cleared.
                if (recipeCalculationTask.ProductTemplate is not null)
                {
                    recipeCalculationTask.TaskInfo = CreateBlobFromProductTemplate(recipeCalculationTask.ProductTemplate);
                }
            }
        }

        /// <summary>
        /// The lambda gives the serializer the stream opened by Compress, and the compressed text
        /// is the return value.
        /// </summary>
        string CreateBlobFromProductTemplate(ProductTemplate productTemplate) =>
            streamCompressor.Compress(stream => serializationService.Serialize(productTemplate, stream, SerializationContext.BlobDeblob));
    }
}
