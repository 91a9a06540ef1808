/*
 * Wraps a bool in its own record type; the implicit operator lets instances act as bool.
 * Converting a null instance throws.
 */
namespace Selratia.Ui.Widgets.EvaluationConditionSelection.Types;
public record IsSupportingMultipleConditions(bool isSupportingMultipleConditions)
{
    public static implicit operator bool(IsSupportingMultipleConditions i) => i.isSupportingMultipleConditions;
}
