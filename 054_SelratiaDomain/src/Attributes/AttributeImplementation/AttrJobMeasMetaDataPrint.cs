/*
 * Narrows the generic measurement meta data attribute to its print form. The as cast yields null
 * when the meta data is missing or of another kind.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Attributes.AttributeImplementation;

/// <summary>
/// Domain model of job measurement print meta data
/// </summary>
public class AttrJobMeasMetaDataPrint : AttributeCore<JobMeasurementMetaDataPrint>,
                                        IJobMeasEvalAttr
{
    private AttrJobMeasMetaData? attrIJobMeasMetaData;

    protected override void InitDependencies()
    {
        attrIJobMeasMetaData = Context.GetOrCreateAttribute<AttrJobMeasMetaData>();

        // add dependencies
        WatchDependencyChanges(attrIJobMeasMetaData);
    }

    protected override JobMeasurementMetaDataPrint? CalculateValue()
    {
        JobMeasurementMetaDataPrint? jobMeasurementMetaData = attrIJobMeasMetaData?.Value as JobMeasurementMetaDataPrint;

        return jobMeasurementMetaData;
    }
}
