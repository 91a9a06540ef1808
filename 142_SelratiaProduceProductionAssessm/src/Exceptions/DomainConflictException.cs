namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions;

/// <summary>
/// Represents any conflict error exception from domain layer
/// </summary>
public abstract class DomainConflictException : DomainException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DomainConflictException"/> class
    /// </summary>
    protected DomainConflictException() : base() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="DomainConflictException"/> class with the specified error message
    /// </summary>
    /// <param name="message">The message that describes the error</param>
    protected DomainConflictException(string message) : base(message) { }
}
