/*
 * Subtracts the target breakdown level from the spot color tone value and wraps the difference as
 * a limit-checked result. Both inputs are watched.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density;

public class AttrSpotColorToneValueIncrease : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr {
    private AttrSpotColorToneValue attrSpotColorToneValue = null!;
    private AttrTargetBreakdownLevel attrTargetBreakdownLevel = null!;

    protected override void InitDependencies() {
        attrSpotColorToneValue = Context.GetOrCreateAttribute<AttrSpotColorToneValue>();
        WatchDependencyChanges( attrSpotColorToneValue );
        attrTargetBreakdownLevel = Context.GetOrCreateAttribute<AttrTargetBreakdownLevel>();
        WatchDependencyChanges( attrTargetBreakdownLevel );
    }

    /// <summary>
    /// Example: a tone value of 54.0 with a breakdown level of 50 gives 4.0. A NaN tone value from
    /// a failed check in AttrSpotColorToneValue stays NaN.
    /// </summary>
    protected override AttrResultCompoundDouble CalculateValue() {
        //retrieve inputs
        double sctv = attrSpotColorToneValue.Value.Value;
        double breakdownLevel = attrTargetBreakdownLevel.Value;

        //calculate sctv increase
        double sctvIncrease = sctv - breakdownLevel;

        //return
        return CalcDoubleResultCompound( sctvIncrease );
    }
}
