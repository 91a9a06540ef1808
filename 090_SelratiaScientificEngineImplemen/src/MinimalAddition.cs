/*
 * Payload of the MinimalAddition mode: a delta E limit and the current ingredient amounts.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct MinimalAddition
{
    public double limit_delta_e;
    public CApiSpan<double> current_ingredient_amounts;
}
