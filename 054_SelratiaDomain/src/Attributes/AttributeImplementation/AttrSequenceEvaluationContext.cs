/*
 * Exposes the sequence evaluation context that this measurement's context belongs to, read through
 * the IHasJobSequenceEvaluationContext view.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrSequenceEvaluationContext : AttributeCore<JobSequenceEvaluationAttributeContext>,
                                             IJobMeasEvalAttr
{
    protected override void InitDependencies()
    {
    }

    protected override JobSequenceEvaluationAttributeContext? CalculateValue()
    {
        IHasJobSequenceEvaluationContext? interpretedObject = GetTypedContextWithCheck<IHasJobSequenceEvaluationContext>();

        return interpretedObject?.JobSequenceEvaluationContext;
    }
}
