using Selratia.Domain.Attributes.AttributeImplementation.Differences;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Extensions;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;


/// <summary>
/// Calculates the mean of a select collection of <see cref="AttrWeightedDeltaCh"/>.
/// </summary>
public class AttrAverageWeightedDeltaCh : AggregateLimitAttributeAverage<AttrWeightedDeltaCh>, IJobSequenceEvalAttr
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AttrAverageWeightedDeltaCh"/> class.
    /// </summary>
    public AttrAverageWeightedDeltaCh()
        : base(collectionAttributeContext => collectionAttributeContext
            .GetAttributes<AttrWeightedDeltaCh, JobMeasEvalAttributeContext>(
                attributeContext => attributeContext.MetaData?.AsCmykPrint()?.Classification 
                                    == PrintMeasurementClassification.Primary))
    {
    }
}
