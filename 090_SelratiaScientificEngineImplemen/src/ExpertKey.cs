/*
 * Four raw fields in declaration order: two nuint values, a double and an int.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct ExpertKey
{
    public nuint cl;
    public double ini;
    public int limit;
    public nuint memo;
}
