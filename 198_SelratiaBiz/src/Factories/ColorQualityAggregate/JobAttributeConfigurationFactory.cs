/*
 * Builds JobAttributeConfiguration objects, each pairing an attribute type oid with a boolean flag
 * and a parameter object for that attribute's formula. Most attributes have a pair of methods: the
 * Default one passes fixed values to a configurable one, which builds the parameter object and
 * calls JobAttributeConfiguration.Create. A few defaults, such as dot gain, delta TVI, density and
 * spot colour tone value, build their parameters directly and have no configurable counterpart.
 * CreateDefaultConfiguration maps an attribute type, or its Guid, to the matching Default method,
 * and logs an error and returns null when nothing matches. The injected logger is the only state,
 * and nothing needs calling in a set order.
 */
namespace Selratia.Biz.Factories.ColorQualityAggregate
{
    using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
    using Selratia.Domain.Constants;
    using Selratia.Domain.Constants.Attributes;
    using Selratia.Domain.DbEntities.ColorQualityAggregate;
    using Selratia.Domain.Interfaces.Factory;
    using Selratia.Domain.Interfaces.Services;

    using System;

    public class JobAttributeConfigurationFactory : IJobAttributeConfigurationFactory
    {
        /// <summary>
        /// Used only when CreateDefaultConfiguration finds no matching attribute type.
        /// </summary>
        private readonly IColibriLoggerSingleton log;

        /// <summary>
        /// The logger is stored without a null check, so a null logger only fails when an unmatched
        /// attribute type reaches the error log call.
        /// </summary>
        public JobAttributeConfigurationFactory(IColibriLoggerSingleton log)
        {
            this.log = log;
        }
        #region Std configs
        /// <summary>
        /// Default DIN99 weights are 1.0 for both kE and kCh.
        /// </summary>
        public JobAttributeConfiguration Din99Default()
        {
            return Din99(1.0, 1.0);
        }

        public JobAttributeConfiguration Din99(double kE, double kCh)
        {
            // Configurations built from here up to DensityDefault and SpotColorToneValueDefault
            // pass false as the flag. The lambda-user wavelength, melanin index, spectrum
            // adjustment and smartmatch ones pass true.
            return JobAttributeConfiguration.Create(AttributeType.LabCh99.AttributeOid, false, new ParametersDinE99(kE, kCh));
        }

        public JobAttributeConfiguration DeltaE2000Default()
        {
            return DeltaE2000(1.0, 1.0, 1.0);
        }

        /// <summary>
        /// Each weight goes straight into ParametersDeltaE2000; no range is checked here.
        /// </summary>
        public JobAttributeConfiguration DeltaE2000(double kL, double kC, double kH)
        {
            var formulasParameter = new ParametersDeltaE2000(kL, kC, kH);
            return JobAttributeConfiguration.Create(AttributeType.DeltaE2000Result.AttributeOid, false, formulasParameter);
        }

        /// <summary>
        /// Uses the AdjustedSpectrumOverwhite oid with mode None and flag false.
        /// SpectrumAdjustmentDefault builds the same oid and mode but with flag true.
        /// </summary>
        public JobAttributeConfiguration AdjustedSpectrumDefault()
        {
            // Gets the mode value from the None member's ModeEnum, whereas SpectrumAdjustment
            // receives the enum directly.
            var adjustedSpecParameter = new ParameterSpectrumAdjustement(SpectrumAdjustmentMode.None.ModeEnum);
            return JobAttributeConfiguration.Create(AttributeType.AdjustedSpectrumOverwhite.AttributeOid, false, adjustedSpecParameter);
        }

        public JobAttributeConfiguration DeltaECmcDefault()
        {
            return this.DeltaECmc(1.0, 1.0);
        }

        public JobAttributeConfiguration DeltaECmc(double cmcL, double cmcC)
        {
            var indexOfMetamerismParameter = new ParametersCmc(cmcL, cmcC);
            return JobAttributeConfiguration.Create(AttributeType.CmcResult.AttributeOid, false, indexOfMetamerismParameter);
        }

        public JobAttributeConfiguration DeltaE94Default()
        {
            return this.DeltaE94(1.0, 1.0, 1.0);
        }

        public JobAttributeConfiguration DeltaE94(double kL, double kC, double kH)
        {
            var deltaE94Parameter = new ParametersDeltaE94(kL, kC, kH);
            return JobAttributeConfiguration.Create(AttributeType.DeltaE94Result.AttributeOid, false, deltaE94Parameter);
        }

        public JobAttributeConfiguration MetamerismIndexDefault()
        {
            // The three illuminants come from shared constants, so changing those constants
            // changes every default metamerism configuration.
            return this.MetamerismIndex(
                Constants.DefaultMetamerismIndexIlluminant1,
                Constants.DefaultMetamerismIndexIlluminant2,
                Constants.DefaultMetamerismIndexIlluminant3);
        }

        public JobAttributeConfiguration MetamerismIndex(
            StdIlluminant stdIlluminant1,
            StdIlluminant stdIlluminant2,
            StdIlluminant stdIlluminant3)
        {
            // Only each illuminant's Enum value is kept. A null argument throws
            // NullReferenceException before any configuration is created.
            var indexOfMetamerismParameter = new ParametersIndexOfMetamerism(
                stdIlluminant1.Enum,
                stdIlluminant2.Enum,
                stdIlluminant3.Enum);
            return JobAttributeConfiguration.Create(AttributeType.MetamerismIndexResult.AttributeOid, false, indexOfMetamerismParameter);
        }

        public JobAttributeConfiguration StrengthDefault()
        {
            // Default strength uses the WavelengthRanged method, Saunderson correction on, and 550
            // as the user wavelength.
            return this.Strength(ColorStrengthMethodEnum.WavelengthRanged, true, 550);
        }

        public JobAttributeConfiguration Strength(ColorStrengthMethodEnum method, bool doSaundersonCorrection, int userWavelength)
        {
            // The constructor takes the wavelength first, then the method, then the correction
            // flag, which is a different order from this method's parameters.
            var strengthParameter = new ParametersStrengthRelated(userWavelength, method, doSaundersonCorrection);
            return JobAttributeConfiguration.Create(AttributeType.Strength.AttributeOid, false, strengthParameter);
        }

        public JobAttributeConfiguration CostOfJobSetupDowntimeDefault()
        {
            // Default cost per hour is 1.
            return this.CostOfJobSetupDowntime(1);
        }

        public JobAttributeConfiguration CostOfJobSetupDowntime(double costPerHour)
        {
            var costOfJobSetupParameter = new ParametersCostOfSetupDowntime(costPerHour);
            return JobAttributeConfiguration.Create(AttributeType.CostOfJobSetupDowntime.AttributeOid, false, costOfJobSetupParameter);
        }

        public JobAttributeConfiguration ColorInconstancyDefault()
        {
            return this.ColorInconstancy(Constants.DefaultColorInconstancyIlluminant);
        }

        public JobAttributeConfiguration ColorInconstancy(StdIlluminant stdIlluminant)
        {
            var colorInconstancyParameter = new ParameterColorInconstancy(stdIlluminant.Enum);
            return JobAttributeConfiguration.Create(AttributeType.ColorInconstancyResult.AttributeOid, false, colorInconstancyParameter);
        }

        public JobAttributeConfiguration ColorDepthLevelDefault()
        {
            // The default depth level comes from a shared constant and is stored as its enum value
            // via GetEnumValue.
            return this.ColorDepthLevel(Constants.DefaultColorDepthLevel);
        }

        public JobAttributeConfiguration ColorDepthLevel(ColorDepthLevel colorDepthLevel)
        {
            var colorDepthLevelParameter = new ParametersColorDepthLevel(colorDepthLevel.GetEnumValue());
            return JobAttributeConfiguration.Create(AttributeType.ActualColorDepthLevel.AttributeOid, false, colorDepthLevelParameter);
        }

        public JobAttributeConfiguration DesiredUserWavelengthsDefault()
        {
            // The default wavelengths form one semicolon-separated string with a trailing
            // separator. It is passed to ParametersDesiredUserWavelengths unchanged and is not
            // parsed here.
            return DesiredUserWavelengths("450;550;650;");
        }

        public JobAttributeConfiguration DesiredUserWavelengths(string userWl)
        {
            // The string is not checked here, so an empty or malformed list reaches the parameter
            // object as is.
            var desiredUserWavelengthParameter = new ParametersDesiredUserWavelengths(userWl);
            return JobAttributeConfiguration.Create(AttributeType.SpectralDataDisplayString.AttributeOid, false, desiredUserWavelengthParameter);
        }

        public JobAttributeConfiguration StrengthLambdaUserWavelengthDefault()
        {
            // 550 matches the user wavelength in StrengthDefault, so both strength attributes
            // start at the same wavelength.
            return this.StrengthLambdaUserWavelength(550);
        }

        public JobAttributeConfiguration StrengthLambdaUserWavelength(int userWavelength)
        {
            var strengthLambdaParameter = new ParametersStrengthLambdaUser(userWavelength);
            return JobAttributeConfiguration.Create(AttributeType.StrengthLambdaUserWavelength.AttributeOid, true, strengthLambdaParameter);
        }

        public JobAttributeConfiguration MelaninIndexDefault()
        {
            // Default user alpha for the melanin index is 1.0.
            return this.MelaninIndex(1.0);
        }

        public JobAttributeConfiguration MelaninIndex(double userAlpha)
        {
            var melaninIndexParameter = new ParameterMelaninIndex(userAlpha);
            return JobAttributeConfiguration.Create(AttributeType.MiResult.AttributeOid, true, melaninIndexParameter);
        }

        public JobAttributeConfiguration SpectrumAdjustmentDefault()
        {
            return this.SpectrumAdjustment(SpectrumAdjustmentMode.SpectrumAdjustmentModeEnum.None);
        }

        public JobAttributeConfiguration SpectrumAdjustment(SpectrumAdjustmentMode.SpectrumAdjustmentModeEnum spectrumAdjustmentModeEnum)
        {
            var spectrumAdjustmentParameter = new ParameterSpectrumAdjustement(spectrumAdjustmentModeEnum);
            return JobAttributeConfiguration.Create(AttributeType.AdjustedSpectrumOverwhite.AttributeOid, true, spectrumAdjustmentParameter);
        }

        public JobAttributeConfiguration SmartmatchDeltaDefault()
        {
            // Both smartmatch defaults use ENorm.
            return this.SmartmatchDelta(SmartmatchDeltaTypeEnum.ENorm);
        }

        public JobAttributeConfiguration SmartmatchDelta(SmartmatchDeltaTypeEnum smartmatchDeltaTypeEnum)
        {
            var smartmatchParameter = new ParametersSmartmatchDelta(smartmatchDeltaTypeEnum);
            return JobAttributeConfiguration.Create(AttributeType.SmartmatchResult.AttributeOid, true, smartmatchParameter);
        }

        public JobAttributeConfiguration SmartmatchUndertoneDeltaDefault()
        {
            return this.SmartmatchUndertoneDelta(SmartmatchDeltaTypeEnum.ENorm);
        }

        public JobAttributeConfiguration SmartmatchUndertoneDelta(SmartmatchDeltaTypeEnum smartmatchUndertoneDeltaTypeEnum)
        {
            var smartmatchUndertoneDeltaParameter = new ParametersSmartmatchUndertoneDelta(smartmatchUndertoneDeltaTypeEnum);
            return JobAttributeConfiguration.Create(AttributeType.SmartmatchUndertoneResult.AttributeOid, true, smartmatchUndertoneDeltaParameter);
        }

        public JobAttributeConfiguration DotGainDefault()
        {
            // Dot gain defaults to the "StatusT" string with the boolean set to true; these are
            // the only values this factory sets for it.
            var dotGainParameter = new ParametersDotGain("StatusT", true);
            return JobAttributeConfiguration.Create(AttributeType.ToneValueIncreaseResult.AttributeOid, false, dotGainParameter);
        }

        public JobAttributeConfiguration DeltaTviDefault()
        {
            var deltaTviParameter = new ParameterDeltaTvi(ParameterDeltaTvi.DeltaReferenceEnum.Cie);
            return JobAttributeConfiguration.Create(AttributeType.DeltaToneValueIncrease.AttributeOid, false, deltaTviParameter);
        }

        public JobAttributeConfiguration DeltaDensityDefault()
        {
            // Delta density and the lambda-max variant both default to the D65 reference, each
            // from its own parameter class's enum.
            var deltaDensityParameter = new ParameterDeltaDensity(ParameterDeltaDensity.DensityReferenceEnum.D65);
            return JobAttributeConfiguration.Create(AttributeType.DeltaDensity.AttributeOid, false, deltaDensityParameter);
        }

        public JobAttributeConfiguration DeltaDensityLambdaMaxDefault()
        {
            var deltaDensityParameter = new ParameterDeltaDensityLambdaMax(ParameterDeltaDensityLambdaMax.DensityReferenceEnum.D65);
            return JobAttributeConfiguration.Create(AttributeType.DeltaDensityLambdaMax.AttributeOid, false, deltaDensityParameter);
        }

        public JobAttributeConfiguration DensityDefault()
        {
            var densityParameter = new ParameterDensity(ParameterDensity.DensityTypeEnum.StatusTAbsolute);
            return JobAttributeConfiguration.Create(AttributeType.Density.AttributeOid, false, densityParameter);
        }

        public JobAttributeConfiguration SpotColorToneValueDefault()
        {
            var sctvParameter = new ParameterSctv();
            return JobAttributeConfiguration.Create(AttributeType.SpotColorToneValue.AttributeOid, false, sctvParameter);
        }

        #endregion

        /// <summary>
        /// The Guid is resolved through AttributeType.GetAttributeType. If that lookup yields null,
        /// the overload below throws ArgumentNullException rather than logging.
        /// </summary>
        public JobAttributeConfiguration CreateDefaultConfiguration(Guid attributeTypeOid)
        {
            var attributeType = AttributeType.GetAttributeType(attributeTypeOid);
            return this.CreateDefaultConfiguration(attributeType);
        }

        /// <summary>
        /// Checks the type against a chain of comparisons in order and returns the first match's
        /// default. Types with no branch fall through to the error log and a null result.
        /// </summary>
        public JobAttributeConfiguration CreateDefaultConfiguration(AttributeType attributeType)
        {
            if (attributeType == null)
            {
                throw new ArgumentNullException(nameof(attributeType));
            }

            // Example: passing AttributeType.LabCh99 returns Din99Default, which is a LabCh99
            // configuration with weights 1.0 and 1.0 and flag false.
            if (attributeType == AttributeType.LabCh99)
            {
                return this.Din99Default();
            }
            if (attributeType == AttributeType.DeltaE2000Result)
            {
                return this.DeltaE2000Default();
            }
            // AdjustedSpectrumOverwhite is answered here by AdjustedSpectrumDefault, whose flag is
            // false.
            if (attributeType == AttributeType.AdjustedSpectrumOverwhite)
            {
                return this.AdjustedSpectrumDefault();
            }
            if (attributeType == AttributeType.CmcResult)
            {
                return this.DeltaECmcDefault();
            }
            if (attributeType == AttributeType.DeltaE94Result)
            {
                return this.DeltaE94Default();
            }
            if (attributeType == AttributeType.MetamerismIndexResult)
            {
                return this.MetamerismIndexDefault();
            }
            if (attributeType == AttributeType.Strength)
            {
                return this.StrengthDefault();
            }
            if (attributeType == AttributeType.CostOfJobSetupDowntime)
            {
                return this.CostOfJobSetupDowntimeDefault();
            }
            if (attributeType == AttributeType.ColorInconstancyResult)
            {
                return this.ColorInconstancyDefault();
            }
            if (attributeType == AttributeType.ActualColorDepthLevel)
            {
                return this.ColorDepthLevelDefault();
            }
            if (attributeType == AttributeType.SpectralDataDisplayString)
            {
                return this.DesiredUserWavelengthsDefault();
            }
            if (attributeType == AttributeType.ToneValueIncreaseResult)
            {
                return this.DotGainDefault();
            }
            if (attributeType == AttributeType.DeltaToneValueIncrease)
            {
                return this.DeltaTviDefault();
            }
            if (attributeType == AttributeType.StrengthLambdaUserWavelength)
            {
                return this.StrengthLambdaUserWavelengthDefault();
            }
            // DensityDinCmyk is given the delta-density default, so the returned configuration
            // carries the DeltaDensity oid rather than the DensityDinCmyk oid.
            if (attributeType == AttributeType.DensityDinCmyk)
            {
                return this.DeltaDensityDefault();
            }
            if (attributeType == AttributeType.DeltaDensity)
            {
                return this.DeltaDensityDefault();
            }
            if (attributeType == AttributeType.DeltaDensityLambdaMax)
            {
                return this.DeltaDensityLambdaMaxDefault();
            }
            if (attributeType == AttributeType.Density)
            {
                return this.DensityDefault();
            }
            if (attributeType == AttributeType.SpotColorToneValue)
            {
                return this.SpotColorToneValueDefault();
            }
            if (attributeType == AttributeType.MiResult)
            {
                return this.MelaninIndexDefault();
            }
            if (attributeType == AttributeType.AdjustedSpectrumOverwhite)
            {
                return this.SpectrumAdjustmentDefault();
            }
            if (attributeType == AttributeType.SmartmatchResult)
            {
                return this.SmartmatchDeltaDefault();
            }
            if (attributeType == AttributeType.SmartmatchUndertoneResult)
            {
                return this.SmartmatchUndertoneDeltaDefault();
            }

            // The type appears in the log through its string form. Callers must handle the null
            // return, because no exception is raised for unmatched types.
            this.log.ErrorFormat("Could not create default configuration for attribute type='{0}'", attributeType);
            return null;
        }
    }
}
