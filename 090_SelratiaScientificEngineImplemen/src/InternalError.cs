/*
 * Error payload with a single nuint message field.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct InternalError
{
    public nuint error_message;
}
