/*
 * Selection rules for combinatorics: nested exclusion id lists, a mandatory id list, and three id
 * lists named pot1 to pot3.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct CombinatoricsConfig
{
    public CApiSpan<CApiSpan<nuint>> exclude_list;
    public CApiSpan<nuint> mandatory_list;
    public CApiSpan<nuint> pot1;
    public CApiSpan<nuint> pot2;
    public CApiSpan<nuint> pot3;
}
