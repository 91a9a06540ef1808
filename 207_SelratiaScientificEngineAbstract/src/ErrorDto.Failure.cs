/*
 * ErrorDto subtype for failures that adds nothing beyond the inherited message.
 */
namespace Selratia.ScientificEngine.Abstractions;

public record FailureErrorDto(string error_message) : ErrorDto(error_message)
{
}
