/*
 * Matches evaluation conditions against filters and copies evaluation settings from one condition
 * to another. FitsEvaluationFilter treats a filter with every checked setting unset as matching
 * anything. Otherwise it compares the filter and test settings one by one, putting defaults in
 * place of nulls, and rejects on the first mismatch. The StdIlluminant, StdObserver and
 * SpectrumFormat helpers turn stored enums into constant objects. GetStdIlluminantObserver
 * combines the first two, and both the filter and EvaluationDisplayString rely on it.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Extensions
{
    /// <summary>
    /// Extensions methods belonging to <see cref="IEvaluationCondition"/>.
    /// </summary>
    public static class EvaluationConditionExtension
    {
        /// <summary>
        /// Tells whether <see cref="IEvaluationCondition"/> <paramref name="testCondition"/> fits filter condition <paramref name="filterCondition"/>.
        /// </summary>
        /// <param name="testCondition"></param>
        /// <param name="filterCondition"></param>
        /// <returns>True if test condition fits filter.</returns>
        public static bool FitsEvaluationFilter(this IEvaluationCondition testCondition, IEvaluationCondition filterCondition)
        {
            // A wildcard filter accepts every test condition, so none of the settings below are
            // looked at.
            if (filterCondition.IsWildcardEvaluation())
            {
                return true;
            }

            // Both variables hold combined illuminant/observer pairs. No wildcard case applies
            // here, so the two pairs must compare equal.
            var ill = testCondition.GetStdIlluminantObserver();
            var obs = filterCondition.GetStdIlluminantObserver();
            if (ill != obs)
            {
                return false;
            }

            // A wildcard angle sequence on the filter accepts any test sequence; otherwise the two
            // must be equal.
            if (!Constants.Constants.IsAngleSequenceWildcard(filterCondition.AngleSequence))
            {
                if (filterCondition.AngleSequence != testCondition.AngleSequence)
                {
                    return false;
                }
            }

            // Null counts as false on both sides, not as a wildcard: a filter with ApplySaunderson
            // null accepts a test with false or null but rejects one with true.
            if ((filterCondition.ApplySaunderson ?? false) != (testCondition.ApplySaunderson ?? false))
            {
                return false;
            }

            if ((filterCondition.SubtractGlossStd ?? false) != (testCondition.SubtractGlossStd ?? false))
            {
                return false;
            }

            // Null gloss subtraction amounts become 4 on both sides before comparing, so a null
            // filter value matches a test value of 4.
            if (!(filterCondition.GlossSubtractionStd ?? 4).Equal(testCondition.GlossSubtractionStd ?? 4))
            {
                return false;
            }

            if ((filterCondition.SubtractGlossSample ?? false) != (testCondition.SubtractGlossSample ?? false))
            {
                return false;
            }

            if (!(filterCondition.GlossSubtractionSample ?? 4)
                    .Equal(testCondition.GlossSubtractionSample ?? 4))
            {
                return false;
            }

            // A null factor counts as 1 and a null offset as 0, so null matches an explicit 1 or
            // 0.
            if (!(filterCondition.InstrumentFactor ?? 1).Equal(testCondition.InstrumentFactor ?? 1))
            {
                return false;
            }

            if (!(filterCondition.InstrumentOffset ?? 0).Equal(testCondition.InstrumentOffset ?? 0))
            {
                return false;
            }

            // This variable holds the filter's format; null on either side becomes Wildcard.
            var testConditionSpectrumFormat = filterCondition.SpectrumFormatEnum ?? ColorQualitySpectrumFormat.Wildcard.Enum;

            var spectrumFormat = testCondition.SpectrumFormatEnum ?? ColorQualitySpectrumFormat.Wildcard.Enum;
            // Only a filter with a set, non-wildcard format restricts matches; when the filter is
            // set and the test is null, the test becomes Wildcard and is rejected.
            if (testConditionSpectrumFormat != ColorQualitySpectrumFormat.SpectrumFormatEnum.Wildcard && testConditionSpectrumFormat != spectrumFormat)
            {
                return false;
            }

            SpecularType specularType = filterCondition.GetSpecularType();
            SpecularType specularTypeOfCondition = testCondition.GetSpecularType();
            // The filter's specular type decides through CanAccept, so swapping filter and test
            // can change the result.
            if (!specularType.CanAccept(specularTypeOfCondition))
            {
                return false;
            }
            // The adjustment mode must match exactly, with no wildcard handling.
            if (filterCondition.GetSpectrumAdjustmentMode() != testCondition.GetSpectrumAdjustmentMode())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Takes over properties defined in toTakeOverCondition to condition.
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="toTakeOverCondition"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public static void TakeOverEvaluations(
            this IEvaluationCondition condition,
            IEvaluationCondition toTakeOverCondition)
        {
            // Both arguments are checked before any write, so a null argument leaves condition
            // unchanged.
            if (condition == null)
            {
                throw new ArgumentNullException(nameof(condition));
            }

            if (toTakeOverCondition == null)
            {
                throw new ArgumentNullException(nameof(toTakeOverCondition));
            }

            // Specular settings are copied first through their own helper. The plain assignments
            // that follow copy nulls too, so an unset value in the source clears the target's
            // value.
            condition.TakeOverSpecularCondition(toTakeOverCondition);
            condition.StdIlluminantEnum = toTakeOverCondition.StdIlluminantEnum;
            condition.StdObserverEnum = toTakeOverCondition.StdObserverEnum;
            condition.SubtractGlossStd = toTakeOverCondition.SubtractGlossStd;
            condition.GlossSubtractionStd = toTakeOverCondition.GlossSubtractionStd;
            condition.SubtractGlossSample = toTakeOverCondition.SubtractGlossSample;
            condition.GlossSubtractionSample = toTakeOverCondition.GlossSubtractionSample;
            condition.InstrumentFactor = toTakeOverCondition.InstrumentFactor;
            condition.InstrumentOffset = toTakeOverCondition.InstrumentOffset;
            condition.ApplySaunderson = toTakeOverCondition.ApplySaunderson;
            condition.SpectrumAdjustmentModeEnum = toTakeOverCondition.SpectrumAdjustmentModeEnum;
            condition.AngleSequence = toTakeOverCondition.AngleSequence;
            condition.SpectrumFormatEnum = toTakeOverCondition.SpectrumFormatEnum;
            condition.SpectrumAdjustmentModeEnum = toTakeOverCondition.SpectrumAdjustmentModeEnum;
        }

        public static ColorQualitySpectrumFormat SpectrumFormat(this IEvaluationCondition evaluationCondition)
        {
            return ColorQualitySpectrumFormat.GetSpectrumFormatByEnum(evaluationCondition.SpectrumFormatEnum);
        }

        /// <summary>
        /// Qualified as Constants.StdIlluminant because, inside this class, the bare name would
        /// resolve to this method.
        /// </summary>
        public static StdIlluminant StdIlluminant(this IEvaluationCondition evaluationCondition)
        {
            return Constants.StdIlluminant.TryGetFromEnum(evaluationCondition.StdIlluminantEnum);
        }

        public static StdObserver StdObserver(this IEvaluationCondition evaluationCondition)
        {
            return Constants.StdObserver.FromEnum(evaluationCondition.StdObserverEnum);
        }

        /// <summary>
        /// Builds the pair from the two helpers above; FitsEvaluationFilter and
        /// EvaluationDisplayString both use it.
        /// </summary>
        public static StdIlluminantObserver GetStdIlluminantObserver(this IEvaluationCondition evaluationCondition)
        {
            // null values returned if one of them is wildcard.
            return StdIlluminantObserver.TryFromIllAndObs(StdIlluminant(evaluationCondition), StdObserver(evaluationCondition));
        }

        public static string EvaluationDisplayString(this IEvaluationCondition evaluationCondition)
        {
            // Values are joined with '|' in a fixed order, and null values become empty text,
            // producing segments such as "||".
            return $"{GetStdIlluminantObserver(evaluationCondition)}|{evaluationCondition.AngleSequence}|{evaluationCondition.InstrumentFactor}|{evaluationCondition.InstrumentOffset}|" +
                   $"{evaluationCondition.ApplySaunderson}|{evaluationCondition.SubtractGlossStd}|{evaluationCondition.GlossSubtractionStd}|{evaluationCondition.SubtractGlossSample}|" +
                   $"{evaluationCondition.GlossSubtractionSample}|{evaluationCondition.GetSpectrumAdjustmentMode()}|" +
                   $"{evaluationCondition.SpectrumFormat()}|{evaluationCondition.GetSpecularType()}";
        }

        public static bool IsWildcardEvaluation(this IEvaluationCondition testCondition)
        {
            // Counts as a wildcard only when every listed setting is unset and the specular type
            // is Na. The gloss subtraction amounts and the spectrum format are not checked, so a
            // filter with only those set still matches everything.
            return testCondition.GetStdIlluminantObserverOrNull() == null &&
                   testCondition.SpecularTypeEnum == ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum.Na &&
                   testCondition.ApplySaunderson == null &&
                   testCondition.SubtractGlossStd == null &&
                   testCondition.SubtractGlossSample == null &&
                   testCondition.InstrumentFactor == null &&
                   testCondition.InstrumentOffset == null &&
                   testCondition.AngleSequence == null &&
                   testCondition.SpectrumAdjustmentModeEnum == null;
        }
    }
}
