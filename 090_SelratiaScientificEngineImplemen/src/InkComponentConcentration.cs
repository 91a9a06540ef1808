/*
 * Component id with its concentration; unlike ComponentConcentration it is keyed by a nuint id,
 * not an int index.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct InkComponentConcentration
{
    public nuint component_id;
    public double concentration;
}
