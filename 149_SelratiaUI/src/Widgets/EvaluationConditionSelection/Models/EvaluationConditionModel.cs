/*
 * Holds one mutable set of evaluation-condition settings. It satisfies both IEvaluationCondition
 * and ISpecularCondition. The thirteen properties are filled in one of two ways.
 * SetWildcardEvaluation resets them to a wildcard state. Set overwrites all thirteen with the
 * values of another IEvaluationCondition.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Ui.Widgets.EvaluationConditionSelection.Models;

public class EvaluationConditionModel : IEvaluationCondition, ISpecularCondition
{
    public ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum SpecularTypeEnum { get; set; }
    public StdIlluminantEnum StdIlluminantEnum { get; set; }
    public StdObserverEnum StdObserverEnum { get; set; }
    public bool? SubtractGlossStd { get; set; }
    public double? GlossSubtractionStd { get; set; }
    public bool? SubtractGlossSample { get; set; }
    public double? GlossSubtractionSample { get; set; }
    public double? InstrumentFactor { get; set; }
    public double? InstrumentOffset { get; set; }
    public bool? ApplySaunderson { get; set; }
    public SpectrumAdjustmentMode.SpectrumAdjustmentModeEnum? SpectrumAdjustmentModeEnum { get; set; }
    public int? AngleSequence { get; set; }
    public ColorQualitySpectrumFormat.SpectrumFormatEnum? SpectrumFormatEnum { get; set; }

    /// <summary>
    /// The three non-nullable enums cannot be cleared. Illuminant and observer therefore become
    /// Wildcard, and SpecularTypeEnum becomes Na. SpectrumFormatEnum is nullable, but it is also
    /// set to Wildcard rather than null. The other nine nullable settings are cleared to null.
    /// </summary>
    public void SetWildcardEvaluation()
    {
        this.StdIlluminantEnum = StdIlluminantEnum.Wildcard;
        this.StdObserverEnum = StdObserverEnum.Wildcard;
        this.SpectrumFormatEnum = ColorQualitySpectrumFormat.SpectrumFormatEnum.Wildcard;
        this.SpectrumAdjustmentModeEnum = null;
        this.SpecularTypeEnum = ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum.Na;
        this.SubtractGlossStd = null;
        this.GlossSubtractionStd = null;
        this.SubtractGlossSample = null;
        this.GlossSubtractionSample = null;
        this.InstrumentFactor = null;
        this.InstrumentOffset = null;
        this.ApplySaunderson = null;
        this.AngleSequence = null;
    }

    /// <summary>
    /// Copies the values field by field, so existing holders of this instance see the new values.
    /// Every property is a value type or a nullable value type, so no state stays shared with the
    /// source. A null argument throws NullReferenceException on the first read.
    /// </summary>
    public void Set(IEvaluationCondition conditionModel)
    {
        this.SpecularTypeEnum = conditionModel.SpecularTypeEnum;
        this.StdIlluminantEnum = conditionModel.StdIlluminantEnum;
        this.StdObserverEnum = conditionModel.StdObserverEnum;
        this.SubtractGlossStd = conditionModel.SubtractGlossStd;
        this.GlossSubtractionStd = conditionModel.GlossSubtractionStd;
        this.SubtractGlossSample = conditionModel.SubtractGlossSample;
        this.GlossSubtractionSample = conditionModel.GlossSubtractionSample;
        this.InstrumentFactor = conditionModel.InstrumentFactor;
        this.InstrumentOffset = conditionModel.InstrumentOffset;
        this.ApplySaunderson = conditionModel.ApplySaunderson;
        this.SpectrumAdjustmentModeEnum = conditionModel.SpectrumAdjustmentModeEnum;
        this.AngleSequence = conditionModel.AngleSequence;
        this.SpectrumFormatEnum = conditionModel.SpectrumFormatEnum;
    }
}
