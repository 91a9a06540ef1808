/*
 * Recipe calculation error whose Message, and so its Reason, is a fixed localized text.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class LeftoverWithZeroAmountException : RecipeCalculationErrorException
{
    public override string Message => LiteralsResx.UseOfLeftoverWith0AmountNotPossible;
}
