/*
 * Payload of the AdditionWithTargetAmount correction mode: an absolute amount constraint plus the
 * current ingredient amounts.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct AdditionWithTargetAmount
{
    public AbsoluteValueConstraint target_ingredient_amount;
    public CApiSpan<double> current_ingredient_amounts;
}
