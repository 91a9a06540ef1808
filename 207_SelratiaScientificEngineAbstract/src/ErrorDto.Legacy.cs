/*
 * ErrorDto subtype that passes on the message and adds an integer code rc.
 */
namespace Selratia.ScientificEngine.Abstractions;

public record LegacyErrorDto(string error_message, int rc) : ErrorDto(error_message)
{
}
