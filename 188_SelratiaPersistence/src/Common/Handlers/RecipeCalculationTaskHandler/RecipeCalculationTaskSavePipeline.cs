/*
 * Save pipeline mirroring the load pipeline: its three handlers compress and serialize the product
 * template, the completed-event info and the task result into their string fields, listed in the
 * same order.
 */
using Selratia.Domain.DbEntities.ColibriTasks;

namespace Selratia.Persistence.Common.Handlers.RecipeCalculationTaskHandler
{
    public class RecipeCalculationTaskSavePipeline<TEntity> : GenericSavePipeline<TEntity>
        where TEntity : RecipeCalculationTask
    {
        public RecipeCalculationTaskSavePipeline(SaveProductTemplateHandler<TEntity> saveProductTemplateHandler, SaveColibriTaskEventInfoHandler<TEntity> saveColibriTaskEventInfoHandler, SaveRecipeCalculationTaskResultHandler<TEntity> saveRecipeCalculationTaskResultHandler) : base(new GenericHandler<TEntity>[] { saveProductTemplateHandler, saveColibriTaskEventInfoHandler, saveRecipeCalculationTaskResultHandler})
        { }
    }
}
