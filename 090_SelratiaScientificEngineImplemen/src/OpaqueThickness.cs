/*
 * Data-free marker whose reserved byte is its only content.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct OpaqueThickness
{
    public byte _reserved;
}
