using System;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    /// <summary>
    /// Builds the default JobAttributeConfiguration (attribute oid plus its parameter object) of
    /// the attribute types that take parameters.
    /// </summary>
    public interface IJobAttributeConfigurationFactory
    {
        JobAttributeConfiguration Din99Default();

        JobAttributeConfiguration DeltaE2000Default();

        JobAttributeConfiguration AdjustedSpectrumDefault();

        JobAttributeConfiguration DeltaECmcDefault();

        JobAttributeConfiguration DeltaE94Default();

        JobAttributeConfiguration MetamerismIndexDefault();

        JobAttributeConfiguration StrengthDefault();

        JobAttributeConfiguration CostOfJobSetupDowntimeDefault();

        JobAttributeConfiguration ColorInconstancyDefault();

        JobAttributeConfiguration ColorDepthLevelDefault();

        JobAttributeConfiguration DesiredUserWavelengthsDefault();

        JobAttributeConfiguration MelaninIndexDefault();

        /// <summary>
        /// The default configuration of the attribute type with this oid; null for a type without
        /// a default.
        /// </summary>
        JobAttributeConfiguration CreateDefaultConfiguration(Guid attributeTypeOid);

        /// <summary>
        /// The default configuration of this attribute type; null for a type without a default.
        /// </summary>
        JobAttributeConfiguration CreateDefaultConfiguration(AttributeType attributeType);
    }
}
