/*
 * Error payload holding an int field alongside its nuint message.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct LegacyError
{
    public int rc;
    public nuint error_message;
}
