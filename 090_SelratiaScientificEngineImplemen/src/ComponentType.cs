/*
 * Short-backed component categories with explicit values 0 to 6.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal enum ComponentType : short
{
    BINDER = 0,
    WHITE = 1,
    BLACK = 2,
    COLORANT = 3,
    METALLIC = 4,
    PEARL = 5,
    SOLVENT = 6,
}
