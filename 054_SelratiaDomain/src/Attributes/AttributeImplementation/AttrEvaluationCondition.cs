/*
 * Publishes the context's evaluation condition as an attribute, checking that the context
 * implements IHasEvaluationCondition.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrEvaluationCondition : AttributeCore<IEvaluationCondition>, IJobMeasEvalAttr
{
    /// <summary>
    /// It has no dependencies to watch because the value comes straight from the context.
    /// </summary>
    protected override void InitDependencies ()
    {
    }

    protected override IEvaluationCondition CalculateValue ()
    {
        var ctx = this.GetTypedContextWithCheck<IHasEvaluationCondition> ();
        return ctx.EvaluationCondition;
    }
}
