/*
 * Load pipeline for recipe calculation tasks, built from three handlers that restore the product
 * template, the completed-event info and the task result from their blobs; the base receives them
 * in that array order.
 */
using Selratia.Domain.DbEntities.ColibriTasks;

namespace Selratia.Persistence.Common.Handlers.RecipeCalculationTaskHandler
{
    public class RecipeCalculationTaskLoadPipeline<TEntity> : GenericLoadPipeline<TEntity>
        where TEntity : RecipeCalculationTask
    {
        public RecipeCalculationTaskLoadPipeline(LoadProductTemplateHandler<TEntity> loadProductTemplateHandler, LoadColibriTaskEventInfoHandler<TEntity> loadColibriTaskEventInfoHandler, LoadRecipeCalculationTaskResultHandler<TEntity> loadRecipeCalculationTaskResultHandler): base(new GenericHandler<TEntity>[] { loadProductTemplateHandler, loadColibriTaskEventInfoHandler, loadRecipeCalculationTaskResultHandler })
        { }
    }
}
