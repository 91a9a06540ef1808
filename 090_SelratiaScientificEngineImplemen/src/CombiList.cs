/*
 * Span of spans in which each inner span lists the ids of one excluded combination.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct CombiList
{
    public CApiSpan<CApiSpan<nuint>> excluded_combinations;
}
