/*
 * Decides whether a test evaluation condition matches a filter condition. It compares the
 * illuminant, observer, angle sequence, gloss-subtraction settings, instrument factor and offset,
 * and spectrum adjustment mode, and returns false at the first difference it finds.
 */
using System.Collections.Generic;

using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Domain;

using Selratia.Framework;

namespace Selratia.Produce.Cq.Integration.Extensions;

/// <summary>
/// Provides extension methods for evaluation condition filtering.
/// </summary>
public static class ClassicalLimitsConditionExtensions
{
    /// <summary>
    /// Checks if the evaluation condition fits a filter condition.
    /// </summary>
    public static bool FitsClassicalLimitFilter(this IEvaluationCondition testCondition, IEvaluationCondition filterCondition)
    {
        // Illuminant, observer and angle sequence must be exactly equal, and any difference
        // rejects the test condition at once.
        if (filterCondition.StdIlluminantEnum != testCondition.StdIlluminantEnum) return false;
        if (filterCondition.StdObserverEnum != testCondition.StdObserverEnum) return false;
        if (filterCondition.AngleSequence != testCondition.AngleSequence) return false;

        // A null subtract flag counts as false, so null and false match. Once the flags are equal,
        // the gloss values are compared only when both sides have subtraction enabled.
        if (filterCondition.SubtractGlossStd.GetValueOrDefault() != testCondition.SubtractGlossStd.GetValueOrDefault()) return false;
        if (filterCondition.SubtractGlossStd == true)
        {
            if (filterCondition.GlossSubtractionStd.GetValueOrDefault().NotEqual(testCondition.GlossSubtractionStd.GetValueOrDefault())) 
                return false;
        }

        if (filterCondition.SubtractGlossSample.GetValueOrDefault() != testCondition.SubtractGlossSample.GetValueOrDefault()) return false;
        if (filterCondition.SubtractGlossSample == true)
        {
            if (filterCondition.GlossSubtractionSample.GetValueOrDefault().NotEqual(testCondition.GlossSubtractionSample.GetValueOrDefault())) 
                return false;
        }

        // A missing factor counts as 1 and a missing offset as 0. For example, a null factor on
        // one side matches an explicit 1.0 on the other.
        if (filterCondition.InstrumentFactor.GetValueOrDefault(1d).NotEqual(testCondition.InstrumentFactor.GetValueOrDefault(1d))) return false;
        if (filterCondition.InstrumentOffset.GetValueOrDefault().NotEqual(testCondition.InstrumentOffset.GetValueOrDefault())) return false;

        // A missing adjustment mode on either side is treated as None before the two are compared.
        if ((filterCondition.GetSpectrumAdjustmentMode() ?? SpectrumAdjustmentMode.None) !=
            (testCondition.GetSpectrumAdjustmentMode() ?? SpectrumAdjustmentMode.None)) return false;

        return true;
    }
}
