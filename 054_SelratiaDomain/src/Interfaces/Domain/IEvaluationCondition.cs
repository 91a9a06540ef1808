/*
 * Settings for evaluating a measurement: illuminant, observer, gloss subtraction for standard and
 * sample, instrument factor and offset, Saunderson switch, spectrum adjustment mode, angle
 * sequence and spectrum format. A second interface adds a condition key and a display name. Most
 * settings are nullable, so an unset value can be told apart from a set one.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;

namespace Selratia.Domain.Interfaces.Domain;

public interface IEvaluationCondition : ISpecularCondition
{
    StdIlluminantEnum StdIlluminantEnum { get; set; }
    StdObserverEnum StdObserverEnum { get; set; }
    bool? SubtractGlossStd { get; set; }
    double? GlossSubtractionStd { get; set; }
    bool? SubtractGlossSample { get; set; }
    double? GlossSubtractionSample { get; set; }
    double? InstrumentFactor { get; set; }
    double? InstrumentOffset { get; set; }
    bool? ApplySaunderson { get; set; }
    SpectrumAdjustmentMode.SpectrumAdjustmentModeEnum? SpectrumAdjustmentModeEnum { get; set; }
    int? AngleSequence { get; set; }
    ColorQualitySpectrumFormat.SpectrumFormatEnum? SpectrumFormatEnum { get; set; }
}

public interface IEvaluationConditionWithConditionOidAndName : IEvaluationCondition
{
    Guid ConditionOid { get; }

    string DisplayName { get; }
}
