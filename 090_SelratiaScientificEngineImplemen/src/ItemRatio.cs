/*
 * An int index paired with a ratio.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct ItemRatio
{
    public int index;
    public double ratio;
}
