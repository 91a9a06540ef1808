/*
 * Recipe calculation error whose Message, and so its Reason, is a fixed localized text.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class NoRecipeWithinLimitsFound : RecipeCalculationErrorException
{
    public override string Message => LiteralsResx.NO_RECIPE_WITHIN_THE_LIMITS; 
}
