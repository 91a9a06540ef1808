/*
 * Reports the measured correlated haze minus the target's correlated haze, each taken from an
 * AttrCorrelatedHazeAstmD1003Rev11E1 in its own context. The local haze attribute and the target
 * context are watched. The result is NaN whenever no distinct target value exists.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using JetBrains.Annotations;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences;

[UsedImplicitly]
public class AttrDeltaCorrelatedHazeAstmD1003Rev11E1 : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrCorrelatedHazeAstmD1003Rev11E1 attrCorrelatedHaze;
    private AttrTargetContext attrTargetContext;

    protected override void InitDependencies()
    {
        attrCorrelatedHaze = Context.GetOrCreateAttribute<AttrCorrelatedHazeAstmD1003Rev11E1>();
        WatchDependencyChanges(attrCorrelatedHaze);

        attrTargetContext = Context.GetOrCreateAttribute<AttrTargetContext>();
        WatchDependencyChanges(attrTargetContext);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        var marginalDouble = double.NaN;

        // When this context is its own linked JobMeasEvalAttributeContext, no difference is
        // computed and NaN is returned.
        if (Context == Context.GetLinkedContext<JobMeasEvalAttributeContext>())
        {
            return CalcDoubleResultCompound(marginalDouble);
        }

        var attrCorrelatedHazeEvalContext =
            attrTargetContext?.Value?.GetOrCreateAttribute<AttrCorrelatedHazeAstmD1003Rev11E1>();

        // NaN is also returned when either attribute is missing, when the target's value is null,
        // or when both resolve to the same instance, which would always give zero.
        if (attrCorrelatedHaze == null || attrCorrelatedHazeEvalContext == null
                                       || attrCorrelatedHazeEvalContext?.Value == null
                                       || attrCorrelatedHaze == attrCorrelatedHazeEvalContext)
        {
            return CalcDoubleResultCompound(marginalDouble);
        }

        var hazeMeasured = attrCorrelatedHaze.Value.Value;
        var hazeReference = attrCorrelatedHazeEvalContext.Value.Value;
        // The difference is signed: a measured 2.5 against a reference 1.0 gives 1.5, and a lower
        // measured haze gives a negative value.
        marginalDouble = hazeMeasured - hazeReference;
        return CalcDoubleResultCompound(marginalDouble);
    }
}
