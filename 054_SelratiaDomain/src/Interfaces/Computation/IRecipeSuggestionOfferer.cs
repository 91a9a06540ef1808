/*
 * Declares one call that runs combinatorics calculations and returns a CombinatoricsOutputData.
 * Its inputs are a colormatch template, an initial physical sample, a standard, a substrate and a
 * colorant set.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.DbEntities.SampleAggregate;
using System.Collections.Generic;
using System.Threading;
using Selratia.Domain.Tuples;
using Selratia.Domain.Constants;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Domain.Interfaces.Computation;

public interface IRecipeSuggestionOfferer
{
    /// <summary>
    /// Alongside the price lists and several exclude lists, it takes a maximum recipe count, a flag
    /// for keeping zero-amount ingredients and a DELTA_TYPE. It also takes three strings: user id,
    /// recipe name prefix and save-path schema override.
    /// </summary>
    CombinatoricsOutputData DoCombinatoricsCalculations(Result colormatchTemplate, Sample initialPhysicalSample,
        Standard standard, Substrate substrate, ColorantSet colorantSet, IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors, IReadOnlyList<IngredientCombiList> excludeLists,
        int maxNumRecipes, bool keepZeroAmountIngredients, DELTA_TYPE deltaTypeEnum, string userId,
        string recipeNamePrefix, string recipeSavePathSchemaOverride, CancellationToken ct);
}
