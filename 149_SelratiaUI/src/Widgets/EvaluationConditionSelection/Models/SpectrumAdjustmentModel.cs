/*
 * Display option whose nullable Id permits an entry with no numeric key.
 */
namespace Selratia.Ui.Widgets.EvaluationConditionSelection.Models;
public record SpectrumAdjustmentModel(int? Id, string DisplayName);
