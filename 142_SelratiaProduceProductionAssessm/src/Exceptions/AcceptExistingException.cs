namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions;

/// <summary>
/// Will be thrown if there is a problem while accepting an existing recipe.
/// </summary>
public class AcceptExistingException : DomainException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AcceptExistingException"/> class.
    /// </summary>
    public AcceptExistingException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AcceptExistingException"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    public AcceptExistingException(string? message) : base(message)
    {
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="AcceptExistingException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="innerException">The inner exception.</param>
    public AcceptExistingException(string message, Exception innerException) : base(message, innerException)
    {
    }

    /// <inheritdoc />
    public override string ErrorCode => ErrorMetadata.ApproveWithoutCorrection.Code;

    /// <inheritdoc />
    public override string Title => ErrorMetadata.ApproveWithoutCorrection.Title;
}
