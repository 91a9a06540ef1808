/*
 * Narrows the generic measurement meta data attribute to its CMYK print form. The as cast yields
 * null when the meta data is missing or of another kind.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Attributes.AttributeImplementation;

/// <summary>
/// Domain model of job measurement cmykprint meta data
/// </summary>
public class AttrJobMeasMetaDataCmykPrint : AttributeCore<JobMeasurementMetaDataCmykPrint>,
                                            IJobMeasEvalAttr
{
    private AttrJobMeasMetaData? attrJobMeasMetaData;

    protected override void InitDependencies()
    {
        attrJobMeasMetaData = Context.GetOrCreateAttribute<AttrJobMeasMetaData>();

        // add dependencies
        WatchDependencyChanges(attrJobMeasMetaData);
    }

    protected override JobMeasurementMetaDataCmykPrint? CalculateValue()
    {
        JobMeasurementMetaDataCmykPrint? jobMeasurementMetaData = attrJobMeasMetaData?.Value as JobMeasurementMetaDataCmykPrint;

        return jobMeasurementMetaData;
    }
}
