/*
 * Validates the numeric inputs of Copy and then writes the given job-limit settings onto an
 * existing AbstractJobLimit instance in place, so the caller keeps its own object. The extra limit
 * values end up as exactly the supplied list, and the two blob fields are reset to null.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Biz.Factories.ColorQualityAggregate
{
    public static class AbstractJobLimitFactoryInternal
    {
        /// <summary>
        /// The copyTo argument is required, and an ArgumentNullException is thrown before anything
        /// changes. The three double parameters must be finite, because NaN or infinity raises an
        /// ArgumentException. Since all checks run before the first assignment, a rejected call
        /// leaves copyTo untouched.
        /// </summary>
        public static void Copy(
            AbstractJobLimit copyTo,
            AttributeType attributeType,
            double upperLimitValue,
            int aboveUpperLimitIndex,
            int belowUpperLimitIndex,
            double aboveUpperLimitScoringParameter,
            double belowUpperLimitScoringParameter,
            bool active,
            bool isAbsolute,
            CustomAttribute customAttribute,
            JobLimitExtension jobLimitExtension,
            IList<JobLimitValue> additionalLimitValues)
        {
            if (copyTo == null) throw new ArgumentNullException(nameof(copyTo));
            if (double.IsNaN(upperLimitValue) ||
                double.IsInfinity(upperLimitValue))
                throw new ArgumentException(
                    $"Not supported double value '{upperLimitValue}'.",
                    nameof(upperLimitValue));
            if (double.IsNaN(aboveUpperLimitScoringParameter) ||
                double.IsInfinity(aboveUpperLimitScoringParameter))
                throw new ArgumentException(
                    $"Not supported double value '{aboveUpperLimitScoringParameter}'.",
                    nameof(aboveUpperLimitScoringParameter));
            if (double.IsNaN(belowUpperLimitScoringParameter) ||
                double.IsInfinity(belowUpperLimitScoringParameter))
                throw new ArgumentException(
                    $"Not supported double value '{belowUpperLimitScoringParameter}'.",
                    nameof(belowUpperLimitScoringParameter));
            // A null list is treated as empty, so the clear-then-add below leaves copyTo with no
            // additional limit values instead of failing.
            if (additionalLimitValues == null) additionalLimitValues = new List<JobLimitValue>();

            // Only the attribute type's AttributeOid is stored. attributeType is dereferenced here
            // without a null check, so it must not be null.
            copyTo.AttributeTypeOid = attributeType.AttributeOid;
            copyTo.CustomAttribute = customAttribute;
            copyTo.Active = active;
            copyTo.IsAbsolute = isAbsolute;
            copyTo.UpperLimitValue = upperLimitValue;
            copyTo.AboveUpperLimitIndex = aboveUpperLimitIndex;
            copyTo.BelowUpperLimitIndex = belowUpperLimitIndex;
            copyTo.AboveUpperLimitScoringParameter = aboveUpperLimitScoringParameter;
            copyTo.BelowUpperLimitScoringParameter = belowUpperLimitScoringParameter;
            // The list is cleared before AddRange so the result replaces the earlier values rather
            // than appending to them. For example, two old values plus three new ones leave
            // exactly three.
            copyTo.AdditionalLimitValues.ClearIKnowWhatIAmDoing();
            copyTo.AdditionalLimitValues.AddRange(additionalLimitValues);
            copyTo.AdditionalLimitValuesBlob = null;
            copyTo.LimitExtension = jobLimitExtension;
            copyTo.LimitExtensionBlob = null;
        }
    }
}
