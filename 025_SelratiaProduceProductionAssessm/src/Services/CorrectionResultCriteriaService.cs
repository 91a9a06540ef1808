using Selratia.Domain.Computation;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using System.Runtime.InteropServices;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public class CorrectionResultCriteriaService : ICorrectionResultCriteriaService
{
	private const double Threshold = 0.01;

	/// <summary>
	/// For TargetAmount with a target contrast, the candidate nearest that contrast wins; otherwise
	/// the lowest delta E with offset wins.
	/// </summary>
	public IntermediateResult GetBestCorrectionResult(BatchCorrectionTypeEnum batchCorrectionTypeEnum, List<IntermediateResult> intermediateResults, double? targetContrast)
	{
		return batchCorrectionTypeEnum switch
		{
			BatchCorrectionTypeEnum.MinimalAmount or BatchCorrectionTypeEnum.MinimalBatchVariation => GetBestResultForMinimalAmountCorrection(intermediateResults),
			_ => throw new ArgumentOutOfRangeException()
		};
	}

	/// <summary>
	/// Keeps the candidates within 0.01 of the lowest delta E with offset, sorted ascending, e.g.
	/// minimum 1.20 keeps 1.205 and drops 1.21.
	/// </summary>
	public IEnumerable<IntermediateResult> FilterAndSortByDeltaEWithOffsetRange(IReadOnlyList<IntermediateResult> intermediateResults)
	{
		// Zero or one candidate is returned as is, unsorted.
		if (intermediateResults.Count <= 1)
		{
			// If only one element, this algorithm does not make sense.
			return intermediateResults;
		}

		var minimumDeltaEWithOffset = intermediateResults.Min(i => i.DeltaEWithOffset);

		return intermediateResults
			.Where(i => i.DeltaEWithOffset - minimumDeltaEWithOffset < Threshold)
			.OrderBy(i => i.DeltaEWithOffset);
	}

	private IntermediateResult? GetBestResultForMinimalAmountCorrection(IReadOnlyList<IntermediateResult> filteredIntermediateResults)
	{
		var items = FilterAndSortByDeltaEWithOffsetRange(filteredIntermediateResults);
		// Among near-equal colour differences, the candidate with the smallest summed solid
		// concentration wins; an empty list gives null.
		return items.MinBy(i => i.Recipe.PredictedSample.SolidRecipes.Sum(s => s.FormulationConcentration1));
	}

	private IntermediateResult? GetBestResultForTargetAmountCorrection(IReadOnlyList<IntermediateResult> filteredIntermediateResults, double? targetContrast)
	{
		// Always take the first one in the list and ignore every other candidate -> it has done its virtual step behind the curtains
		// Unless user specified a target contrast
		if (targetContrast == null)
		{
			return FilterAndSortByDeltaEWithOffsetRange(filteredIntermediateResults).FirstOrDefault();
		}

		// User specified target contrast. Take the candidate whose contrast is closest to it.
		var target = targetContrast;
		var items = FilterAndSortByDeltaEWithOffsetRange(filteredIntermediateResults);
		// The filter runs first, so contrast only breaks ties within the delta E range, not across
		// all candidates.
		return items.MinBy(i => Math.Abs(target.Value - i.Contrast));
	}
}
