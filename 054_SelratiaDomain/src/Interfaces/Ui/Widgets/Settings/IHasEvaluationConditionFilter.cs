/*
 * Exposes evaluation-condition filter settings plus a method taking an IEvaluationCondition to set
 * the condition.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;

namespace Selratia.Domain.Interfaces.Ui.Widgets.Settings;

public interface IHasEvaluationConditionFilter
{
    EvaluationConditionFilterSettings EvaluationConditionFilter { get; }
    void SetCondition(Domain.IEvaluationCondition evaluationCondition);
}
