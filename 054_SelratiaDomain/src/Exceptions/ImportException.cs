/*
 * Plain exception whose Message is the string given at construction.
 */
namespace Selratia.Domain.Exceptions;

public class ImportException(string message) : Exception
{
    public override string Message { get; } = message;
}
