/*
 * Declares synchronous operations that build and shape a RecipeCalcRequest. A request is created
 * from a ProductTemplate and a user id, takes over template properties, and then receives
 * standards, prices, visibilities, conc factors and exclude lists. The caller can also set batch
 * mode and a recipe limit, or validate the request.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Biz;

public interface IRecipeCalcService
{
    void AddStandardsToRequest(IEnumerable<Standard> standardsLoadedByOid, RecipeCalcRequest recipeCalcRequest);

    void RemoveReverseNavigationProperty(RecipeCalcRequest recipeCalcRequest);

    void SetIsBatchCalculation(RecipeCalcRequest recipeCalcRequest, bool isBatchCalculation);

    void ValidateRequest(RecipeCalcRequest recipeCalcRequest);

    void TakeOverProperties(RecipeCalcRequest recipeCalcRequest, ProductTemplate productTemplate);
    void AddIngredientPrices(RecipeCalcRequest recipeCalcRequest, IReadOnlyList<Ingredient_UserGroup_Price> ingredientUserGroupPrices);

    void AddIngredientVisibilities(RecipeCalcRequest recipeCalcRequest, IReadOnlyList<Ingredient_UserGroup_Price> ingredientUserGroupPrices);

    void AddConcentrationFactors(RecipeCalcRequest recipeCalcRequest, IEnumerable<Ingredient_UserGroup_Price> ingredientUserGroupPrices);

    /// <summary>
    /// The Oid array has the same type that GetIngredientCombiListOids returns. The two calls can
    /// therefore be chained around loading the lists that are passed in beside it.
    /// </summary>
    void AddIngredientCombiExcludeLists(RecipeCalcRequest recipeCalcRequest, Guid[] ingredientCombiListOids, IReadOnlyList<IngredientCombiList> loadedExcludeLists);

    Guid[] GetIngredientCombiListOids(RecipeCalcRequest recipeCalcRequest);

    void SetMaxNumberOfRecipes(int maxNumRecipes, RecipeCalcRequest request);

    RecipeCalcRequest Create(ProductTemplate productTemplate, string userId);
}
