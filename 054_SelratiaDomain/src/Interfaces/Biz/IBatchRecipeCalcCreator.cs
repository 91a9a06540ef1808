/*
 * Declares an asynchronous builder that turns a ProductTemplate into a RecipeCalcRequest and can
 * be cancelled through its token.
 */
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;

namespace Selratia.Domain.Interfaces.Biz;

public interface IBatchRecipeCalcCreator
{
    Task<RecipeCalcRequest> CreateBatchRequestAsync(ProductTemplate productTemplate, CancellationToken cancellationToken);
}
