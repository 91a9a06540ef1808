/*
 * Creates column UI models and fills in a readable description of each attribute's parameter set.
 * Initialize must run before Create, which otherwise throws. For each item the factory finds the
 * attribute that owns the parameters (the parent attribute when there is one), reads its
 * configuration from the job settings or creates a default one, and formats its parameters. Only
 * the two metamerism index attributes and a fixed set of other attribute types get a description;
 * all other attributes get an empty string.
 */
using System;
using System.Globalization;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Widgets.AttributeSelection.Models
{
	public class AttributeSelectionColumnItemUiModelFactory
	{
		private readonly IJobAttributeConfigurationFactory jobAttributeConfigurationFactory;
		private readonly IColibriLoggerSingleton logger;
		/// <summary>
		/// Set by Initialize; a second call replaces it, and later Create calls use the newest
		/// settings.
		/// </summary>
		private JobAttributeSettings jobAttributeSettings;

		public AttributeSelectionColumnItemUiModelFactory(IJobAttributeConfigurationFactory jobAttributeConfigurationFactory, IColibriLoggerSingleton logger)
		{
			this.jobAttributeConfigurationFactory = jobAttributeConfigurationFactory;
			this.logger = logger;
		}

		public void Initialize(JobAttributeSettings initJobAttributeSettings)
		{
			jobAttributeSettings = initJobAttributeSettings;
		}

		public AttributeSelectionColumnItemUiModel Create(IAttributeSelectionColumnItem attributeSelectionColumnItem)
		{
			// Guards against use before Initialize.
			if (jobAttributeSettings == null)
			{
				throw new Exception("AttributeSelectionColumnItemUiModelFactory was not initialized");
			}


			var attributeType = attributeSelectionColumnItem.GetAttributeType();

			// Computed before the model is built so it can be set in the object initializer.
			var parameterSetDescription = GetParameterSetDescription(attributeType);


			return new AttributeSelectionColumnItemUiModel(attributeSelectionColumnItem)
				   {
					   ParameterDescription = parameterSetDescription
				   };
		}

		/// <summary>
		/// Returns an empty string when the attribute carries no parameters; for a listed type it
		/// may return null when the configuration has no Parameters.
		/// </summary>
		private string GetParameterSetDescription(IAttributeType attributeType)
		{
			// Only the concrete AttributeType exposes the parameter type and parent used below.
			var attributeTypeWithParameter = attributeType as AttributeType;
			if (attributeTypeWithParameter == null)
			{
				return "";
			}

			// An attribute without its own parameter type still counts when its parent has one;
			// only when neither has one does it get an empty string.
			if (attributeTypeWithParameter.ParameterType == null)
			{
				if (attributeTypeWithParameter.ParameterParentAttributeType?.ParameterType == null)
				{
					return "";
				}
			}

			// The parent's oid is preferred whenever a parent exists; for example, an attribute
			// with a parent reads the parent's configuration, not its own.
			var queriedAttributeType = attributeTypeWithParameter.ParameterParentAttributeType?.AttributeOid ?? attributeTypeWithParameter.AttributeOid;
			var attributeConfig = jobAttributeSettings?.GetConfiguration(queriedAttributeType);
			// A missing configuration is logged and replaced by a default one, so a description
			// can still be built.
			if (attributeConfig == null)
			{
				logger.Info("We could not get attribute settings and will create new settings.");
				attributeConfig = jobAttributeConfigurationFactory.CreateDefaultConfiguration(queriedAttributeType);
			}

			var parameters = attributeConfig?.Parameters;
			// Each metamerism index attribute is formatted with its own illuminant label in the
			// current culture.
			if (attributeType == AttributeType.MetamerismIndex1)
			{
				return parameters?.ToReadableContent(LiteralsResx.StdIlluminantOne0, CultureInfo.CurrentCulture);
			}

			if (attributeType == AttributeType.MetamerismIndex2)
			{
				return parameters?.ToReadableContent(LiteralsResx.StdIlluminantTwo1, CultureInfo.CurrentCulture);
			}

			// These attributes use the parameters' default readable form with no label.
			if (attributeType == AttributeType.DeltaE2000DeltaE
				|| attributeType == AttributeType.DeltaE99DeltaE
				|| attributeType == AttributeType.DeltaE94DeltaE
				|| attributeType == AttributeType.DeltaECmc
				|| attributeType == AttributeType.StrengthLambdaUserWavelength
				|| attributeType == AttributeType.ToneValueIncrease
				|| attributeType == AttributeType.DeltaToneValueIncrease
				|| attributeType == AttributeType.AdjustedSpectrumOverwhite)
			{
				return parameters?.ToReadableContent();
			}


			// Attributes not matched above get no description even when they have parameters.
			return string.Empty;
		}
	}
}
