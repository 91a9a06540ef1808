
/*
 * Boolean classifiers over BatchCorrectionMode. The composite checks are built from three base
 * sets: scientific-engine batch (both single-inspection-lot modes), absolute (both BatchAbsolute
 * modes) and not-a-batch (NoBatchCorrection and RecipeCorrection).
 */
namespace Selratia.Domain.Constants;

public static class BatchCorrectionModeExtension
{
	public static bool IsScientificEngineBatchCorrection(this BatchCorrectionMode batchCorrectionMode)
	{
		return batchCorrectionMode is
			BatchCorrectionMode.SingleInspectionLot or
			BatchCorrectionMode.SingleInspectionLotWithoutBinder;
	}

	/// <summary>
	/// Adds RecipeCorrection to the scientific-engine batch set. RecipeCorrection is therefore a
	/// scientific-engine correction, yet by IsNotABatchCorrection it is not a batch correction.
	/// </summary>
	public static bool IsScientificEngineCorrection(this BatchCorrectionMode batchCorrectionMode)
	{
		return batchCorrectionMode.IsScientificEngineBatchCorrection() || batchCorrectionMode == BatchCorrectionMode.RecipeCorrection;
	}

	public static bool IsAbsoluteBatchCorrection(this BatchCorrectionMode batchCorrectionMode)
	{
		return batchCorrectionMode is
			BatchCorrectionMode.BatchAbsoluteWithoutBinder or
			BatchCorrectionMode.BatchAbsoluteWithBinder;
	}

	public static bool IsAbsoluteOrAnyScientificEngineCorrection(this BatchCorrectionMode batchCorrectionMode)
	{
		return batchCorrectionMode.IsAbsoluteBatchCorrection() ||
			batchCorrectionMode.IsScientificEngineCorrection();
	}

	/// <summary>
	/// Unlike the method above, this one excludes RecipeCorrection.
	/// </summary>
	public static bool IsAbsoluteOrScientificEngineBatchCorrection(this BatchCorrectionMode batchCorrectionMode)
	{
		return batchCorrectionMode.IsAbsoluteBatchCorrection() ||
			batchCorrectionMode.IsScientificEngineBatchCorrection();
	}

	public static bool IsNotABatchCorrection(this BatchCorrectionMode batchCorrectionMode)
	{
		return batchCorrectionMode is
			BatchCorrectionMode.NoBatchCorrection or
			BatchCorrectionMode.RecipeCorrection;
	}

	/// <summary>
	/// True for every value outside the two non-batch modes, including the relative pigment modes
	/// and any undefined value.
	/// </summary>
	public static bool IsABatchCorrection(this BatchCorrectionMode batchCorrectionMode)
	{
		return batchCorrectionMode.IsNotABatchCorrection() == false;
	}
}
