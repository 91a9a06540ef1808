/*
 * Exposes the job sequence meta data of the context in its abstract form, read through the
 * IHasJobSequenceMetaData view, with no dependencies.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Attributes.AttributeImplementation;

/// <summary>
/// Domain model of job sequence meta data
/// </summary>
public class AttrJobSequenceMetaData : AttributeCore<AbstractJobSequenceMetaData>,
                                       IJobMeasEvalAttr
{
    protected override void InitDependencies()
    {
    }

    protected override AbstractJobSequenceMetaData? CalculateValue()
    {
        AbstractJobSequenceMetaData jobSequenceMetaData = this.GetTypedContextWithCheck<IHasJobSequenceMetaData>().JobSequenceMetaData;

        return jobSequenceMetaData;
    }
}
