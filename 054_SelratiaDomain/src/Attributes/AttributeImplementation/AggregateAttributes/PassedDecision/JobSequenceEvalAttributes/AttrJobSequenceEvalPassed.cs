/*
 * Gives the job-sequence level its passed decision by returning the value of whatever attribute
 * type the job settings name in JobSequenceEvaluationPassedAttributeTypeOid; the base class finds
 * or creates that attribute in the context and watches it.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants.Attributes;
using System;
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobSequenceEvalAttributes
{
    public class AttrJobSequenceEvalPassed : AggregateAttributeForDecision<AttrResultCompoundNullableBoolean>, IJobSequenceEvalAttr
    {
        protected override Guid AttributeTypeOid
        {
            get { return ColorQualitySettings.JobAttributeSettings.JobSequenceEvaluationPassedAttributeTypeOid; }
        }

        protected override string AttributeTypeOidName
        {
            get { return nameof(JobAttributeSettings.JobSequenceEvaluationPassedAttributeTypeOid); }
        }

        /// <summary>
        /// AllMeasurementsPassed is the only type offered, and a new list is built on each read.
        /// </summary>
        public override IList<AttributeType> SelectableAttributeTypes => new List<AttributeType>
        {
            AttributeType.AllMeasurementsPassed
        };
    }
}
