/*
 * Short-backed choice between the Ingredients and Components domains.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal enum ConstraintDomain : short
{
    Ingredients = 0,
    Components = 1,
}
