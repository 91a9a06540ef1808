/*
 * Reports the CMY spread only for the 50 % breakdown level. Both the level and the spread come
 * from AttrSpreadResult, and any other level yields NaN.
 */
using System;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density;

/// <summary>
/// Definition::= MidToneSpread
/// </summary>
public class AttrMidToneSpread : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrSpreadResult attrSpreadResult;

    protected override void InitDependencies()
    {
        attrSpreadResult = Context.GetOrCreateAttribute<AttrSpreadResult>();
        WatchDependencyChanges(attrSpreadResult);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        var breakdownLevel = attrSpreadResult.Value.BreakdownLevel;

        // A level within 0.1 of 50 counts, so 50.05 passes and 49.8 gives NaN. The NaN test is
        // needed because a NaN level makes the distance comparison false and would otherwise slip
        // through.
        if (Double.IsNaN(breakdownLevel) || Math.Abs(50.0 - breakdownLevel) > 0.1)
        {
            return CalcDoubleResultCompound(double.NaN);
        }
        var result = attrSpreadResult.Value.CmySpread;

        return CalcDoubleResultCompound(result);
    }
}
