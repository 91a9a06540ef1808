/*
 * Payload of the FromScratch correction mode, with the same field layout as
 * AdditionWithTargetAmount.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct FromScratch
{
    public AbsoluteValueConstraint target_ingredient_amount;
    public CApiSpan<double> current_ingredient_amounts;
}
