namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions;

/// <summary>
/// Will be thrown if there is a problem while deleting an entity.
/// </summary>
public class DeleteOperationException : DomainException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DeleteOperationException"/> class.
    /// </summary>
    public DeleteOperationException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DeleteOperationException"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    public DeleteOperationException(string? message) : base(message)
    {
    }

    /// <inheritdoc />
    public override string ErrorCode => ErrorMetadata.DeleteOperation.Code;

    /// <inheritdoc />
    public override string Title => ErrorMetadata.DeleteOperation.Title;
}
