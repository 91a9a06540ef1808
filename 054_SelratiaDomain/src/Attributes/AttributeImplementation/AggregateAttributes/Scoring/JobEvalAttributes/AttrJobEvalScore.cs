/*
 * Gives a job evaluation's score by returning the value of the attribute type that
 * JobEvaluationScoringAttributeTypeOid names in the job settings; AttrJobAverageScoring averages
 * these scores at job level.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants.Attributes;
using System;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Scoring.JobEvalAttributes
{
    public class AttrJobEvalScore :
        AggregateAttributeFromSettings<AttrResultCompoundDouble>,
        IJobEvalAttr
    {
        protected override Guid AttributeTypeOid
        {
            get { return ColorQualitySettings.JobAttributeSettings.JobEvaluationScoringAttributeTypeOid; }
        }

        protected override string AttributeTypeOidName
        {
            // Used only in the error message raised when the setting names this attribute's own
            // type.
            get { return nameof(JobAttributeSettings.JobEvaluationScoringAttributeTypeOid); }
        }
    }
}
