namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions;

/// <summary>
/// Will be thrown if there is a duplicate name error
/// </summary>
public class DuplicateNameException : DomainException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DuplicateNameException"/> class.
    /// </summary>
    public DuplicateNameException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DuplicateNameException"/> class.
    /// </summary>
    /// <param name="name">Invalid name</param>
    public DuplicateNameException(string name)
    {
        // This key is a literal that matches ErrorMetadata.DUPLICATE_NAME, which is also used as
        // the error code. The parameterless constructor leaves Details empty.
        Details.Add("duplicate_name", name);
    }

    /// <inheritdoc />
    public override string ErrorCode => ErrorMetadata.DuplicateName.Code;

    /// <inheritdoc />
    public override string Title => ErrorMetadata.DuplicateName.Title;
}
