using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

namespace Selratia.BusinessObject;

/// <summary>
/// Semantic extension methods over a CombinatoricsParametersDS.IngredientRow.
/// Lets enumerating sites express intent (row.IsBinder(), row.IsWhite()) instead of inlining the
/// IngredientType / ColorGroup magic numbers — which can never silently diverge because the predicate
/// lives in exactly one place here.
///
/// Encodes the semantics of the combinatorics ingredient codes:
///   IngredientType: 1 = BINDER, 2 = COLORANT, 5 = LEFTOVER
///   ColorGroup:     WHITE = 9  (checked only for COLORANT rows)
/// </summary>
public static class CombinatoricsParametersDsExtensions
{
    /// <summary>A BINDER row (IngredientType == 1).</summary>
    public static bool IsBinder (this CombinatoricsParametersDS.IngredientRow ingredientRow) =>
        ingredientRow.IngredientType == 1;

    /// <summary>A LEFTOVER row (IngredientType == 5).</summary>
    public static bool IsLeftOver (this CombinatoricsParametersDS.IngredientRow ingredientRow) =>
        ingredientRow.IngredientType == 5;

    /// <summary>The white colorant (IngredientType == 2, ColorGroup == WHITE).</summary>
    public static bool IsWhite (this CombinatoricsParametersDS.IngredientRow ingredientRow) =>
        ingredientRow.IsColorant () && ingredientRow.ColorGroup == 9; // 9 = WHITE

    /// <summary>
    /// Only IsWhite calls this, so ColorGroup 9 means white only on a type 2 row; a binder or
    /// leftover row that carries group 9 is never reported as white. Every colorant, white
    /// included, returns true here, so callers wanting non-white colorants must also exclude
    /// IsWhite.
    /// </summary>
    private static bool IsColorant (this CombinatoricsParametersDS.IngredientRow ingredientRow) =>
        ingredientRow.IngredientType == 2; // 2 = COLORANT
}
