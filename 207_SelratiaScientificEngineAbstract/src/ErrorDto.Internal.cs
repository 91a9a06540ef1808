/*
 * ErrorDto subtype for internal errors that carries only the inherited message.
 */
namespace Selratia.ScientificEngine.Abstractions;

public record InternalErrorDto(string error_message) : ErrorDto(error_message)
{
}
