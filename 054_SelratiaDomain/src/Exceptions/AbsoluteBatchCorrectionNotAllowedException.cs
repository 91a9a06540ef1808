/*
 * Recipe calculation error whose Message is a fixed localized text, also returned as Reason.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class AbsoluteBatchCorrectionNotAllowedException : RecipeCalculationErrorException
{
    public override string Message => LiteralsResx.NOT_ALLOWED_ABSOLUTE_BATCH;
}
