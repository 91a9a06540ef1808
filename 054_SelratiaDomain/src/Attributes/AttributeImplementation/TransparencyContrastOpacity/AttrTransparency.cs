/*
 * Computes transparency from three XYZ inputs in the same context: the coordinates over white,
 * over black, and of the substrate. All three attributes are watched, so a change in any of them
 * recalculates the value. The injected calculator receives them in that order.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.TransparencyContrastOpacity;

public class AttrTransparency : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{

    private readonly ITransparencyCalculator _transparencyCalculator;
    private AttrXYZxy overWhiteXyz;
    private AttrXYZxyOverBlack overBlackXyz;
    private AttrSubstrateXyz substrateXyz;

    public AttrTransparency(ITransparencyCalculator transparencyCalculator)
    {
        _transparencyCalculator = transparencyCalculator;
    }

    #region  ---core---
    protected override void InitDependencies()
    {
        overWhiteXyz = Context.GetOrCreateAttribute<AttrXYZxy>();
        overBlackXyz = Context.GetOrCreateAttribute<AttrXYZxyOverBlack>();
        substrateXyz = Context.GetOrCreateAttribute<AttrSubstrateXyz>();
        WatchDependencyChanges(overWhiteXyz);
        WatchDependencyChanges(overBlackXyz);
        WatchDependencyChanges(substrateXyz);
    }
    
    protected override AttrResultCompoundDouble CalculateValue()
    {
        // The three values are handed over as they are, with no null check at this level, so any
        // handling of missing coordinates happens inside the calculator.
        var transparency = _transparencyCalculator.Calculate(overWhiteXyz.Value, overBlackXyz.Value,
            substrateXyz.Value);
        
        return CalcDoubleResultCompound(transparency);
    }
    #endregion

}
