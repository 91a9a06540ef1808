/*
 * ErrorDto subtype for critical errors that adds nothing beyond the inherited message.
 */
namespace Selratia.ScientificEngine.Abstractions;

public record CriticalErrorDto(string error_message) : ErrorDto(error_message)
{
}
