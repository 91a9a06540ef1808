using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Domain
{
    /// <summary>
    ///     Sane set of evaluation condition. Consider it as absolute defaults.
    ///     This is important amongst other things when computing
    ///     - the optical cues <b>refereeing</b>
    /// </summary>
    public interface IReadOnlyEvaluationCondition
    {
        /// <summary>
        /// Each getter returns the fallback value used when a condition leaves a setting open.
        /// </summary>
        StdIlluminantObserver GetStdIlluminantObserver();
        bool? GetSubtractGlossStd();
        double? GetGlossSubtractionStd();
        bool? GetSubtractGlossSample();
        double? GetGlossSubtractionSample();
        double? GetInstrumentFactor();
        double? GetInstrumentOffset();
        bool? GetApplySaunderson();
        SpectrumAdjustmentMode GetSpectrumAdjustmentMode();
        int? GetAngleSequence();
    }
}
