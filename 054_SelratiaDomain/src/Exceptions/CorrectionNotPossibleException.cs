/*
 * Recipe calculation error whose Message, and so its inherited Reason, is a fixed localized text.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class CorrectionNotPossibleException : RecipeCalculationErrorException
{
    public override string Message => LiteralsResx.CORRECTION_NOT_POSSIBLE; 
}
