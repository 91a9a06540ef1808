/*
 * Converts a CustomPropertiesType into the matching CustomPropertyEntityTypeEnum value. It checks
 * the argument against each static CustomPropertiesType member in turn and returns on the first
 * match. An argument matching none of them, null included, ends in an ArgumentOutOfRangeException.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Extensions
{
    public static class CustomPropertiesTypeExtensions
    {
        /// <summary>
        /// Matching uses ReferenceEquals, so only the exact static instances listed below are
        /// recognised; any other object, even one that looks the same, reaches the throw at the
        /// end.
        /// </summary>
        public static CustomPropertyEntityTypeEnum ToCustomPropertyEntityTypeEnum(
            this CustomPropertiesType customPropertiesType)
        {
            // Each branch returns at once, so the order of checks matters only if two statics were
            // the same instance.
            if (ReferenceEquals(CustomPropertiesType.NONE, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.None;
            }

            if (ReferenceEquals(CustomPropertiesType.SAMPLE, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.Sample;
            }

            if (ReferenceEquals(CustomPropertiesType.STANDARD, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.Standard;
            }

            if (ReferenceEquals(CustomPropertiesType.SUBSTRATE, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.Substrate;
            }

            if (ReferenceEquals(CustomPropertiesType.CATALOG, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.Catalog;
            }

            if (ReferenceEquals(CustomPropertiesType.PARTNER, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.Partner;
            }

            if (ReferenceEquals(CustomPropertiesType.USER, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.User;
            }

            if (ReferenceEquals(CustomPropertiesType.BRAND, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.Brand;
            }

            if (ReferenceEquals(CustomPropertiesType.DESIGN, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.BrandSku;
            }

            if (ReferenceEquals(CustomPropertiesType.JOB, customPropertiesType))
            {
                // JOB is a third case where the names differ, mapping to QcJob.
                return CustomPropertyEntityTypeEnum.QcJob;
            }

            // CANDATA maps to the CanData kind and DESIGN to BrandSku; those names differ between
            // the two types.
            if (ReferenceEquals(CustomPropertiesType.RESULT, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.Result;
            }

            if (ReferenceEquals(CustomPropertiesType.RESULTSEQUENCE, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.ResultSequence;
            }

            if (ReferenceEquals(CustomPropertiesType.PRODUCTIONDATA, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.ProductionData;
            }

            if (ReferenceEquals(CustomPropertiesType.FOLDER, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.Folder;
            }

            if (ReferenceEquals(CustomPropertiesType.CANDATA, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.CanData;
            }

            // The mixed-case ColorQuality and Evaluation members map one-to-one to enum values of
            // the same name.
            if (ReferenceEquals(CustomPropertiesType.ColorQualityJob, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.ColorQualityJob;
            }

            if (ReferenceEquals(CustomPropertiesType.ColorQualityTarget, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.ColorQualityTarget;
            }

            if (ReferenceEquals(CustomPropertiesType.ColorQualitySample, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.ColorQualitySample;
            }
            if (ReferenceEquals(CustomPropertiesType.EvaluationJob, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.EvaluationJob;
            }

            if (ReferenceEquals(CustomPropertiesType.EvaluationTarget, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.EvaluationTarget;
            }
            // Reached for null or an unlisted instance, with the argument passed as actualValue
            // for the exception message; a new CustomPropertiesType member with no branch here
            // makes the conversion throw at runtime.
            throw new ArgumentOutOfRangeException(nameof(customPropertiesType), customPropertiesType, null);
        }
    }
}
