/*
 * Illuminant name held as a nuint value rather than a managed string.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct IlluminantName
{
    public nuint name;
}
