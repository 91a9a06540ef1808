/*
 * Reads the brilliance index from the watched extended-measurement attribute and wraps it in a
 * double result compound.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.Extended;

public class AttrBrillianceIndex : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    AttrMeasurementExt? attrMeasurementExt;

    protected override void InitDependencies()
    {
        attrMeasurementExt = Context.GetOrCreateAttribute<AttrMeasurementExt>();
        WatchDependencyChanges(attrMeasurementExt);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        var measurementExt = attrMeasurementExt!.Value;

        // This property pattern fails both for a null measurement and for a null index, so each of
        // those cases yields a NaN compound.
        if (measurementExt is not { BrillianceIndex: not null })
            return CalcDoubleResultCompound(double.NaN);

        return CalcDoubleResultCompound(measurementExt.BrillianceIndex ?? double.NaN);
    }
}
