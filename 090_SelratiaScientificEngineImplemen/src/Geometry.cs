/*
 * Short-backed measurement geometry enum with explicit values 0 to 3.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal enum Geometry : short
{
    FortyfiveZero = 0,
    D8Sci = 1,
    D8Sce = 2,
    Transmittance = 3,
}
