/*
 * Event delegate that passes an evaluation condition along with its sender.
 */
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Ui.Widgets.EvaluationConditionSelection.ViewModels
{
    public delegate void EvaluationConditionChangedEventHandler(object sender, IEvaluationCondition evaluationCondition);
}
