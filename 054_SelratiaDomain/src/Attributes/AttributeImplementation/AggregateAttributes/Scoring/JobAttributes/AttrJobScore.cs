/*
 * Gives the job-level score by returning the value of whatever attribute type
 * JobScoringAttributeTypeOid names in the job settings; the base class finds or creates that
 * attribute in the context and throws when the setting equals this attribute's own type id.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants.Attributes;
using System;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Scoring.JobAttributes
{
    /// <summary>
    /// Attribute stores ID of the attribute used as Scoring in the Settings.
    /// </summary>
    public class AttrJobScore :
        AggregateAttributeFromSettings<AttrResultCompoundDouble>,
        IJobAttr
    {
        protected override Guid AttributeTypeOid
        {
            // Read only after the base class has checked that JobAttributeSettings exists.
            get { return ColorQualitySettings.JobAttributeSettings.JobScoringAttributeTypeOid; }
        }

        protected override string AttributeTypeOidName
        {
            get { return nameof(JobAttributeSettings.JobScoringAttributeTypeOid); }
        }
    }
}
