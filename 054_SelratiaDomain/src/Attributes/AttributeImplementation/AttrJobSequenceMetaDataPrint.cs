/*
 * Narrows the job sequence meta data attribute to its print form, and yields null when the meta
 * data is missing or of another kind.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Attributes.AttributeImplementation;

/// <summary>
/// Domain model of job sequence print meta data
/// </summary>
public class AttrJobSequenceMetaDataPrint : AttributeCore<JobSequenceMetaDataPrint>,
                                            IJobMeasEvalAttr
{
    protected override void InitDependencies()
    {
    }

    protected override JobSequenceMetaDataPrint? CalculateValue()
    {
        // The sequence meta data attribute is fetched from the context each time this is
        // calculated.
        AbstractJobSequenceMetaData? jobSequenceMetaData = Context.GetOrCreateAttribute<AttrJobSequenceMetaData>()?.Value;

        return jobSequenceMetaData as JobSequenceMetaDataPrint;
    }
}
