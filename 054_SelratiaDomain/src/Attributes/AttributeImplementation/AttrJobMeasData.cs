/*
 * Exposes the measurement data of the context, read through the IHasJobMeasData view, with no
 * dependencies or property watches.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrJobMeasData : AttributeCore<AbstractJobMeasurementData?>,
                               IJobMeasEvalAttr
{
    protected override void InitDependencies()
    {
    }

    protected override AbstractJobMeasurementData? CalculateValue()
    {
        AbstractJobMeasurementData jobMeasurementData = GetTypedContextWithCheck<IHasJobMeasData>().Data;

        return jobMeasurementData;
    }
}
