/*
 * Error payload carrying just a message as a nuint value.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct FailureError
{
    public nuint error_message;
}
