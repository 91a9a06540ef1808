/*
 * Averages AttrDeltaH rather than AttrDeltaE values, restricted to measurement-evaluation contexts
 * whose CMYK print metadata reports the primary as pure black, through a selector given to the
 * base.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Extensions;
using DomainDifferences = Selratia.Domain.Attributes.AttributeImplementation.Differences;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Differences.CmykPrint;

public class AttrAverageDeltaHBlack : AggregateLimitAttributeAverage<DomainDifferences.AttrDeltaH>, IJobSequenceEvalAttr
{
    /// <summary>
    /// The selector reads AttrDeltaH attributes from JobMeasEvalAttributeContext entries only; null
    /// MetaData or a null AsCmykPrint result makes the test false through ?? false, so the context
    /// is skipped.
    /// </summary>
    public AttrAverageDeltaHBlack() : base(collectionAttributeContext => collectionAttributeContext
                                                                         .GetAttributes<DomainDifferences.AttrDeltaH, JobMeasEvalAttributeContext>(attributeContext =>
                                                                             attributeContext.MetaData?.AsCmykPrint()?.IsPrimaryPureBlack() ?? false))
    {
    }
}
