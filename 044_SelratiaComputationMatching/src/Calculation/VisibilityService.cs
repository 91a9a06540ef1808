/*
 * Loads the ingredient visibility and price rows for a product template's visibility group. It
 * returns an empty list when no group is set.
 */
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.RepositoryExtensions;

namespace Selratia.Computation.Matching.Calculation;

public class VisibilityService(IIngredientUserGroupPriceRepository ingredientUserGroupPriceRepository)
{
    public async Task<List<Ingredient_UserGroup_Price>> GetVisibilities(ProductTemplate productTemplate)
    {
        if (productTemplate.ProductTemplateData.IngredientVisibilityGroupOid is not null)
        {
            // The repository result is cast to a List, and the load runs without cancellation.
            return (List<Ingredient_UserGroup_Price>)await ingredientUserGroupPriceRepository.LoadByUserGroupForNavigationAsync(productTemplate.ProductTemplateData
                .IngredientVisibilityGroupOid.Value, CancellationToken.None).ConfigureAwait(false);
        }

        return [];
    }
}
