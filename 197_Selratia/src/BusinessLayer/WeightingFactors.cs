/*
 * Builds weighting factors for delta E, contrast, three metamerism indices, cost and the expert
 * system, all set in the constructor from a CalculationParametersDS. The constructor first
 * replaces the dataset's sort-weight rows with those from the first SortWeights.xml file it finds.
 * It then either scales built-in defaults by the first row's mode or, for a negative mode, copies
 * that row's values outright. Last, it reduces the weights of metamerism indices that are not
 * shown, and the contrast weight when contrast optimization is disabled. The properties expose the
 * results and let callers overwrite them afterwards.
 */
using System.Diagnostics;
using System.IO;
using Selratia.Domain.ColibriPaths;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using CalculationParametersDS = Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob.CalculationParametersDS;

namespace Selratia.BusinessLayer;

public class WeightingFactors : IHasExpertSystemFactor
{
	/// <summary>
	/// Defaults that apply before any sort-weight row is read; a nonnegative mode scales them and a
	/// negative mode replaces them.
	/// </summary>
	private double contrastWeightingFactor = 200.0;
	private double costWeightingFactor = 50.0;

	private double deltaEWeightingFactor = 1000.0;

	/// <summary>
	/// Only a negative mode or the setter changes this; mode scaling leaves it at 10000.
	/// </summary>
	private double expertSystemFactor = 10000.0;

	/// <summary>
	/// Stays 0 when there is no sort-weight row or its mode is null, even though no scaling is
	/// applied in that case.
	/// </summary>
	private int mode;
	private double metamerism1WeightingFactor = 100.0;
	private double metamerism2WeightingFactor = 50.0;
	private double metamerism3WeightingFactor = 50.0;

	public WeightingFactors(CalculationParametersDS calculationParametersDs)
	{
		// Looks in the user configuration folder, then the configuration folder, then the
		// application folder; if none has the file, the dataset keeps its own sort weights.
		var sortWeightsPath = ColibriPathProvider.Paths.UserConfigurationPath + "\\SortWeights.xml";
		if (!File.Exists(sortWeightsPath))
		{
			sortWeightsPath = ColibriPathProvider.Paths.ConfigurationPath + "\\SortWeights.xml";
			if (!File.Exists(sortWeightsPath))
			{
				sortWeightsPath = ColibriPathProvider.Paths.ApplicationPath + "\\SortWeights.xml";
			}
		}

		if (File.Exists(sortWeightsPath))
		{
			// Clearing first makes the file's rows replace the existing ones rather than add to
			// them, so row 0 below comes from the file.
			calculationParametersDs.SortWeight.Clear();
			var sortWeightsFromFile = new CalculationParametersDS();
			sortWeightsFromFile.ReadXml(sortWeightsPath);
			calculationParametersDs.SortWeight.Merge(sortWeightsFromFile.SortWeight);
		}

		if (calculationParametersDs.SortWeight.Count > 0 && !calculationParametersDs.SortWeight[0].IsModeNull())
		{
			// With contrast optimization disabled, the contrast weight becomes 0 before scaling,
			// and the later division keeps it at 0.
			contrastWeightingFactor = calculationParametersDs.CalculationParameters[0].DisableContrastOptimization
				? 0.0
				: contrastWeightingFactor;

			var sortWeightRow = calculationParametersDs.SortWeight[0];
			mode = sortWeightRow.Mode;

			if (mode >= 0)
			{
				// Mode 0..10 trades accuracy against cost: mode 0 gives accuracyScale 2.25 and
				// costScale 0.25, mode 5 gives 1.25 each, mode 10 gives 0.25 and 2.25. Values of
				// 12 and above make accuracyScale negative.
				var accuracyScale = (10 - mode) / 5d + 0.25;
				var costScale = mode / 5d + 0.25;
				deltaEWeightingFactor *= accuracyScale;
				contrastWeightingFactor *= accuracyScale;
				metamerism1WeightingFactor *= accuracyScale;
				metamerism2WeightingFactor *= accuracyScale;
				metamerism3WeightingFactor *= accuracyScale;
				costWeightingFactor *= costScale;
			}
			else
			{
				// A negative mode means explicit weights: every factor, including the expert
				// system one, is taken from the row without scaling.
				deltaEWeightingFactor = sortWeightRow.DeltaE;
				contrastWeightingFactor = sortWeightRow.Contrast;
				metamerism1WeightingFactor = sortWeightRow.MetamerismIndex1;
				metamerism2WeightingFactor = sortWeightRow.MetamerismIndex2;
				metamerism3WeightingFactor = sortWeightRow.MetamerismIndex3;
				costWeightingFactor = sortWeightRow.Cost;
				expertSystemFactor = sortWeightRow.ExpertSystem;
			}
		}

		if (calculationParametersDs.CalculationParameters.Count > 0)
		{
			var calculationParametersRow = calculationParametersDs.CalculationParameters[0];
			// Each hidden metamerism index keeps a tenth of its weight; for example, mode 5 turns
			// 100 into 125, and hiding index 1 then leaves 12.5.
			if (!calculationParametersRow.ShowMetamerism1)
			{
				metamerism1WeightingFactor /= 10.0;
			}

			if (!calculationParametersRow.ShowMetamerism2)
			{
				metamerism2WeightingFactor /= 10.0;
			}

			if (!calculationParametersRow.ShowMetamerism3)
			{
				metamerism3WeightingFactor /= 10.0;
			}

			if (calculationParametersRow.DisableContrastOptimization)
			{
				// With no usable sort-weight row, the default 200 falls to 2. With a nonnegative
				// mode the weight is already 0, and a negative mode's row value is cut to a
				// hundredth.
				contrastWeightingFactor /= 100.0;
			}
		}
	}

	public double DeltaEWeightingFactor
	{
		[DebuggerStepThrough] get => deltaEWeightingFactor;
		[DebuggerStepThrough] set => deltaEWeightingFactor = value;
	}

	public double ContrastWeightingFactor
	{
		[DebuggerStepThrough] get => contrastWeightingFactor;
		[DebuggerStepThrough] set => contrastWeightingFactor = value;
	}

	public double Metamerism1WeightingFactor
	{
		[DebuggerStepThrough] get => metamerism1WeightingFactor;
		[DebuggerStepThrough] set => metamerism1WeightingFactor = value;
	}

	public double Metamerism2WeightingFactor
	{
		[DebuggerStepThrough] get => metamerism2WeightingFactor;
		[DebuggerStepThrough] set => metamerism2WeightingFactor = value;
	}

	public double Metamerism3WeightingFactor
	{
		[DebuggerStepThrough] get => metamerism3WeightingFactor;
		[DebuggerStepThrough] set => metamerism3WeightingFactor = value;
	}

	public double CostWeightingFactor
	{
		[DebuggerStepThrough] get => costWeightingFactor;
		[DebuggerStepThrough] set => costWeightingFactor = value;
	}

	public double ExpertSystemFactor
	{
		[DebuggerStepThrough] get => expertSystemFactor;
		[DebuggerStepThrough] set => expertSystemFactor = value;
	}

	public int Mode
	{
		[DebuggerStepThrough] get => mode;
		[DebuggerStepThrough] set => mode = value;
	}

	/// <summary>
	/// Calls Constants.WeightingForSe on each access; the result is not cached here.
	/// </summary>
	public double[] GewichtungFuerSe => Constants.WeightingForSe();
}
