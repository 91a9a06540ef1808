/*
 * An int index paired with the concentration recorded for it.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct ComponentConcentration
{
    public int index;
    public double concentration;
}
