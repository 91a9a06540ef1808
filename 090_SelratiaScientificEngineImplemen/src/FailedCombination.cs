/*
 * Ingredient ids of one combination that failed, with its error message.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct FailedCombination
{
    public CApiSpan<nuint> ingredient_ids;
    public nuint error_message;
}
