using System.Diagnostics.CodeAnalysis;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Domain.Extensions;

public static class IngredientTypeExtension
{
    /// <summary>
    /// Suppression kept because the method is a pattern expression and no longer a switch
    /// statement.
    /// </summary>
    [SuppressMessage("ReSharper", "ConvertSwitchStatementToSwitchExpression")]
    public static bool IsNotSolventOrHardenerOrTechBinder(this IngredientType ingredientType)
    {
        // True for every ingredient type except the three listed, so a newly added type counts as
        // true.
        return ingredientType is not IngredientType.Solvent and not IngredientType.Hardener and not IngredientType.TechBinder;
    }
}
