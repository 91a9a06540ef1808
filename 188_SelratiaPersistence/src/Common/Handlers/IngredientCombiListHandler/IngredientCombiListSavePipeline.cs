/*
 * Builds the save pipeline for ingredient combination lists. Its only step is the injected
 * deletion save handler, which is passed to the generic base as a one-element handler array.
 */
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Persistence.Common.Handlers.Deletion;

namespace Selratia.Persistence.Common.Handlers.IngredientCombiListHandler;

public class IngredientCombiListSavePipeline<TEntity> : GenericSavePipeline<TEntity> where TEntity : IngredientCombiList
{
    public IngredientCombiListSavePipeline(DeletionSaveHandler<TEntity> deletionSaveHandler) : 
        base(new GenericHandler<TEntity>[] { deletionSaveHandler })
    {
    }
}
