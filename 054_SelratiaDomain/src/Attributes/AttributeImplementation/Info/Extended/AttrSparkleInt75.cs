/*
 * Forwards the SparkleInt75 reading of the watched extended-measurement attribute as a plain
 * double value.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.Extended;

public class AttrSparkleInt75 : AttributeCore<double>, IJobMeasEvalAttr
{
    readonly IColibriLogger log;
    AttrMeasurementExt? attrMeasurementExt;

    public AttrSparkleInt75(IColibriLogger log)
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

        // A null measurement or an absent reading falls through to a logged warning and a NaN
        // result. InitDependencies is assumed to have set the field already.
        if (measurementExt != null && measurementExt.SparkleInt75.HasValue)
            return measurementExt.SparkleInt75.Value;

        log.Warn("Could not find SparkleInt75.");
        return double.NaN;
    }
}
