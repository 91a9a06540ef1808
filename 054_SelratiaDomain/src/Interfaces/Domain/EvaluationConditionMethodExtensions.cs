using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Domain;

/// <summary>
/// Reads and writes the enum-backed fields of an evaluation condition as their typed values.
/// </summary>
public static class EvaluationConditionMethodExtensions
{
	/// <summary>
	/// A null condition or an unmapped specular value both give Wildcard.
	/// </summary>
	public static SpecularType GetSpecularType(this IEvaluationCondition evaluationCondition) =>
		evaluationCondition?.SpecularTypeEnum.ToSpecularType() ?? SpecularType.Wildcard;

	/// <summary>
	/// Unlike GetSpecularType, this method does not guard against a null condition.
	/// </summary>
	public static SpectrumAdjustmentMode GetSpectrumAdjustmentMode(this IEvaluationCondition evaluationCondition) =>
		SpectrumAdjustmentMode.GetFromEnum(evaluationCondition.SpectrumAdjustmentModeEnum);

	public static void SetSpectrumAdjustmentMode(this IEvaluationCondition evaluationCondition, SpectrumAdjustmentMode newSpectrumAdjustmentMode)
	{
		// Passing null clears the stored mode enum.
		evaluationCondition.SpectrumAdjustmentModeEnum = newSpectrumAdjustmentMode?.ModeEnum;
	}

	/// <summary>
	///    For instance for exporting of star sku
	/// </summary>
	public static StdIlluminantObserver GetStdIlluminantObserverOrNull(this IEvaluationCondition evaluationCondition)
	{
		StdIlluminantEnum? evaluationConditionStdIlluminantEnum = evaluationCondition.StdIlluminantEnum;
		StdObserverEnum? evaluationConditionStdObserverEnum = evaluationCondition.StdObserverEnum;
		// An unset or wildcard illuminant or observer cannot name a concrete combination, so null is
		// returned.
		if (evaluationConditionStdIlluminantEnum == null || evaluationConditionStdObserverEnum == null ||
		    evaluationConditionStdIlluminantEnum == StdIlluminantEnum.Wildcard ||
		    evaluationConditionStdObserverEnum == StdObserverEnum.Wildcard)
		{
			return null;
		}

		// The ! suppresses the nullable warning only; both enums are known to be set at this
		// point.
		StdIlluminant stdIlluminant = StdIlluminant.TryGetFromEnum(evaluationConditionStdIlluminantEnum!.Value);
		StdObserver stdObserver = StdObserver.FromEnum(evaluationConditionStdObserverEnum!.Value);
		if (stdIlluminant == null || stdObserver == null)
		{
			return null;
		}

		// Even when both parts are valid, the combination can still be unsupported; the TryFrom
		// method may then return null.
		return StdIlluminantObserver.TryFromIllAndObs(stdIlluminant, stdObserver);
	}
}
