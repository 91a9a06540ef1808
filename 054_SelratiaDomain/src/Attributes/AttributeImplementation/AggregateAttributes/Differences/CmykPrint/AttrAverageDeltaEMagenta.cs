/*
 * Averages AttrDeltaE values, restricted to measurement-evaluation contexts whose CMYK print
 * metadata reports the primary as pure magenta; the constructor gives the base a selector that
 * chooses them.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Extensions;
using DomainDifferences = Selratia.Domain.Attributes.AttributeImplementation.Differences;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Differences.CmykPrint;

public class AttrAverageDeltaEMagenta : AggregateLimitAttributeAverage<DomainDifferences.AttrDeltaE>, IJobSequenceEvalAttr
{
    /// <summary>
    /// The selector takes AttrDeltaE attributes from JobMeasEvalAttributeContext entries only; when
    /// MetaData is null or AsCmykPrint returns null, ?? false turns the test false and that context
    /// is excluded.
    /// </summary>
    public AttrAverageDeltaEMagenta() : base(collectionAttributeContext => collectionAttributeContext
                                                                           .GetAttributes<DomainDifferences.AttrDeltaE, JobMeasEvalAttributeContext>(attributeContext =>
                                                                               attributeContext.MetaData?.AsCmykPrint()?.IsPrimaryPureMagenta() ?? false))
    {
    }
}
