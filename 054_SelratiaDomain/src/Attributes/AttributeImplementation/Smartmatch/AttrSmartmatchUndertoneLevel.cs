/*
 * Exposes the smartmatch level from the undertone result as a limit-checked double. A missing
 * value becomes NaN before CalcDoubleResultCompound evaluates it.
 */
namespace Selratia.Domain.Attributes.AttributeImplementation.Smartmatch;

using Attributes.Clusters;
using Attributes.LimitAttributeImplementation;
using Attributes.Levels;
using Constants.Attributes;

public class AttrSmartmatchUndertoneLevel : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrSmartmatchUndertoneResult attrSmartmatchBase;
    protected override void InitDependencies()
    {
        attrSmartmatchBase = Context.GetOrCreateAttribute<AttrSmartmatchUndertoneResult>();
        WatchDependencyChanges(attrSmartmatchBase);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        // Both a null base value and a null level become NaN.
        var value = attrSmartmatchBase.Value?.SmartmatchLevel ?? double.NaN;

        return CalcDoubleResultCompound(value);
    }
}
