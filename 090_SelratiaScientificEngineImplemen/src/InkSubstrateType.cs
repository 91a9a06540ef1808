/*
 * Short-backed substrate kinds with explicit values 0 to 4.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal enum InkSubstrateType : short
{
    Coated = 0,
    Metallic = 1,
    Uncoated = 2,
    BlackCoated = 3,
    BlackUncoated = 4,
}
