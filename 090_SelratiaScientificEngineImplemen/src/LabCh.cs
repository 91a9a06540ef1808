/*
 * Coordinate record of five doubles kept in declaration order.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct LabCh
{
    public double L;
    public double a;
    public double b;
    public double C;
    public double h;
}
