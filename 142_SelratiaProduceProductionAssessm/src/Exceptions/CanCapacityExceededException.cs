namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions;

/// <summary>
/// Will be thrown if the maximum capacity of a can is exceeded.
/// </summary>
public class CanCapacityExceededException : DomainException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CanCapacityExceededException"/> class.
    /// </summary>
    public CanCapacityExceededException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CanCapacityExceededException"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    public CanCapacityExceededException(string? message) : base(message)
    {
    }

    /// <inheritdoc />
    public override string ErrorCode => ErrorMetadata.CanCapacityExceeded.Code;

    /// <inheritdoc />
    public override string Title => ErrorMetadata.CanCapacityExceeded.Title;
}
