/*
 * Sequence-evaluation aggregate attributes for CMYK print jobs. Each one passes its base a
 * selector that gathers a per-measurement attribute, AttrDeltaH or AttrDeltaE, from the
 * JobMeasEvalAttributeContext children whose metadata marks them as the pure primary of one ink.
 * The Average or Sum base class named in each declaration then combines the gathered values. The
 * classes differ only in the attribute collected, the ink tested and the base they use.
 */
using System.Collections.Generic;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.AttributeImplementation.Differences;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Extensions;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Differences.CmykPrint
{
    public class AttrAverageDeltaHMagenta : AggregateLimitAttributeAverage<AttrDeltaH>, IJobSequenceEvalAttr
    {
        public AttrAverageDeltaHMagenta()
            : base(collectionAttributeContext => collectionAttributeContext.GetAttributes<AttrDeltaH, JobMeasEvalAttributeContext>(
                attributeContext => attributeContext.MetaData?.AsCmykPrint()?.IsPrimaryPureMagenta() ?? false))
        {
        }
    }

    public class AttrAverageDeltaHYellow : AggregateLimitAttributeAverage<AttrDeltaH>, IJobSequenceEvalAttr
    {
        /// <summary>
        /// Same selection as the magenta variant, but keeping only pure yellow primaries.
        /// </summary>
        public AttrAverageDeltaHYellow()
            : base(collectionAttributeContext => collectionAttributeContext.GetAttributes<AttrDeltaH, JobMeasEvalAttributeContext>(
                attributeContext => attributeContext.MetaData?.AsCmykPrint()?.IsPrimaryPureYellow() ?? false))
        {
        }
    }

    public class AttrSumDeltaEBlack : AggregateLimitAttributeSum<AttrDeltaE>, IJobSequenceEvalAttr
    {
        /// <summary>
        /// Collects AttrDeltaE from pure black primaries; a job with no such patch gives the sum
        /// base nothing to add.
        /// </summary>
        public AttrSumDeltaEBlack()
            : base(collectionAttributeContext => collectionAttributeContext.GetAttributes<AttrDeltaE, JobMeasEvalAttributeContext>(
                attributeContext => attributeContext.MetaData?.AsCmykPrint()?.IsPrimaryPureBlack() ?? false))
        {
        }
    }

    public class AttrSumDeltaECyan : AggregateLimitAttributeSum<AttrDeltaE>, IJobSequenceEvalAttr
    {
        /// <summary>
        /// Collects AttrDeltaE from pure cyan primaries only.
        /// </summary>
        public AttrSumDeltaECyan()
            : base(collectionAttributeContext => collectionAttributeContext.GetAttributes<AttrDeltaE, JobMeasEvalAttributeContext>(
                attributeContext => attributeContext.MetaData?.AsCmykPrint()?.IsPrimaryPureCyan() ?? false))
        {
        }
    }

    public class AttrSumDeltaEMagenta : AggregateLimitAttributeSum<AttrDeltaE>, IJobSequenceEvalAttr
    {
        /// <summary>
        /// Collects AttrDeltaE from pure magenta primaries only.
        /// </summary>
        public AttrSumDeltaEMagenta()
            : base(collectionAttributeContext => collectionAttributeContext.GetAttributes<AttrDeltaE, JobMeasEvalAttributeContext>(
                attributeContext => attributeContext.MetaData?.AsCmykPrint()?.IsPrimaryPureMagenta() ?? false))
        {
        }
    }

    public class AttrSumDeltaEYellow : AggregateLimitAttributeSum<AttrDeltaE>, IJobSequenceEvalAttr
    {
        /// <summary>
        /// Collects AttrDeltaE from pure yellow primaries only.
        /// </summary>
        public AttrSumDeltaEYellow()
            : base(collectionAttributeContext => collectionAttributeContext.GetAttributes<AttrDeltaE, JobMeasEvalAttributeContext>(
                attributeContext => attributeContext.MetaData?.AsCmykPrint()?.IsPrimaryPureYellow() ?? false))
        {
        }
    }
}
