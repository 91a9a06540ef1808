/*
 * Pairs a nullable flag with display text, so null can be a third choice.
 */
namespace Selratia.Ui.Widgets.EvaluationConditionSelection.Models;
public record BooleanModel(bool? Value, string DisplayName);
