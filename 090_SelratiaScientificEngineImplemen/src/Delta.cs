/*
 * Difference record of four doubles kept in declaration order.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct Delta
{
    public double L;
    public double C;
    public double h;
    public double e;
}
