/*
 * Forwards the SparkleArea15 reading of the watched extended-measurement attribute as a plain
 * double.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.Extended;

public class AttrSparkleArea15 : AttributeCore<double>, IJobMeasEvalAttr
{
    readonly IColibriLogger log;
    AttrMeasurementExt? attrMeasurementExt;

    public AttrSparkleArea15(IColibriLogger log)
    {
        this.log = log;
    }

    protected override void InitDependencies()
    {
        attrMeasurementExt = Context.GetOrCreateAttribute<AttrMeasurementExt>();
        WatchDependencyChanges(attrMeasurementExt);
    }

    protected override double CalculateValue()
    {
        var measurementExt = attrMeasurementExt!.Value;

        // A null measurement and an absent reading each log a warning and return NaN. The field is
        // dereferenced unchecked, so InitDependencies must have run first.
        if (measurementExt != null && measurementExt.SparkleArea15.HasValue)
            return measurementExt.SparkleArea15.Value;

        log.Warn("Could not find SparkleArea15.");
        return double.NaN;
    }
}
