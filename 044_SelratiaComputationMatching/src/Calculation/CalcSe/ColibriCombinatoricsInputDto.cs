/*
 * Gathers the combinatorics config, target, target ingredient amount, ingredient set and recipe
 * constraints into a single input record.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record ColibriCombinatoricsInputDto(
    CombinatoricsConfigDto Config,
    ColibriTargetDto Target,
    AbsoluteValueConstraintDto TargetIngredientAmount,
    ColibriIngredientSetDto IngredientSet,
    RecipeConstraintsDto RecipeConstraints
);
