/*
 * Save pipeline with a single step: the handler that compresses each recipe-calc-completed event's
 * EventInfo into its EventInfoBlob.
 */
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Persistence.Common.Handlers;

namespace Selratia.Persistence.Common.Handlers.SingleRecipeCalcCompletedColibriTaskEventHandler;

public class RecipeCalcCompletedSavePipeline<TEntity> : GenericSavePipeline<TEntity> where TEntity : RecipeCalcCompleted
{
    public RecipeCalcCompletedSavePipeline
    (
        SaveRecipeCalcCompletedHandler<TEntity> saveRecipeCalcCompletedHandler
    ) : base(saveRecipeCalcCompletedHandler)
    {
    }
}
