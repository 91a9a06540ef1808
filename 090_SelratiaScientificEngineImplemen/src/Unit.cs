/*
 * Gravimetric or volumetric unit as a 2-byte enum, with GRAVIMETRIC as 0.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal enum Unit : short
{
    GRAVIMETRIC,
    VOLUMETRIC
}
