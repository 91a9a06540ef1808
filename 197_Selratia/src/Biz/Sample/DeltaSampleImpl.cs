/*
 * Compares two samples ingredient by ingredient and by colour. The constructors pick the two
 * samples and run the batch, solids or cost calculations they need. Each sample's solid-recipe
 * ingredients are then merged by key, paired across samples and wrapped in DeltaIngredientImpl
 * objects, and the sum properties total those rows for display. IngredientDeltas is computed once
 * and cached, while DeltaIngredients and CalculateIngredientDeltasDependingOnProductCode build a
 * new list on each call. Sample 1 takes the first or target role throughout, and sample 2 the
 * second.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Selratia.Framework.Collections;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.BusinessObject;
using Selratia.Biz.Sample;
using Selratia.Biz.Recipe;
using Selratia.Biz.Colorimetry;
using Selratia.Biz.Interfaces;

namespace Selratia.Biz.Sample
{
	public class DeltaSampleImpl
	{
		readonly SampleImpl sampleImpl1;
		readonly SampleImpl sampleImpl2;

		readonly CalculationParametersImpl calculationParameters;
		readonly FormulationParametersImpl formulationParameters;

		/// <summary>
		/// Costs keyed by ingredient OID, filled only by the recipe sequence constructor.
		/// MergeIngredients uses them to overwrite each ingredient's ProductionCost.
		/// </summary>
		readonly IDictionary<Guid, double> absoluteCostsPerSolidRecipeRow;

		readonly AmountType amountType;

		public DeltaSampleImpl(SampleImpl sampleImpl1, SampleImpl sampleImpl2, AmountType amountType) : this(sampleImpl1, sampleImpl2, null, null, amountType) { }
		public DeltaSampleImpl(SampleImpl sampleImpl1, SampleImpl sampleImpl2, CalculationParametersImpl calculationParametersImpl, AmountType amountType) : this(sampleImpl1, sampleImpl2, null, calculationParametersImpl, amountType) { }
		/// <summary>
		/// Single() requires the colorant set to hold exactly one row, and the amount type is taken
		/// from that row.
		/// </summary>
		public DeltaSampleImpl(SampleImpl sampleImpl1, SampleImpl sampleImpl2, ColorantSetBO colorantSetBo) : this(sampleImpl1, sampleImpl2, colorantSetBo, null, colorantSetBo.ColorantSet.Single().GetAmountType()) { }

		readonly string concenctrationFormat = "N2";
		readonly string formulationFormat = "N2";


		public DeltaSampleImpl(SampleImpl sampleImpl1, SampleImpl sampleImpl2, ColorantSetBO colorantSetBo, CalculationParametersImpl calculationParametersImpl, AmountType amountType)
		{
			this.amountType = amountType ?? AmountType.Formulation;
			
			this.sampleImpl1 = sampleImpl1;
			this.sampleImpl2 = sampleImpl2;

			var formulation = colorantSetBo != null ? new Selratia.BusinessLayer.Formulation(colorantSetBo) : new Selratia.BusinessLayer.Formulation(INDUSTRY_GUID.PLASTICS);

			var perVolume = false;
			if (calculationParametersImpl?.CalculationParametersRow != null)
			{
				perVolume = calculationParametersImpl.CalculationParametersRow.Volumetric;
			}
			// Both steps use sample 1's formulation parameters: solids for sample 1 and batch for
			// sample 2. Volumetric mode applies only when calculation parameters with a row are
			// supplied.
			formulation.CalculateSolids(sampleImpl1.SampleBO, sampleImpl1.FormulationParameters?.FormulationParameters, perVolume);
			formulation.CalculateBatch(sampleImpl2.SampleBO, sampleImpl1.FormulationParameters?.FormulationParameters, perVolume);

			sampleImpl1.CalculateLabAndColorPreview(true);
			sampleImpl2.CalculateLabAndColorPreview(true);

			// formulationParameters is not assigned on this path, so the ingredient deltas built
			// later receive null and their in-units strings stay null.
			this.calculationParameters = calculationParametersImpl;
			if (calculationParametersImpl != null)
			{
				formulationFormat = "N" + calculationParametersImpl.NoDigitsFormulation;
				concenctrationFormat = "N" + calculationParametersImpl.NoDigitsConcentration;
			}

		}

		public DeltaSampleImpl(RecipeSequenceImpl recipeSequenceImpl)
		{
			// Ink colorant sets take the amount type from the sequence's ink display type; all
			// others use the formulation amount type.
			this.amountType = recipeSequenceImpl.ColorantSetImpl.IsInks ? AmountType.GetAmountTypeFromInkDisplayType((INK_DISPLAY_TYPE)recipeSequenceImpl.FormulationParameters.InkDisplayType) : AmountType.Formulation;

			recipeSequenceImpl.CalculateBatch();
			// The batch is calculated before the cost, and the resulting cost map is kept for
			// MergeIngredients.
			this.absoluteCostsPerSolidRecipeRow = recipeSequenceImpl.CalculateCost();

			// The physical sample is compared with the predicted one. When only one of them
			// exists, it is compared with itself, so every delta is zero.
			if (recipeSequenceImpl.PhysicalSample != null && recipeSequenceImpl.PredictedSample != null)
			{
				this.sampleImpl1 = recipeSequenceImpl.PhysicalSample;
				this.sampleImpl2 = recipeSequenceImpl.PredictedSample;
			}
			else if (recipeSequenceImpl.PhysicalSample != null)
			{
				this.sampleImpl1 = recipeSequenceImpl.PhysicalSample;
				this.sampleImpl2 = recipeSequenceImpl.PhysicalSample;
			}
			else
			{
				this.sampleImpl1 = recipeSequenceImpl.PredictedSample;
				this.sampleImpl2 = recipeSequenceImpl.PredictedSample;
			}
			this.calculationParameters = recipeSequenceImpl.CalculationParameters;
			this.formulationParameters = recipeSequenceImpl.FormulationParameters;

			if (calculationParameters != null)
			{
				formulationFormat = "N" + calculationParameters.NoDigitsFormulation;
				concenctrationFormat = "N" + calculationParameters.NoDigitsConcentration;
			}
		}

		public SampleImpl SampleImpl1 => sampleImpl1;
		public SampleImpl SampleImpl2 => sampleImpl2;

		/// <summary>
		/// Sums over the cached IngredientDeltas, so the first call may trigger the merge, and a
		/// total within 1e-7 of zero shows as "-". The other sum properties differ only in the
		/// field summed and the format used.
		/// </summary>
		public string SumConcentration1Display
		{
			get
			{
				var concentration = 0.0;
				foreach (var row in IngredientDeltas)
				{
					concentration += row.Concentration1;
				}

				if (Math.Abs(concentration) < 0.0000001)
				{
					return "-";
				}
				return concentration.ToString(concenctrationFormat);
			}
		}

		public string SumFormulationConcentration1Display
		{
			get
			{
				var formulation = 0.0;
				foreach (var row in IngredientDeltas)
				{
					formulation += row.FormulationConcentration1;
				}

				if (Math.Abs(formulation) < 0.0000001)
				{
					return "-";
				}
				return formulation.ToString(formulationFormat);
			}
		}

		public string SumConcentration2Display
		{
			get
			{
				var concentration = 0.0;

				foreach (var row in IngredientDeltas)
				{
					concentration += row.Concentration2;
				}

				if (Math.Abs(concentration) < 0.0000001)
				{
					return "-";
				}
				return concentration.ToString(concenctrationFormat);
			}
		}

		public string SumFormulationConcentration2Display
		{
			get
			{
				var formulation = 0.0;

				foreach (var row in IngredientDeltas)
				{
					formulation += row.FormulationConcentration2;
				}

				if (Math.Abs(formulation) < 0.0000001)
				{
					return "-";
				}
				return formulation.ToString(formulationFormat);
			}
		}

		public string SumDeltaFormulationConcentrationDisplay
		{
			get
			{
				var formulation = 0.0;

				foreach (var row in IngredientDeltas)
				{
					formulation += row.DeltaFormulationConcentration;
				}

				if (Math.Abs(formulation) < 0.0000001)
				{
					return "-";
				}
				return formulation.ToString(formulationFormat);
			}
		}

		ObservableCollectionSafe<DeltaIngredientImpl> ingredientDeltas;
		/// <summary>
		/// Built on first access with recalculate true and then cached, so later changes to the
		/// samples show up neither here nor in the sum properties.
		/// </summary>
		public ObservableCollectionSafe<DeltaIngredientImpl> IngredientDeltas => ingredientDeltas ?? (ingredientDeltas = this.CalculateIngredientDeltasDependingOnProductCode());

		public IList<DeltaIngredientImpl> DeltaIngredients
		{
			get
			{
				// Builds a fresh, uncached list without recalculating the ingredients.
				return GetDeltaIngredient(recalculate: false);
			}
		}

		private ObservableCollectionSafe<DeltaIngredientImpl> GetDeltaIngredient(bool recalculate)
		{
			var deltaIngredients = new ObservableCollectionSafe<DeltaIngredientImpl>();

			// If either solid recipe lacks product codes, both sides are keyed by name so that
			// their keys stay comparable.
			var mergeByName = !sampleImpl1.SolidRecipe.IsProductCodeSet || !sampleImpl2.SolidRecipe.IsProductCodeSet;
			

			var recipeIngredientDic1 = MergeIngredients(sampleImpl1.SolidRecipe, recalculate, mergeByName);
			var recipeIngredientDic2 = MergeIngredients(sampleImpl2.SolidRecipe, recalculate, mergeByName);

            // Matched keys come first, in sample 1's order, then keys found only in sample 2, then
            // keys found only in sample 1. For example, keys {A,B} and {B,C} yield B paired, then
            // C with no first side, then A with no second side.
            foreach (var item1 in recipeIngredientDic1)
			{
				foreach (var item2 in recipeIngredientDic2)
				{
					if (item1.Key == item2.Key)
					{
						// Keys are unique within each dictionary, so each item matches at most
						// once. The casts require every entry to be a RecipeIngredientImpl.
						deltaIngredients.Add(new DeltaIngredientImpl((RecipeIngredientImpl)item1.Value, (RecipeIngredientImpl)item2.Value, calculationParameters, formulationParameters, amountType));
					}
				}
			}

			foreach (var item2 in recipeIngredientDic2)
			{
				if (!recipeIngredientDic1.ContainsKey(item2.Key))
				{
					deltaIngredients.Add(new DeltaIngredientImpl(null, (RecipeIngredientImpl)item2.Value, calculationParameters, formulationParameters, amountType));
				}
			}

			foreach (var item1 in recipeIngredientDic1)
			{
				if (!recipeIngredientDic2.ContainsKey(item1.Key))
				{
					deltaIngredients.Add(new DeltaIngredientImpl((RecipeIngredientImpl)item1.Value, null, calculationParameters, formulationParameters, amountType));
				}
			}
			return deltaIngredients;
		}

		private MDictionary<string, IRecipeIngredient> MergeIngredients(SolidRecipeImpl solidRecipe, bool recalculate, bool mergeByName)
		{
			// Merge
			var recipeIngredientDic = new MDictionary<string, IRecipeIngredient>();

			var ingredients = solidRecipe.GetIngredients(recalculate);
			foreach (var ingredient in ingredients)
			{
				var key = mergeByName ? ingredient.Name : ingredient.ProductCode;

				// The cost override changes the ingredient object returned by GetIngredients and
				// happens before merging, so merged rows sum the overridden costs.
				if (absoluteCostsPerSolidRecipeRow != null && absoluteCostsPerSolidRecipeRow.TryGetValue(ingredient.OID, out double cost))
				{
					ingredient.ProductionCost = cost;
				}

                // A duplicate key is combined into a new empty ingredient. Weight, Volume,
                // ProductionCost and Concentration are summed (1.5 and 2.0 give 3.5), the name
                // comes from the earlier entry, and product code and colour preview come from the
                // latest. Other fields keep CreateEmpty's values.
                if (recipeIngredientDic.ContainsKey(key))
				{
					var existingIngredient = recipeIngredientDic[key];

					var mergedIngredient = RecipeIngredientImpl.CreateEmpty();

					mergedIngredient.Name = existingIngredient.Name;
					mergedIngredient.Weight = existingIngredient.Weight + ingredient.Weight;
					mergedIngredient.Volume = existingIngredient.Volume + ingredient.Volume;
					mergedIngredient.ProductionCost = existingIngredient.ProductionCost + ingredient.ProductionCost;
					mergedIngredient.Concentration = existingIngredient.Concentration + ingredient.Concentration;
					mergedIngredient.ProductCode = ingredient.ProductCode;
					mergedIngredient.ColorPreview = ingredient.ColorPreview;

					recipeIngredientDic[key] = mergedIngredient;
				}
				else
				{
					recipeIngredientDic.Add(key, ingredient);
				}
			}

			return recipeIngredientDic;
		}

		public ObservableCollectionSafe<DeltaIngredientImpl> CalculateIngredientDeltasDependingOnProductCode()
		{
			// Returns a newly built list and leaves the cached IngredientDeltas unchanged.
			return GetDeltaIngredient(recalculate: true);	// Recalculate to get to-char/adhoc related concentrations for b0.x calc modes
		}

		public ObservableCollectionSafe<DeltaColorimetryImpl> CalculateColorimetricDeltas()
		{
			// A single entry with sample 1's row as the target, so every colour delta is sample 2
			// minus sample 1.
			var colors = new ObservableCollectionSafe<DeltaColorimetryImpl>
			{
				new DeltaColorimetryImpl(sampleImpl1.SampleRow, sampleImpl2.SampleRow)
			};

			return colors;
		}
	}
}
