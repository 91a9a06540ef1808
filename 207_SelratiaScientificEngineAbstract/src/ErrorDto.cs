using System.Text.Json.Serialization;

namespace Selratia.ScientificEngine.Abstractions;

/// <summary>
/// Represents an Error returned to the caller
/// </summary>
/// <param name="error_message">Error message description</param>
[JsonDerivedType(typeof(LegacyErrorDto), "legacyError")]
[JsonDerivedType(typeof(InputValidationErrorDto), "inputValidationError")]
[JsonDerivedType(typeof(InternalErrorDto), "internalError")]
[JsonDerivedType(typeof(FailureErrorDto), "failureError")]
[JsonDerivedType(typeof(CriticalErrorDto), "criticalError")]
public abstract record ErrorDto(string error_message)
{
}
