namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions;

/// <summary>
/// This exception is thrown when a tint base library item could not be found.
/// </summary>
public class LibraryElementNotFoundException : DomainException
{
    public override string ErrorCode => ErrorMetadata.LibraryElementNotFound.Code;
    public override string Title => ErrorMetadata.LibraryElementNotFound.Title;

    /// <summary>
    /// No message or detail is carried, so the error code and title alone identify the failure.
    /// </summary>
    public LibraryElementNotFoundException()
    {
    }
}
