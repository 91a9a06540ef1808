namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions;

/// <summary>
/// Represents any error exception from domain layer
/// </summary>
public abstract class DomainException : Exception
{
    /// <summary>
    /// Gets the extra details related to the error.
    /// </summary>
    public Dictionary<string, string> Details { get; } = [];

    /// <summary>
    /// Gets the error code
    /// </summary>
    public abstract string ErrorCode { get; }

    /// <summary>
    /// The title for the error
    /// </summary>
    public abstract string Title { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="DomainException"/> class
    /// </summary>
    public DomainException() : base() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="DomainException"/> class with the specified error message
    /// </summary>
    /// <param name="message">The message that describes the error</param>
    public DomainException(string? message) : base(message) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="DomainException"/> class with the specified error message and a reference to the inner exception that is the cause of this exception
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception</param>
    /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference (Nothing in Visual Basic), the current exception is thrown in a catch block handling the inner exception</param>
    public DomainException(string message, Exception innerException) : base(message, innerException) { }
}
