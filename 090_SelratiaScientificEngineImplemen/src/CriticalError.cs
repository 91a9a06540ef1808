/*
 * Error payload holding only a message as a nuint value.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct CriticalError
{
    public nuint error_message;
}
