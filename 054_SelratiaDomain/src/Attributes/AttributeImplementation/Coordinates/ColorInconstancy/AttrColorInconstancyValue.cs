/*
 * Limit attribute that exposes the ColorInconstancy number of AttrColorInconstancyResult,
 * recalculating whenever that result changes.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.ColorInconstancy;

public class AttrColorInconstancyValue : 
    LimitAttribute<AttrResultCompoundDouble> , 
    IJobMeasEvalAttr

{
    private AttrColorInconstancyResult attrColorInconstancyResult;

    protected override void InitDependencies()
    {
        attrColorInconstancyResult = Context.GetOrCreateAttribute<AttrColorInconstancyResult>();
        WatchDependencyChanges(attrColorInconstancyResult);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        // An empty result carries NaN, which is handed to CalcDoubleResultCompound like any other
        // number; the conversion into the compound type is left to that base method.
        double result = attrColorInconstancyResult.Value.ColorInconstancy;

        return CalcDoubleResultCompound(result);
    }
}
