/*
 * Signals that a production assessment is in an invalid state. The message passes through to
 * DomainException, and the error code and title come from the InvalidProductionAssessmentState
 * metadata entry.
 */
namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions;

public class InvalidProductionAssessmentStateException : DomainException
{
    /// <inheritdoc />
    public InvalidProductionAssessmentStateException()
    {
    }

    /// <inheritdoc />
    public InvalidProductionAssessmentStateException(string message) : base(message)
    {
    }
    /// <inheritdoc />
    public override string ErrorCode => ErrorMetadata.InvalidProductionAssessmentState.Code;

    /// <inheritdoc />
    public override string Title => ErrorMetadata.InvalidProductionAssessmentState.Title;
}
