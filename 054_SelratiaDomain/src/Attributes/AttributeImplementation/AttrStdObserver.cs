/*
 * Derives the standard observer from the evaluation condition attribute and recalculates whenever
 * that attribute changes.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrStdObserver : AttributeCore<StdObserver>, IJobMeasEvalAttr
{
    /// <summary>
    /// Assigned in InitDependencies; the null! initializer relies on that running before
    /// CalculateValue.
    /// </summary>
    private AttrEvaluationCondition attrEvaluationCondition = null!;

    protected override void InitDependencies()
    {
        attrEvaluationCondition = Context.GetOrCreateAttribute<AttrEvaluationCondition>();

        WatchDependencyChanges(attrEvaluationCondition);
    }

    protected override StdObserver? CalculateValue()
    {
        IEvaluationCondition? evaluationCondition = attrEvaluationCondition.Value;
        // Before an evaluation condition exists, the value is null rather than an exception.
        if (evaluationCondition == null)
        {
            return null;
        }

        return evaluationCondition.StdObserver();
    }
}
