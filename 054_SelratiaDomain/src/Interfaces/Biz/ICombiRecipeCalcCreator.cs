/*
 * Declares a synchronous builder that combines a product template, a standard, a colorant set,
 * parallel template results, exclude lists, ingredient prices and concentration factors, a user id
 * and a maximum recipe count into one combinatorics RecipeCalcRequest.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Biz;

public interface ICombiRecipeCalcCreator
{
    /// <summary>
    /// Prices and concentration factors share the type Ingredient_UserGroup_Price, so swapping
    /// those two arguments still compiles.
    /// </summary>
    RecipeCalcRequest CreateCombinatoricsRequest(ProductTemplate productTemplate,
        Standard standard,
        ColorantSet colorantSet,
        IList<Result> parallelTemplates,
        IReadOnlyList<IngredientCombiList> loadedExcludeLists,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        string userId,
        int maxNumRecipes);
}
