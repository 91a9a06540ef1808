/*
 * Load pipeline with a single step: the handler that rebuilds EventInfo from the compressed
 * EventInfoBlob of each recipe-calc-completed event.
 */
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Persistence.Common.Handlers;

namespace Selratia.Persistence.Common.Handlers.SingleRecipeCalcCompletedColibriTaskEventHandler;

public class RecipeCalcCompletedLoadPipeline<TEntity> : GenericLoadPipeline<TEntity> where TEntity : RecipeCalcCompleted
{
    public RecipeCalcCompletedLoadPipeline
    (
        LoadRecipeCalcCompletedHandler<TEntity> loadRecipeCalcCompletedHandler
    ) : base(loadRecipeCalcCompletedHandler)
    {
    }
}
