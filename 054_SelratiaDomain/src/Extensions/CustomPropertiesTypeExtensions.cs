using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Extensions
{
    public static class CustomPropertiesTypeExtensions
    {
        public static CustomPropertyEntityTypeEnum ToCustomPropertyEntityTypeEnum(
            this CustomPropertiesType customPropertiesType)
        {
            // Matching is by reference, so only the predefined static instances map; an equal but
            // separate instance falls through to the exception.
            if (ReferenceEquals(CustomPropertiesType.NONE, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.NONE;
            }

            if (ReferenceEquals(CustomPropertiesType.SAMPLE, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.SAMPLE;
            }

            if (ReferenceEquals(CustomPropertiesType.STANDARD, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.STANDARD;
            }

            if (ReferenceEquals(CustomPropertiesType.SUBSTRATE, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.SUBSTRATE;
            }

            if (ReferenceEquals(CustomPropertiesType.CATALOG, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.CATALOG;
            }

            if (ReferenceEquals(CustomPropertiesType.PARTNER, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.PARTNER;
            }

            if (ReferenceEquals(CustomPropertiesType.USER, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.USER;
            }

            if (ReferenceEquals(CustomPropertiesType.BRAND, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.BRAND;
            }

            if (ReferenceEquals(CustomPropertiesType.DESIGN, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.DESIGN;
            }

            if (ReferenceEquals(CustomPropertiesType.JOB, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.JOB;
            }

            // Result and result-sequence kinds map to the batch-result entity kinds, and CANDATA
            // maps to the can-test-info kind; those names differ on purpose between the two types.
            if (ReferenceEquals(CustomPropertiesType.RESULT, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.BATCH_RESULT;
            }

            if (ReferenceEquals(CustomPropertiesType.RESULTSEQUENCE, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.BATCH_RESULT_SEQUENCE;
            }

            if (ReferenceEquals(CustomPropertiesType.PRODUCTIONDATA, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.PRODUCTION_DATA;
            }

            if (ReferenceEquals(CustomPropertiesType.FOLDER, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.FOLDER;
            }

            if (ReferenceEquals(CustomPropertiesType.CANDATA, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.CAN_TEST_INFO;
            }

            if (ReferenceEquals(CustomPropertiesType.ColorQualityJob, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.Selratia_ColorQuality_Job;
            }

            if (ReferenceEquals(CustomPropertiesType.ColorQualityTarget, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.Selratia_ColorQuality_Target;
            }

            if (ReferenceEquals(CustomPropertiesType.ColorQualitySample, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.Selratia_ColorQuality_Sample;
            }
            if (ReferenceEquals(CustomPropertiesType.EvaluationJob, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.Selratia_Evaluation_Job;
            }

            if (ReferenceEquals(CustomPropertiesType.EvaluationTarget, customPropertiesType))
            {
                return CustomPropertyEntityTypeEnum.Selratia_Evaluation_Target;
            }
            // Every kind not listed above, including null, throws, so a new kind needs its own
            // branch here.
            throw new ArgumentOutOfRangeException(nameof(customPropertiesType), customPropertiesType, null);
        }
    }
}
