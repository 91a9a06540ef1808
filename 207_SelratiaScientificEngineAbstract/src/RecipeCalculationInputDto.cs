/*
 * Bundles the inputs of one recipe calculation: candidate ingredient combinations, the target, an
 * ingredient amount constraint, the ingredient set and the recipe constraints.
 */
using System.Collections.Generic;

namespace Selratia.ScientificEngine.Abstractions
{
    public record RecipeCalculationInputDto(List<IngredientCombinationDto> ingredient_combinations, TargetDto target,
        AbsoluteValueConstraintDto target_ingredient_amount, IngredientSetDto ingredient_set, RecipeConstraintsDto recipe_constraints)
    {
        public List<IngredientCombinationDto> ingredient_combinations { get; init; } = ingredient_combinations;
        public TargetDto target { get; init; } = target;
        /// <summary>
        /// Unlike ConstraintDto, this constraint can hold only an AbsoluteValueDto, so the amount
        /// is one fixed number rather than a range or relative value.
        /// </summary>
        public AbsoluteValueConstraintDto target_ingredient_amount { get; init; } = target_ingredient_amount;
        public IngredientSetDto ingredient_set { get; init; } = ingredient_set;
        public RecipeConstraintsDto recipe_constraints { get; init; } = recipe_constraints;
    }
}
