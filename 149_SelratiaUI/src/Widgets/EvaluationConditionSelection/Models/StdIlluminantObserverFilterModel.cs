/*
 * Immutable record pairing an integer Id with its display label.
 */
namespace Selratia.Ui.Widgets.EvaluationConditionSelection.Models;
public record StdIlluminantObserverFilterModel(int Id, string DisplayName);
