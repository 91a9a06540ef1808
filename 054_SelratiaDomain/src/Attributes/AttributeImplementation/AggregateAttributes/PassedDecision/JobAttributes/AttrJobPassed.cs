/*
 * Job pass result read from settings: the class only tells AggregateAttributeFromSettings which
 * attribute type OID to use, JobPassedAttributeTypeOid from the job attribute settings.
 */
using System;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobAttributes;

public class AttrJobPassed : AggregateAttributeFromSettings<AttrResultCompoundNullableBoolean>, IJobAttr
{
    protected override Guid AttributeTypeOid => ColorQualitySettings.JobAttributeSettings.JobPassedAttributeTypeOid;

    /// <summary>
    /// nameof gives the settings property name as text, not its value, for the base class to use.
    /// </summary>
    protected override string AttributeTypeOidName => nameof(ColorQualitySettings.JobAttributeSettings.JobPassedAttributeTypeOid);
}
