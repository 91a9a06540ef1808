namespace Selratia.Domain.Exceptions;

/// <summary>
/// Raised when <see cref="Microsoft.EntityFrameworkCore.DbUpdateConcurrencyException"/> is converted to a domain-friendly type
/// without exposing EF Core in application/domain interfaces.
/// </summary>
public class ColibriDbUpdateConcurrencyException : System.ApplicationException
{
    /// <summary>
    /// Marker for detection when the exception type is lost across layers
    /// (e.g. wrapping in <see cref="ScientificEngineException"/> without preserving type).
    /// </summary>
    public const string ColibriDbUpdateConcurrencyMarker = "ColibriDbUpdateConcurrency";

    /// <summary>
    /// Message always starts with the marker, so code can still spot a concurrency failure from the
    /// text alone after the type is lost.
    /// </summary>
    public ColibriDbUpdateConcurrencyException()
    {
    }

    public ColibriDbUpdateConcurrencyException(string message) : base(message) { }

    public ColibriDbUpdateConcurrencyException(string message, Exception innerException)
        : base(message, innerException) { }

    /// <summary>
    /// A null base message becomes empty, giving "ColibriDbUpdateConcurrency | " rather than
    /// failing.
    /// </summary>
    public override string Message => $"{ColibriDbUpdateConcurrencyMarker} | {(base.Message ?? "")}";
}
