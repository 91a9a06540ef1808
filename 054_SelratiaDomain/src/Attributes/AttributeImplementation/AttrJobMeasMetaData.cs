/*
 * Exposes the context's measurement meta data in its abstract form. The Print and CmykPrint
 * attributes narrow this value to their own kinds.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Attributes.AttributeImplementation;

/// <summary>
/// Domain model of job measurement meta data
/// </summary>
public class AttrJobMeasMetaData : AttributeCore<AbstractJobMeasurementMetaData>,
                                   IJobMeasEvalAttr
{
    protected override void InitDependencies()
    {
    }

    /// <summary>
    /// Read through the IHasJobMeasMetaData view on each calculation.
    /// </summary>
    protected override AbstractJobMeasurementMetaData CalculateValue()
    {
        AbstractJobMeasurementMetaData jobMeasurementMetaData = GetTypedContextWithCheck<IHasJobMeasMetaData>().MetaData;

        return jobMeasurementMetaData;
    }
}
