/*
 * ErrorDto subtype for input validation errors that carries only the inherited message.
 */
namespace Selratia.ScientificEngine.Abstractions;

public record InputValidationErrorDto(string error_message) : ErrorDto(error_message)
{
}
