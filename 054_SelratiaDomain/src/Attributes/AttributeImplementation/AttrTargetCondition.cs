/*
 * Supplies the evaluation condition of the target context for target-level evaluations. It watches
 * AttrTargetContext, so switching to a new target triggers a recalculation.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Attributes.AttributeImplementation;
public class AttrTargetCondition : AttributeCore<IEvaluationCondition>, IJobMeasEvalAttr
{
    private AttrTargetContext attrTargetContext;
    
    public AttrTargetCondition()
    {
    }

    protected override void InitDependencies()
    {
        attrTargetContext = Context.GetOrCreateAttribute<AttrTargetContext>();
        WatchDependencyChanges(attrTargetContext);
    }

    protected override IEvaluationCondition? CalculateValue()
    {   
        // this is only valid for target level evaluations
        var attrContext = attrTargetContext.Value; 
        // GetTypedContextWithCheck requires Context to implement IHasTargetContext; a context
        // without a target yields null.
        return this.GetTypedContextWithCheck<IHasTargetContext>(Context).TargetContext?.EvaluationCondition;
    }
}
