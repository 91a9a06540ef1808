namespace Selratia.Domain.Interfaces.Domain;

/// <summary>
/// One evaluation condition of colour quality data: the measurement facts it filters on together
/// with the evaluation settings, identified by its condition Oid and display name.
/// </summary>
public interface IEvaluation : IFactsCondition, IEvaluationConditionWithConditionOidAndName
{
}
