using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using System;

namespace Selratia.Domain.Attributes.LimitAttributeImplementation
{
    /// <summary>
    /// Limit attribute whose parameters are read from the job attribute settings by attribute type
    /// id.
    /// </summary>
    public abstract class LimitAttributeWithParameters<TLimit, TParam> : LimitAttribute<TLimit>
        where TLimit : class, IHasLimitIndex
        where TParam : class, IAttributeParameters
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly IJobAttributeConfigurationFactory jobAttributeConfigurationFactory;
        
        protected LimitAttributeWithParameters(IColibriLoggerSingleton logger, IJobAttributeConfigurationFactory jobAttributeConfigurationFactory)
        {
            this.logger = logger;
            this.jobAttributeConfigurationFactory = jobAttributeConfigurationFactory;
        }

        /// <summary>
        /// Attempts to retrieve parameters of the specified attribute type based on the caller's type.
        /// </summary>
        /// <param name="attributeOid">The attribute OID.</param>
        /// <returns>An instance of <see cref="TParam"/> that represents the parameters of the attribute.</returns>
        /// <exception cref="MissingAttributeParametersException">Occurs when the parameters for the attribute can not be found.</exception>
        protected TParam GetParameter(Guid attributeOid)
        {
            return GetParameter<TParam>(attributeOid);
        }

        public TParamAlt GetParameter<TParamAlt>(IAttributeCore attribute) where TParamAlt : class, IAttributeParameters
        {
            return GetParameter<TParamAlt>(AttributeType.GetAttributeTypeOid(attribute.GetType()));
        }
        
        public TParamAlt GetParameter<TParamAlt>(Guid attributeOid) where TParamAlt : class, IAttributeParameters
        {
            // Returns null without job attribute settings, so callers must handle missing
            // parameters.
            if (ColorQualitySettings?.JobAttributeSettings == null)
            {
                return null;
            }

            var configuration = ColorQualitySettings.JobAttributeSettings.GetConfiguration(attributeOid);
            if (configuration == null)
            {
                logger.Warn($"Could not find parameters for Attribute type {GetType()} with id {attributeOid}. Most probably did not exist in the template. " +
                            $"Will add default values on the fly.");

                // A configuration missing from the template is created with defaults and stored in
                // the settings, so later calls find it.
                configuration = jobAttributeConfigurationFactory.CreateDefaultConfiguration(attributeOid);
                ColorQualitySettings.JobAttributeSettings.AddConfiguration(configuration);
                if (configuration == null)
                {
                    throw new MissingAttributeParametersException($"Could not find parameters for Attribute type {GetType()} with id {attributeOid}");
                }
            }

            // Parameters of another type throw rather than returning null.
            if (!(configuration.Parameters is TParamAlt parameters))
            {
                throw new Exception($"Attribute configuration parameters not of type {typeof(TParam)}");
            }

            return parameters;
        }

        /// <summary>
        /// Attempts to retrieve parameters of type <see cref="TParam" />.
        /// </summary>
        /// <returns>An instance of <see cref="TParam"/> that is registered</returns>
        /// <exception cref="InvalidOperationException">Occurs when the type has not been registered within the <see cref="AttributeType" />  entity.</exception>
        /// <exception cref="MissingAttributeParametersException">Occurs when the parameters for the attribute can not be found.</exception>
        public TParam GetParameter()
        {
            var attributeType = AttributeType.TryGetFromParameterType<TParam>();
            if (attributeType == null)
            {
                throw new InvalidOperationException($"AttributeParameters '{typeof(TParam).Name}' are not registered for a certain AttributeType!");
            }

            return GetParameter(attributeType.AttributeOid);
        }

        public object GetParameterAsObject()
        {
            return GetParameter();
        }
    }
}
