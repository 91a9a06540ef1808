/*
 * Exposes the SparkleArea75 reading of the watched extended-measurement attribute directly as a
 * double.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.Extended;

public class AttrSparkleArea75 : AttributeCore<double>, IJobMeasEvalAttr
{
    readonly IColibriLogger log;
    AttrMeasurementExt? attrMeasurementExt;

    public AttrSparkleArea75(IColibriLogger log)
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

        // Both missing-data cases fall through to a logged warning and a NaN result. The field is
        // dereferenced with the null-forgiving operator, so it is assumed to be set already.
        if (measurementExt != null && measurementExt.SparkleArea75.HasValue)
            return measurementExt.SparkleArea75.Value;

        log.Warn("Could not find SparkleArea75.");
        return double.NaN;
    }
}
