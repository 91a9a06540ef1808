/*
 * Geometry and an int format describing an opaque model substrate.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct OpaqueModelSubstrate
{
    public Geometry geometry;
    public int format;
}
