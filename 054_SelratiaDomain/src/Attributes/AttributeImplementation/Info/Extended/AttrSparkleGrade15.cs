/*
 * Returns the SparkleGrade15 reading held by the watched extended-measurement attribute as a plain
 * double value.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.Extended;

public class AttrSparkleGrade15 : AttributeCore<double>, IJobMeasEvalAttr
{
    readonly IColibriLogger log;
    AttrMeasurementExt? attrMeasurementExt;

    public AttrSparkleGrade15(IColibriLogger log)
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

        // A null measurement or a missing grade logs a warning and yields NaN instead of throwing.
        // The dependency field itself must already be assigned by InitDependencies.
        if (measurementExt != null && measurementExt.SparkleGrade15.HasValue)
            return measurementExt.SparkleGrade15.Value;

        log.Warn("Could not find SparkleGrade15.");
        return double.NaN;
    }
}
