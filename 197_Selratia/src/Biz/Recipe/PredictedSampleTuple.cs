/*
 * Wraps the over-white fitted spectrum of a prediction so that a PredictedSampleDto (its rw_fit)
 * and a MatchingResult (its ColorSpectrumFit) can be handled as one type. The extension methods
 * convert whole lists through those explicit casts.
 */
using System.Linq;
using System.Collections.Generic;
using Selratia.Computation.Matching.Domain;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Biz.Recipe;

public record PredictedSampleTuple(double[] OverWhiteFit)
{
	public static explicit operator PredictedSampleTuple(PredictedSampleDto predictedSampleDto)
	{
		return new PredictedSampleTuple(predictedSampleDto.rw_fit);
	}

	public static explicit operator PredictedSampleTuple(MatchingResult matchingResult)
	{
		return new PredictedSampleTuple(matchingResult.ColorSpectrumFit);
	}
}

public static class PredictedSampleTupleExtensions
{
	public static IList<PredictedSampleTuple> Convert(this IList<PredictedSampleDto> predictedSampleDtos)
	{
		return (from p in predictedSampleDtos
			select p)
			.Select(p => (PredictedSampleTuple)p)
			.ToList();
	}

	public static IList<PredictedSampleTuple> Convert(this IList<MatchingResult> matchingResults)
	{
		return (from p in matchingResults
			select p).Select(p => (PredictedSampleTuple)p)
			.ToList();
	}
}
