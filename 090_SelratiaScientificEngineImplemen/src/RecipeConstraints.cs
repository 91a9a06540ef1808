/*
 * Constraint and relation spans for components and ingredients. The same-typed pairs can be
 * swapped without a compile error, so keep the native order.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

[StructLayout(LayoutKind.Sequential)]
internal struct RecipeConstraints
{
    public CApiSpan<Constraint> component_constraints;
    public CApiSpan<Constraint> ingredient_constraints;
    public CApiSpan<ItemRelation> component_relations;
    public CApiSpan<ItemRelation> ingredient_relations;
}
