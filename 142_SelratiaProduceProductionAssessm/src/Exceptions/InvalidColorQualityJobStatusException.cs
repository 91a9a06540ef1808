namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions;

/// <summary>
/// Represents an error that occurs when the color quality job is not in an expected status.
/// </summary>
public class InvalidColorQualityJobStatusException : DomainException
{
    /// <inheritdoc />
    public InvalidColorQualityJobStatusException() { }

    /// <inheritdoc />
    public InvalidColorQualityJobStatusException(string message) : base(message) { }

    /// <inheritdoc />
    public override string ErrorCode => ErrorMetadata.InvalidJobStatus.Code;

    /// <inheritdoc />
    public override string Title => ErrorMetadata.InvalidJobStatus.Title;
}
