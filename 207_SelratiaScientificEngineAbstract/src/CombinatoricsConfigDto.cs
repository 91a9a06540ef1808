using System;
using System.Collections.Generic;

namespace Selratia.ScientificEngine.Abstractions
{
    /// <summary>
    /// Configuration parameters for combinatorial recipe generation.
    /// </summary>
    public record CombinatoricsConfigDto(List<List<Guid>> exclude_list,
                                         List<Guid> mandatory_list,
                                         List<Guid> pot1,
                                         List<Guid> pot2,
                                         List<Guid> pot3);

    /// <summary>
    /// Input for combinatorial recipe generation from ingredient sets.
    /// </summary>
    public record CombinatoricsInputDto(CombinatoricsConfigDto config,
                                        TargetDto target,
                                        AbsoluteValueConstraintDto target_ingredient_amount,
                                        IngredientSetDto ingredient_set,
                                        RecipeConstraintsDto recipe_constraints);

    /// <summary>
    /// Represents a combination of ingredients that failed to produce a valid recipe.
    /// </summary>
    public record FailedCombinationDto(List<Guid> ingredient_ids, string error_message);


    /// <summary>
    /// Result of combinatorial recipe generation including predicted recipes and failures.
    /// </summary>
    public record CombinatoricsResultDto(List<PredictedRecipeDto> predicted_recipes, List<FailedCombinationDto> failed_combinations);
}
