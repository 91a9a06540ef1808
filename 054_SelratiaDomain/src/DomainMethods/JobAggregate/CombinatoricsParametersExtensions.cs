using System;
using System.Collections.Generic;
using System.Linq;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Ingredient = Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.Ingredient;

namespace Selratia.Domain.DomainMethods.JobAggregate
{
	//Class with methods specific for the CombinatoricsParameters Bo
	public static class CombinatoricsParametersExtensions
	{
		private static readonly ICombiParamIngredientFactory CombiParamIngredientFactory = ObjectFactory.Create<ICombiParamIngredientFactory>();
		private static readonly ICombiParamIngredientGroupFactory CombiParamIngredientGroupFactory = ObjectFactory.Create<ICombiParamIngredientGroupFactory>();
		private static readonly ISumLimitsFactory SumLimitsFactory = ObjectFactory.Create<ISumLimitsFactory>();

		public static void SetAllInCalculationFlags(this CombinatoricsParameters combinatoricsParameters, bool inCalculation)
		{
			foreach (Ingredient ingredient in combinatoricsParameters.Ingredients)
				ingredient.InCalculation = inCalculation;
		}

		/// <summary>
		/// Copies the fix flags from the sample's solid recipes to the <paramref name="combinatoricsParameters"/>.
		/// </summary>
		/// <param name="combinatoricsParameters">The <see cref="CombinatoricsParameters"/>.</param>
		/// <param name="samplePoco">The <see cref="ISamplePoco"/>.</param>
		public static void CopyFixFlagsFrom(this CombinatoricsParameters combinatoricsParameters, ISamplePoco samplePoco)
		{
			CopyFixFlagsFrom(combinatoricsParameters.Ingredients, samplePoco.GetOrderedSolidRecipes());
		}

		/// <summary>
		/// Copies the fix flags from the <paramref name="solidRecipes"/> to the CombiParamIngredients.
		/// </summary>
		/// <param name="combiParamIngredients">The <see cref="ICombiParamIngredient"/>.</param>
		/// <param name="solidRecipes">The <see cref="ISolidRecipe"/> - can contain the same ingredient multiple times.</param>
		public static void CopyFixFlagsFrom(IEnumerable<ICombiParamIngredient> combiParamIngredients, IEnumerable<ISolidRecipe> solidRecipes)
		{
			// When a recipe repeats an ingredient, its last row's flags win.
			var ingredients = combiParamIngredients.ToArray();
			foreach (ISolidRecipe solidRecipeRow in solidRecipes)
			{
				var ingredientRow = ingredients.FirstOrDefault(i => i.IngredientOid == solidRecipeRow.IngredientOid);
				if (ingredientRow != null)
				{
					ingredientRow.SetFix(solidRecipeRow.GetIsFixedOrDefault());
					ingredientRow.SetFixFormulationConcentration(solidRecipeRow.GetFixFormulationConcentration());
				}
			}
		}

		/// <summary>
		/// Applies the overwrite information of the fixed ingredients to the persisted data.
		/// </summary>
		/// <param name="combinatoricsParameters">The <see cref="CombinatoricsParameters"/>.</param>
		/// <param name="samplePoco">The <see cref="ISamplePoco"/>.</param>
		/// <param name="amountType">The <see cref="AmountType"/>.</param>
		/// <param name="fixedIngredientOverwrites">The <see cref="FixedIngredientOverwrites"/>.</param>
		public static void ApplyFixedIngredientOverwrites(this CombinatoricsParameters combinatoricsParameters, ISamplePoco samplePoco, AmountType amountType, FixedIngredientOverwrites fixedIngredientOverwrites)
		{
			// Without the overwrite flag the persisted fix flags and amounts stay as they are.
			if (!fixedIngredientOverwrites.OverwritesPersistedFixedIngredients)
				return;

			// The overwrite list becomes the complete set of fixed formulation rows; all other
			// rows are cleared.
			foreach (var ingredientRow in combinatoricsParameters.Ingredients)
				ingredientRow.FixFormulationConcentration = fixedIngredientOverwrites.FixedIngredientOids.Contains(ingredientRow.IngredientOid);

			foreach (Guid fixedIngredientOid in fixedIngredientOverwrites.FixedIngredientOids)
			{
				// Every listed oid must exist in the parameters; amounts come only from matching
				// recipe rows.
				var combinatoricsIngredient = combinatoricsParameters.Ingredients.FirstOrDefault(i => i.IngredientOid == fixedIngredientOid) ?? throw new IngredientNotFoundException(fixedIngredientOid.ToString());
				var solidRecipeRow = samplePoco.GetOrderedSolidRecipes().FirstOrDefault(sr => sr.IngredientOid == fixedIngredientOid);
				if (solidRecipeRow is not null)
					combinatoricsIngredient.SetAmount(solidRecipeRow.GetAmount(amountType.Enum), amountType.Enum);
			}
		}

		/// <summary>
		/// Combines two combinatorics parameters by initializing the manual recipe parameters with a recipe.
		/// </summary>
		/// <param name="combinatoricsParametersForManualRecipe">The <see cref="CombinatoricsParameters"/> for manual recipe.</param>
		/// <param name="volumetricGravimetricService">The volumetric gravimetric service.</param>
		/// <param name="combiParamIngredientFactory">The <see cref="ICombiParamIngredientFactory"/>.</param>
		/// <param name="industryTypeSafe">The <see cref="IndustryTypeSafe"/>.</param>
		/// <param name="workingPhysicalSample">The working physical sample.</param>
		/// <param name="volumetric">If set to true volumetric.</param>
		public static void InitCombiParamsWithRecipe(this CombinatoricsParameters combinatoricsParametersForManualRecipe, IVolumetricGravimetricService volumetricGravimetricService, ICombiParamIngredientFactory combiParamIngredientFactory, IndustryTypeSafe industryTypeSafe, Sample workingPhysicalSample, bool volumetric)
		{
			InitWithRecipe(combinatoricsParametersForManualRecipe, volumetricGravimetricService, combiParamIngredientFactory, industryTypeSafe, workingPhysicalSample, volumetric);

			// The manual recipe also carries solvent and technical binder for every industry, with
			// NaN where the recipe has no value.
			if (workingPhysicalSample != null)
			{
				IngredientGroup ingredientGroupRow = combinatoricsParametersForManualRecipe.IngredientGroups.LastOrDefault();
				// An empty sequence counts as 0; InitWithRecipe may have added nothing.
				int maxSequence = combinatoricsParametersForManualRecipe.Ingredients.Select(i => i.Sequence).DefaultIfEmpty(0).Max();

				foreach (SolidRecipe solidRecipeRow in workingPhysicalSample.SolidRecipes)
				{
					if (solidRecipeRow.IngredientOid == INGREDIENT_GUID.SOLVENT_OID)
					{
						var ingredientRow = combinatoricsParametersForManualRecipe.Ingredients.FirstOrDefault(ing => ing.IngredientOid == INGREDIENT_GUID.SOLVENT_OID);
						if (ingredientRow == null)
						{
							combinatoricsParametersForManualRecipe.AddIngredient(combiParamIngredientFactory.Create(
								ingredientGroup: ingredientGroupRow,
								ingredientOid: solidRecipeRow.IngredientOid,
								ingredientType: solidRecipeRow.IngredientType,
								ingredientName: LiteralsResx.SOLVENT,
								ingredientColorGroup: solidRecipeRow.GetIngredientColorGroup(),
								colorPreview: "",
								price: 0,
								inCalculation: true,
								mandatory: false,
								lowConcLimit: 0,
								upperConcLimit: 100,
								pot1: false,
								pot2: false,
								pot3: false,
								fix: false,
								fixConc: solidRecipeRow.Concentration ?? double.NaN,
								formulationConcentration: 0,
								pasteConcentration: solidRecipeRow.IngredientConc ?? double.NaN,
								inStockAmount: 0,
								density: solidRecipeRow.IngredientDensity ?? double.NaN,
								heavyInkAmount: solidRecipeRow.HeavyInkAmount ?? double.NaN,
								pasteInkAmount: solidRecipeRow.PasteInkAmount ?? double.NaN,
								sequence: Math.Max(maxSequence + 100, 10000),
								prInkAmount: solidRecipeRow.PrInkAmount ?? double.NaN,
								fixFormulationConcentration: false,
								useLeftoverAsColorant: false));
						}
						else
						{
							ingredientRow.FixConc = solidRecipeRow.Concentration ?? double.NaN;
							ingredientRow.HeavyInkAmount = solidRecipeRow.HeavyInkAmount ?? double.NaN;
							ingredientRow.PasteInkAmount = solidRecipeRow.PasteInkAmount ?? double.NaN;
							ingredientRow.PrInkAmount = solidRecipeRow.PrInkAmount ?? double.NaN;
						}
					}
					else if (solidRecipeRow.IngredientOid == INGREDIENT_GUID.TECHNICAL_BINDER_OID)
					{
						var ingredientRow = combinatoricsParametersForManualRecipe.Ingredients.FirstOrDefault(ing => ing.IngredientOid == INGREDIENT_GUID.TECHNICAL_BINDER_OID);
						if (ingredientRow == null)
						{
							combinatoricsParametersForManualRecipe.AddIngredient(combiParamIngredientFactory.Create(
								ingredientGroup: ingredientGroupRow,
								ingredientOid: solidRecipeRow.IngredientOid,
								ingredientType: solidRecipeRow.IngredientType,
								ingredientName: LiteralsResx.TECHNICAL_BINDER,
								ingredientColorGroup: solidRecipeRow.GetIngredientColorGroup(),
								colorPreview: "",
								price: 0,
								inCalculation: true,
								mandatory: false,
								lowConcLimit: 0,
								upperConcLimit: 100,
								pot1: false,
								pot2: false,
								pot3: false,
								fix: false,
								fixConc: solidRecipeRow.Concentration ?? double.NaN,
								formulationConcentration: 0,
								pasteConcentration: solidRecipeRow.IngredientConc ?? double.NaN,
								inStockAmount: 0,
								density: solidRecipeRow.IngredientDensity ?? double.NaN,
								heavyInkAmount: solidRecipeRow.HeavyInkAmount ?? double.NaN,
								pasteInkAmount: solidRecipeRow.PasteInkAmount ?? double.NaN,
								sequence: Math.Max(maxSequence + 200, 20000),
								prInkAmount: solidRecipeRow.PrInkAmount ?? double.NaN,
								fixFormulationConcentration: false,
								useLeftoverAsColorant: false));
						}
						else
						{
							ingredientRow.FixConc = solidRecipeRow.Concentration ?? double.NaN;
							ingredientRow.HeavyInkAmount = solidRecipeRow.HeavyInkAmount ?? double.NaN;
							ingredientRow.PasteInkAmount = solidRecipeRow.PasteInkAmount ?? double.NaN;
							ingredientRow.PrInkAmount = solidRecipeRow.PrInkAmount ?? double.NaN;
						}
					}
				}
			}
		}

		/// <summary>
		/// Initializes the specified combinatoricsParameters.
		/// </summary>
		/// <param name="thisCombiParams">The <see cref="CombinatoricsParameters"/>.</param>
		/// <param name="volumetricGravimetricService">The <see cref="IVolumetricGravimetricService"/>.</param>
		/// <param name="combiParamIngredientFactory">The <see cref="ICombiParamIngredientFactory"/>.</param>
		/// <param name="industryTypeSafe">The <see cref="IndustryTypeSafe"/>.</param>
		/// <param name="sampleRow">The sample row.</param>
		/// <param name="volumetric">If set to true volumetric.</param>
		public static void InitWithRecipe(this CombinatoricsParameters thisCombiParams, IVolumetricGravimetricService volumetricGravimetricService, ICombiParamIngredientFactory combiParamIngredientFactory, IndustryTypeSafe industryTypeSafe, Sample sampleRow, bool volumetric)
		{
			// With no sample, every ingredient is taken out of calculation.
			if (sampleRow == null)
			{
				thisCombiParams.SetAllInCalculationFlagsFalse();
				return;
			}

			// Volumetric content is computed first because the volumetric branch below reads it.
			volumetricGravimetricService.FromSolidsToVolumetricContent(sampleRow);

			ISet<Guid> ingredientOidsInSampleRecipe = new HashSet<Guid>();
			var solidRecipeRows = sampleRow.SolidRecipes.OrderBy(i => i.Sequence).ToArray();
			foreach (SolidRecipe solidRecipeRow in solidRecipeRows)
			{
				var ingredientRow = thisCombiParams.Ingredients.FirstOrDefault(i => i.IngredientOid == solidRecipeRow.IngredientOid);
				// Coformulants are never put into calculation from the recipe.
				if (ingredientRow != null && ingredientRow.IngredientType != IngredientType.Additive)
				{
					ingredientOidsInSampleRecipe.Add(ingredientRow.IngredientOid);

					ingredientRow.InCalculation = true;
					if (volumetric)
						ingredientRow.FixConc = solidRecipeRow.VolumetricContent ?? 0;
					else
						ingredientRow.FixConc = solidRecipeRow.Concentration ?? 0;

					ingredientRow.FormulationConcentration = solidRecipeRow.FormulationConcentration ?? 0;
					ingredientRow.HeavyInkAmount = solidRecipeRow.HeavyInkAmount ?? 0;
					ingredientRow.PasteInkAmount = solidRecipeRow.PasteInkAmount ?? 0;
					ingredientRow.PrInkAmount = solidRecipeRow.PrInkAmount ?? 0;
					ingredientRow.Fix = solidRecipeRow.IsFixed ?? false;

					ingredientRow.FixFormulationConcentration = solidRecipeRow.FixFormulationConcentration ?? false;
				}
			}

			// Ingredients outside the recipe are taken out of calculation, so only the recipe's
			// own ingredients stay in.
			foreach (Ingredient ingredientRow in thisCombiParams.Ingredients)
				if (ingredientRow.InCalculation && !ingredientOidsInSampleRecipe.Contains(ingredientRow.IngredientOid))
					ingredientRow.InCalculation = false;

			thisCombiParams.MoveBinderToBeginning(solidRecipeRows);

			// Solvent and technical binder are only added for inks, and only when a group exists
			// to attach them to.
			if (industryTypeSafe.IsInkIndustry && thisCombiParams.IngredientGroups.Count > 0)
				thisCombiParams.AddSolventAndTechBinder(combiParamIngredientFactory, solidRecipeRows);
		}

		/// <summary>
		/// Adds missing solvent and technical binder ingredients to the specified combiParams (if they are used in the solid recipe).
		/// </summary>
		/// <param name="thisCombiParams">The combiParams.</param>
		/// <param name="combiParamIngredientFactory">The combi param ingredient factory.</param>
		/// <param name="solidRecipeRows">The solid recipe rows.</param>
		private static void AddSolventAndTechBinder(this CombinatoricsParameters thisCombiParams, ICombiParamIngredientFactory combiParamIngredientFactory, SolidRecipe[] solidRecipeRows)
		{
			// New solvent and technical binder rows go into the last existing group.
			var ingredientGroupRow = thisCombiParams.IngredientGroups.LastOrDefault();

			foreach (SolidRecipe solidRecipeRow in solidRecipeRows)
			{
				if (solidRecipeRow.IngredientOid == INGREDIENT_GUID.SOLVENT_OID)
				{
					var ingredientRow = thisCombiParams.Ingredients.FirstOrDefault(i => i.IngredientOid == INGREDIENT_GUID.SOLVENT_OID);
					if (ingredientRow == null)
					{
						var newRow = combiParamIngredientFactory.CreateSolvent(ingredientGroupRow, solidRecipeRow.Concentration ?? 0, solidRecipeRow.FormulationConcentration ?? 0, solidRecipeRow.HeavyInkAmount ?? 0, solidRecipeRow.PasteInkAmount ?? 0, solidRecipeRow.PrInkAmount ?? 0);
						thisCombiParams.AddIngredient(newRow);
					}
					else
					{
						ingredientRow.FixConc = solidRecipeRow.Concentration ?? 0;
						ingredientRow.HeavyInkAmount = solidRecipeRow.HeavyInkAmount ?? 0;
						ingredientRow.PasteInkAmount = solidRecipeRow.PasteInkAmount ?? 0;
						ingredientRow.PrInkAmount = solidRecipeRow.PrInkAmount ?? 0;
						ingredientRow.InCalculation = true;
					}
				}
				else if (solidRecipeRow.IngredientOid == INGREDIENT_GUID.TECHNICAL_BINDER_OID)
				{
					var ingredientRow = thisCombiParams.Ingredients.FirstOrDefault(i => i.IngredientOid == INGREDIENT_GUID.TECHNICAL_BINDER_OID);
					if (ingredientRow == null)
					{
						var newRow = combiParamIngredientFactory.CreateTechnicalBinder(ingredientGroupRow, solidRecipeRow.Concentration ?? 0, solidRecipeRow.FormulationConcentration ?? 0, solidRecipeRow.HeavyInkAmount ?? 0, solidRecipeRow.PasteInkAmount ?? 0, solidRecipeRow.PrInkAmount ?? 0);
						thisCombiParams.AddIngredient(newRow);
					}
					else
					{
						ingredientRow.FixConc = solidRecipeRow.Concentration ?? 0;
						ingredientRow.HeavyInkAmount = solidRecipeRow.HeavyInkAmount ?? 0;
						ingredientRow.PasteInkAmount = solidRecipeRow.PasteInkAmount ?? 0;
						ingredientRow.PrInkAmount = solidRecipeRow.PrInkAmount ?? 0;
						ingredientRow.InCalculation = true;
					}
				}
			}
		}

		/// <summary>
		/// Sets the colorant set.
		/// </summary>
		/// <param name="thisCombiParams">The combinatoricsParameters.</param>
		/// <param name="combiParamIngredientFactory">The combi param ingredient factory.</param>
		/// <param name="combiParamIngredientGroupFactory">The combi param ingredient group factory.</param>
		/// <param name="colorantSet">The colorant set. (Optional)</param>
		/// <param name="ingredientUserGroupPriceList">The list of <see cref="Ingredient_UserGroup_Price"/>.</param>
		/// <param name="removeColorantsWithoutOpticalData">Indicator if color sets w/o optical data should be removed, in this case pass false</param>
		public static void SetColorantSet(this CombinatoricsParameters thisCombiParams, ICombiParamIngredientFactory combiParamIngredientFactory, ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory,
		                                  ColorantSet colorantSet, IReadOnlyList<Ingredient_UserGroup_Price> ingredientUserGroupPriceList, bool removeColorantsWithoutOpticalData = false)
		{
			// A null or empty colorant set leaves the parameters untouched, without the reset
			// below.
			if (colorantSet is null || colorantSet.ColorantSetIngredient.Count == 0)
				return;

			// Reset all 
			thisCombiParams.ResetIndices();
			thisCombiParams.Clear();

			if (removeColorantsWithoutOpticalData)
				// bug #34412 - do NOT exclude colorants without optical data, they are used in recent N&D (and initialized outside of color sets anyway)
				colorantSet.RemoveColorantsWithoutOpticalData();

			// Sorting by type then colour group makes the per-group sequence counters follow a
			// stable order.
			foreach (ColorantSet_Ingredient colorantSetIngredient in colorantSet.ColorantSetIngredient
			                                                                    .OrderBy(i => i.Ingredient.IngredientType)
			                                                                    .ThenBy(j => j.Ingredient.ColorGroup))
			{
				// get optional or Ingredient_UserGroup_Price for this user
				var ingredientUserGroupPrice = ingredientUserGroupPriceList.SingleOrDefault(i => i.IngredientOid == colorantSetIngredient.IngredientOid);
				if (colorantSetIngredient.Ingredient.IsAllowedInCalculation(ingredientUserGroupPrice))
					thisCombiParams.AddIngredient(combiParamIngredientFactory, combiParamIngredientGroupFactory, colorantSetIngredient, ingredientUserGroupPrice);
			}
		}

		/// <summary>
		/// Gets the pigment load.
		/// </summary>
		/// <param name="thisCombiParams">The combi params.</param>
		/// <param name="pigmentLoadLower">The pigment load lower.</param>
		/// <param name="pigmentLoadUpper">The pigment load upper.</param>
		/// <param name="pigmentLoadFix">The pigment load fix.</param>
		public static void GetPigmentLoad(this IReadonlyCombinatoricsParameters thisCombiParams, out double pigmentLoadLower, out double pigmentLoadUpper, out double pigmentLoadFix)
		{
			pigmentLoadLower = double.NaN;
			pigmentLoadUpper = double.NaN;
			pigmentLoadFix = double.NaN;

			var sumLimits = thisCombiParams.SumLimits;
			if (sumLimits == null)
				return;

			var sumLimitsRow = sumLimits;
			// Only the FIXED and OPTIMIZATION_WITHIN_LIMITS modes fill values; any other mode
			// leaves all three outputs NaN, as does missing sum limits.
			if (sumLimits.BinderLimitsOptimizationMode == PIGMENT_OPTIMIZATION_MODE.FIXED)
				pigmentLoadFix = sumLimitsRow.ColorantsFix;
			else if (sumLimits.BinderLimitsOptimizationMode == PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION_WITHIN_LIMITS)
			{
				pigmentLoadLower = sumLimitsRow.ColorantsLower;
				pigmentLoadUpper = sumLimitsRow.ColorantsUpper;
			}
		}

		/// <summary>
		/// Updates the current pigment load.
		/// </summary>
		/// <param name="combinatoricsParams">The combinatoricsParams.</param>
		/// <param name="currentPigmentLoad">The current pigment load.</param>
		public static void UpdateSumLimitsToCurrentPigmentLoad(this IReadonlyCombinatoricsParameters combinatoricsParams, double currentPigmentLoad)
		{
			// The binder is fixed to the remainder of 100. Example: a pigment load of 30 gives a
			// BinderFix of 70.
			combinatoricsParams.SumLimits.BinderLimitsOptimizationMode = PIGMENT_OPTIMIZATION_MODE.FIXED;
			combinatoricsParams.SumLimits.BinderFix = 100 - currentPigmentLoad;

			combinatoricsParams.SumLimits.ColorantLimitsOptimizationMode = PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION;
			combinatoricsParams.SumLimits.ColorantsFix = currentPigmentLoad;
		}

		/// <summary>
		/// Adds the specified ingredient.
		/// </summary>
		/// <param name="thisCombiParams">The container.</param>
		/// <param name="combiParamIngredientFactory">The combi param ingredient factory.</param>
		/// <param name="combiParamIngredientGroupFactory">The combi param ingredient group factory.</param>
		/// <param name="colorantSetIngredient">The colorant set ingredient.</param>
		/// <param name="optionalIngredientUserGroupPrice">Price for colorant.</param>
		/// <exception cref="System.Exception">colorantSetIngredientRow.ColorGroup  was null.</exception>
		public static void AddIngredient(this CombinatoricsParameters thisCombiParams, ICombiParamIngredientFactory combiParamIngredientFactory, ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory, ColorantSet_Ingredient colorantSetIngredient, IReadOnlyIngredientUserGroupPrice optionalIngredientUserGroupPrice)
		{
			bool defaultBaseCheck = false;
			bool defaultColorCheck = false;

			int thisOrder;
			IngredientGroup ingredientGroupRow;

			// Each type goes to a fixed group id (binder 0, additive 1, black/white 2, other
			// colorant 3, effect 4, leftover 5), and the group is created the first time it is
			// needed. Any other type, such as a coformulant, is skipped entirely.
			switch (colorantSetIngredient.Ingredient.IngredientType)
			{
				case IngredientType.Binder:
					ingredientGroupRow = thisCombiParams.IngredientGroups.FirstOrDefault(i => i.IngredientGroupId == 0);
					if (ingredientGroupRow == null)
					{
						ingredientGroupRow = combiParamIngredientGroupFactory.Create(IngredientGroupType.Binder);
						thisCombiParams.AddIngredientGroup(ingredientGroupRow);
					}

					// Default binders and black/white colorants start in calculation and
					// mandatory; every other row starts with both false.
					if (colorantSetIngredient.IsDefault)
					{
						defaultBaseCheck = true;
						defaultColorCheck = true;
					}

					thisOrder = thisCombiParams.OrderBinder;
					thisCombiParams.IncrementOrderBinder();
					break;
				case IngredientType.Additive:
					ingredientGroupRow = thisCombiParams.IngredientGroups.FirstOrDefault(i => i.IngredientGroupId == 1);
					if (ingredientGroupRow == null)
					{
						ingredientGroupRow = combiParamIngredientGroupFactory.Create(IngredientGroupType.Additive);
						thisCombiParams.AddIngredientGroup(ingredientGroupRow);
					}

					thisOrder = thisCombiParams.OrderAdditive;
					thisCombiParams.IncrementOrderAdditive();
					break;
				case IngredientType.Colorant:
				{
					// Colorants must have a colour group to pick the black/white or colorant
					// group.
					if (!colorantSetIngredient.Ingredient.ColorGroup.HasValue)
						throw new Exception("colorantSetIngredientRow.ColorGroup  was null.");

					if (colorantSetIngredient.Ingredient.ColorGroup == ColorGroup.Black || colorantSetIngredient.Ingredient.ColorGroup == ColorGroup.White)
					{
						ingredientGroupRow = thisCombiParams.IngredientGroups.FirstOrDefault(i => i.IngredientGroupId == 2);
						if (ingredientGroupRow == null)
						{
							ingredientGroupRow = combiParamIngredientGroupFactory.Create(IngredientGroupType.BlackAndWhite);
							thisCombiParams.AddIngredientGroup(ingredientGroupRow);
						}

						if (colorantSetIngredient.IsDefault)
						{
							defaultBaseCheck = true;
							defaultColorCheck = true;
						}

						thisOrder = thisCombiParams.OrderBlackWhite;
						thisCombiParams.IncrementOrderBlackWhite();
					}
					else
					{
						ingredientGroupRow = thisCombiParams.IngredientGroups.FirstOrDefault(i => i.IngredientGroupId == 3);
						if (ingredientGroupRow == null)
						{
							ingredientGroupRow = combiParamIngredientGroupFactory.Create(IngredientGroupType.Colorant);
							thisCombiParams.AddIngredientGroup(ingredientGroupRow);
						}

						thisOrder = thisCombiParams.OrderColorant;
						thisCombiParams.IncrementOrderColorant();
					}

					break;
				}
				case IngredientType.Effectpigment:
					ingredientGroupRow = thisCombiParams.IngredientGroups.FirstOrDefault(i => i.IngredientGroupId == 4);
					if (ingredientGroupRow == null)
					{
						ingredientGroupRow = combiParamIngredientGroupFactory.Create(IngredientGroupType.Effect);
						thisCombiParams.AddIngredientGroup(ingredientGroupRow);
					}

					thisOrder = thisCombiParams.OrderEffect;
					thisCombiParams.IncrementOrderEffect();
					break;
				case IngredientType.Leftover:
					ingredientGroupRow = thisCombiParams.IngredientGroups.FirstOrDefault(i => i.IngredientGroupId == 5);
					if (ingredientGroupRow == null)
					{
						ingredientGroupRow = combiParamIngredientGroupFactory.Create(IngredientGroupType.Leftover);
						thisCombiParams.AddIngredientGroup(ingredientGroupRow);
					}

					thisOrder = thisCombiParams.OrderLeftover;
					thisCombiParams.IncrementOrderLeftover();
					break;
				default:
					return;
			}

			thisCombiParams.AddIngredient(combiParamIngredientFactory.Create(
				ingredientGroup: ingredientGroupRow,
				ingredientOid: colorantSetIngredient.Ingredient.Oid,
				ingredientType: colorantSetIngredient.Ingredient.IngredientType,
				ingredientName: colorantSetIngredient.Ingredient.TradeName == null
					? colorantSetIngredient.Ingredient.Name
					: (colorantSetIngredient.Ingredient.TradeName.Length == 0
						? colorantSetIngredient.Ingredient.Name
						: colorantSetIngredient.Ingredient.TradeName),
				ingredientColorGroup: colorantSetIngredient.Ingredient.ColorGroup.GetValueOrDefault(),
				colorPreview: colorantSetIngredient.Ingredient.DisplayColorOverWhiteBlack == null
					? ""
					: colorantSetIngredient.Ingredient.DisplayColorOverWhiteBlack,
				price: optionalIngredientUserGroupPrice?.GetPrice() ?? colorantSetIngredient.Ingredient.GlobalPrice ?? 0.0m,
				inCalculation: defaultColorCheck,
				mandatory: defaultBaseCheck,
				lowConcLimit: colorantSetIngredient.Ingredient.MinConc ?? 0,
				upperConcLimit: colorantSetIngredient.Ingredient.MaxConc ?? 100,
				pot1: false,
				pot2: false,
				pot3: false,
				fix: false,
				fixConc: 0,
				formulationConcentration: 0,
				pasteConcentration: colorantSetIngredient.Ingredient.Conc ?? 100,
				inStockAmount: 0,
				density: colorantSetIngredient.Ingredient.Density ?? 1,
				heavyInkAmount: 0,
				pasteInkAmount: 0,
				sequence: thisOrder,
				prInkAmount: 0,
				fixFormulationConcentration: false,
				useLeftoverAsColorant: false));
		}

		/// <summary>
		/// Does the sum limit.
		/// </summary>
		/// <param name="thisCombiParams">The thisCombiParams.</param>
		/// <param name="sumLimitsFactory">The sum limits factory.</param>
		/// <returns></returns>
		public static SumLimits SumLimit(this CombinatoricsParameters thisCombiParams, ISumLimitsFactory sumLimitsFactory)
		{
			if (thisCombiParams.SumLimits == null)
				thisCombiParams.SumLimits = sumLimitsFactory.CreateEmpty();

			return thisCombiParams.SumLimits;
		}

		/// <summary>
		/// Initializes the in calculation flags from the specified <paramref name="recipe"/>.
		/// </summary>
		/// <remarks>
		/// This method checks all <see cref="SolidRecipe"/> rows in the recipe and sets the <see cref="Ingredient.InCalculation"/> flags in the combi params to true,
		/// if the ingredient with <see cref="Ingredient.IngredientOid"/> of the <see cref="SolidRecipe.IngredientOid"/> is contained in the combiParams.
		/// </remarks>
		/// <param name="thisCombiParams">The combi params.</param>
		/// <param name="recipe">The sample.</param>
		public static void InitInCalculationFlagsFromRecipe(this CombinatoricsParameters thisCombiParams, Sample recipe)
		{
			InitInCalculationFlagsFromRecipe(thisCombiParams, recipe?.SolidRecipes);
		}

		/// <summary>
		/// Initializes the in calculation flags from the specified <paramref name="solidRecipes"/>.
		/// </summary>
		/// <remarks>
		/// This method checks all solidRecipe rows in the recipe and sets the <see cref="Ingredient.InCalculation"/> flags in the combi params to <c>true</c>,
		/// if the ingredient with <see cref="Ingredient.IngredientOid"/> of the <see cref="SolidRecipe.IngredientOid"/> is contained in the combiParams.
		/// </remarks>
		/// <param name="thisCombiParams">The combi params.</param>
		/// <param name="solidRecipes">The list of <see cref="SolidRecipe"/>.</param>
		public static void InitInCalculationFlagsFromRecipe(this CombinatoricsParameters thisCombiParams, IEnumerable<SolidRecipe> solidRecipes)
		{
			// Flags are cleared first, so a null recipe leaves nothing in calculation.
			thisCombiParams.SetAllInCalculationFlagsFalse();

			if (solidRecipes is null)
				return;

			IList<SolidRecipe> solidRecipeRows = solidRecipes.OrderBy(i => i.Sequence).ToList();

			foreach (SolidRecipe solidRecipeRow in solidRecipeRows)
			{
				var ingredientRow = thisCombiParams.Ingredients.FirstOrDefault(i => i.IngredientOid == solidRecipeRow.IngredientOid);
				// Coformulants are never put into calculation.
				if (ingredientRow != null && ingredientRow.IngredientType != IngredientType.Additive)
					ingredientRow.InCalculation = true;
			}

			thisCombiParams.MoveBinderToBeginning(solidRecipeRows);
		}

		/// <summary>
		/// Moves all the binder / extender to the beginning of the combiParams if the current first ingredient/solid recipe is not binder / extender.
		/// </summary>
		private static void MoveBinderToBeginning(this CombinatoricsParameters thisCombiParams, IList<SolidRecipe> solidRecipeRows)
		{
			// Only the first recipe row matters. When it is not already first here, its Sequence
			// is swapped with the current first ingredient's, so the recipe's leading ingredient
			// sorts to the front.
			if (solidRecipeRows.Count > 0 && thisCombiParams.Ingredients.Count > 1 && solidRecipeRows[0].IngredientOid != thisCombiParams.Ingredients.First().IngredientOid)
			{
				var ingredientRow = thisCombiParams.Ingredients.FirstOrDefault(i => i.IngredientOid == solidRecipeRows[0].IngredientOid);
				// A row with Sequence 0 is left in place.
				if (ingredientRow != null && ingredientRow.Sequence != 0)
				{
					int firstIngredientRowSequence = ingredientRow.Sequence;
					// This assigns the Sequence values only and does not reorder the collection,
					// so First() still returns the same row in the next statement.
					ingredientRow.Sequence = thisCombiParams.Ingredients.First().Sequence;
					thisCombiParams.Ingredients.First().Sequence = firstIngredientRowSequence;
				}
			}
		}

		/// <summary>
		/// Initializes the specified combi params.
		/// </summary>
		/// <param name="thisCombiParams">The combi params.</param>
		/// <param name="volumetricGravimetricService">The volumetric gravimetric service.</param>
		/// <param name="combiParamIngredientFactory">The combi param ingredient factory.</param>
		/// <param name="industryTypeSafe">The industry type safe.</param>
		/// <param name="sampleRow">The sample row.</param>
		/// <param name="volumetric">if set to <c>true</c> [volumetric].</param>
		public static void InitWithConcentration(this CombinatoricsParameters thisCombiParams, IVolumetricGravimetricService volumetricGravimetricService,
		                                         ICombiParamIngredientFactory combiParamIngredientFactory, IndustryTypeSafe industryTypeSafe,
		                                         Sample sampleRow, bool volumetric)
		{
			if (sampleRow == null)
				return;

			// Calculate VolumetricContent
			volumetricGravimetricService.FromSolidsToVolumetricContent(sampleRow);
			thisCombiParams.InitWithConcentration(combiParamIngredientFactory, industryTypeSafe, volumetric, sampleRow.SolidRecipes);
		}

		/// <summary>
		/// Initializes the specified combi params.
		/// </summary>
		/// <param name="thisCombiParams">The combi params.</param>
		/// <param name="combiParamIngredientFactory">The combi param ingredient factory.</param>
		/// <param name="industryTypeSafe">The industry type safe.</param>
		/// <param name="volumetric">if set to <c>true</c> [volumetric].</param>
		/// <param name="solidRecipeRows">The solid recipe row.</param>
		private static void InitWithConcentration(this CombinatoricsParameters thisCombiParams, ICombiParamIngredientFactory combiParamIngredientFactory,
		                                          IndustryTypeSafe industryTypeSafe, bool volumetric, IEnumerable<SolidRecipe> solidRecipeRows)
		{
			var solidRecipeRowsArray = solidRecipeRows.ToArray();
			foreach (SolidRecipe solidRecipeRow in solidRecipeRowsArray)
			{
				var ingredientRow = thisCombiParams.Ingredients.FirstOrDefault(i => i.IngredientOid == solidRecipeRow.IngredientOid);
				// Fixed rows keep their FixConc; only the derived amounts are refreshed.
				if (ingredientRow != null && !ingredientRow.Fix)
				{
					if (volumetric)
						ingredientRow.FixConc = solidRecipeRow.VolumetricContent.GetValueOrDefault();
					else
						ingredientRow.FixConc = solidRecipeRow.Concentration.GetValueOrDefault();

					ingredientRow.FormulationConcentration = solidRecipeRow.FormulationConcentration.GetValueOrDefault();
					ingredientRow.HeavyInkAmount = solidRecipeRow.HeavyInkAmount.GetValueOrDefault();
					ingredientRow.PasteInkAmount = solidRecipeRow.PasteInkAmount.GetValueOrDefault();
					ingredientRow.PrInkAmount = solidRecipeRow.PrInkAmount.GetValueOrDefault();
				}
				else if (ingredientRow != null && ingredientRow.Fix)
				{
					ingredientRow.FormulationConcentration = solidRecipeRow.FormulationConcentration.GetValueOrDefault();
					ingredientRow.HeavyInkAmount = solidRecipeRow.HeavyInkAmount.GetValueOrDefault();
					ingredientRow.PasteInkAmount = solidRecipeRow.PasteInkAmount.GetValueOrDefault();
					ingredientRow.PrInkAmount = solidRecipeRow.PrInkAmount.GetValueOrDefault();
				}
			}

			if (industryTypeSafe.IsInkIndustry && thisCombiParams.IngredientGroups.Any())
				thisCombiParams.AddSolventAndTechBinder(combiParamIngredientFactory, solidRecipeRowsArray);
		}

		/// <summary>
		/// Converts this combiParam to a SampleBo. Method will not change the WorkingData.
		/// </summary>
		/// <param name="thisCombiParams">The combiParams.</param>
		/// <param name="volumetricGravimetricService">The volumetric gravimetric service.</param>
		/// <param name="recipe">The recipe. Your 'ToOriginal' working phyiscalSample</param>
		/// <param name="fP">The formulation parameters.</param>
		/// <param name="cs">The color set.</param>
		/// <param name="volumetric">The volumetric.</param>
		/// <param name="viscosityService">Service to get viscosity</param>
		/// <param name="progress">Reporting progress during calculation process. Can be null.</param>
		public static void ToSampleBo(this CombinatoricsParameters thisCombiParams, IVolumetricGravimetricService volumetricGravimetricService, ref Sample recipe, FormulationParameters fP, ColorantSet cs,
		                              bool volumetric, IViscosityService viscosityService, IProgress<ProgressInformation> progress)
		{
			Check.ArgumentNullCheck(recipe, nameof(recipe), nameof(ToSampleBo));
			Check.ArgumentNullCheck(fP, nameof(fP), nameof(ToSampleBo));
			Check.ArgumentNullCheck(cs, nameof(cs), nameof(ToSampleBo));

			// create new initially
			recipe.SolidRecipes.ClearIKnowWhatIAmDoing();

			if (recipe == null)
				recipe = new Sample {SampleType = (int)SAMPLE_TYPE.Predicted};

			int physicalSampleRowOrderNr = 1;

			double viscosity = double.NaN;
			double solvConc = double.NaN;
			double inkConc = double.NaN;
			VISCOSITY_UNIT unit = VISCOSITY_UNIT.mPas;

			// Rows are emitted in Sequence order, and the recipe row numbers start at 1 and count
			// only the ingredients actually written.
			foreach (Ingredient ingredient in thisCombiParams.Ingredients.OrderBy(i => i.Sequence).ToArray())
			{
				var colorantSetIngredientRow = cs.ColorantSetIngredient.FirstOrDefault(i => i.IngredientOid == ingredient.IngredientOid);
				// Ingredients that are not in the colorant set, or not in calculation, produce no
				// recipe row.
				if (colorantSetIngredientRow != null)
				{
					var csIngredient = colorantSetIngredientRow.Ingredient;
					var colorSetViscosityUnit = fP.GetViscosityUnitOrDefault();
					var viscosityValue = fP.Viscosity ?? double.NaN;


					if (ingredient.InCalculation)
					{
						//Calculate viscosity so that it's persisted in SolidRecipe, inside of FormulationParameter, inside of CombinatoricsParameters
						var viscosityRow = cs.GetViscosityRow(viscosityService, csIngredient, colorSetViscosityUnit, viscosityValue, progress);
						// The viscosity values carry over from the last row that had viscosity
						// data. A row without that data reuses the previous row's values, or NaN
						// and millipascal-second if no row had any yet.
						if (viscosityRow != null)
						{
							viscosity = viscosityRow.Viscosity1 ?? 1;
							solvConc = viscosityRow.SolvConc ?? 0;
							inkConc = viscosityRow.InkConc ?? 100;
							unit = viscosityRow.Unit ?? VISCOSITY_UNIT.mPas;
						}

						var ingredient_UserGroup_PriceRow = colorantSetIngredientRow.Ingredient.Ingredient_UserGroup_Price.FirstOrDefault(i => i.IngredientOid == colorantSetIngredientRow.Ingredient.Oid);

						var solidRecipeRow = new SolidRecipe
						{
							Oid = SequentialGuidCreator.NewGuid(),
							SampleOid = recipe.Oid,
							Sequence = physicalSampleRowOrderNr++,
							IngredientOid = csIngredient.Oid,
							IngredientType = csIngredient.IngredientType,
							IngredientName = csIngredient.TradeName == null ? csIngredient.Name : (csIngredient.TradeName.Length == 0 ? csIngredient.Name : csIngredient.TradeName),
							FormulationConcentration = ingredient.FormulationConcentration,
							FormulationConcentration1 = 0.0,
							Supplier = "",
							ExpertRating = 0,
							IngredientBindConc = csIngredient.BindConc ?? 0,
							IngredientConc = csIngredient.Conc ?? 100,
							IngredientDensity = csIngredient.Density ?? 1,
							HyperLink = "",
							PhysicalSampleConcentration = 0,
							Viscosity = viscosity,
							SolvConc = solvConc,
							InkConc = inkConc,
							Unit = unit,
							HeavyInkViscosity = 0,
							PrInkAmount = ingredient.PrInkAmount,
							PrInkAddition = 0,
							InkPasteConc = csIngredient.InkPasteConc ?? 100,
							InkTechBinderConc = csIngredient.InkPasteConc.HasValue ? 100 - csIngredient.InkPasteConc.Value : 0,
							HeavyInkAmount = ingredient.HeavyInkAmount,
							HeavyInkAddition = 0,
							PasteInkAmount = ingredient.PasteInkAmount,
							PasteInkAddition = 0,
							IsFixed = ingredient.Fix,
							ColorIndex = csIngredient.ColorIndex ?? "",
							ColorPreview = csIngredient.DisplayColorOverWhiteBlack ?? "",
							IngredientColorGroup = csIngredient.ColorGroup.GetValueOrDefault(),
							ConcentrationFactor = ingredient_UserGroup_PriceRow == null || !ingredient_UserGroup_PriceRow.ConcentrationFactor.HasValue
								? 1.0
								: ingredient_UserGroup_PriceRow.ConcentrationFactor ?? 1.0,
							ProductCode = csIngredient.ProductCode ?? "",
							MinimumConcentration = csIngredient.MinConc ?? 0,
							MaximumConcentration = csIngredient.MaxConc ?? 100,
							FixedConcentration = 0,
							LotNo = "",
							Comment = "",
							FixFormulationConcentration = ingredient.FixFormulationConcentration ?? false
						};

						// FixConc holds the volumetric or the gravimetric value depending on the
						// mode, so it is stored in the matching field. The service call below then
						// derives the other field.
						if (volumetric)
							solidRecipeRow.VolumetricContent = ingredient.FixConc;
						else
							solidRecipeRow.Concentration = ingredient.FixConc;

						recipe.SolidRecipes.Add(solidRecipeRow);
					}
				}
			}

			if (volumetric)
				volumetricGravimetricService.FromVolumetricContentToSolids(recipe);
			else
				volumetricGravimetricService.FromSolidsToVolumetricContent(recipe);

			// concept set either by combiParams or recipe is overwriting the flag. We take it from combiParams, so that solidRecipe can say: "last set by concept not manual change"
			recipe.ManuallyChanged = thisCombiParams.ManuallyChanged;

			// For inks a solvent row is ensured, and its ink amounts come from the combinatorics
			// solvent ingredient when both exist.
			if (cs.IsInkIndustry())
			{
				var solventIngredientRow = thisCombiParams.Ingredients.FirstOrDefault(i => i.IngredientOid == INGREDIENT_GUID.SOLVENT_OID);
				recipe.AddSolvent();
				var recipeSolventRow = recipe.SolidRecipes.FirstOrDefault(i => i.IngredientOid == INGREDIENT_GUID.SOLVENT_OID);
				if (solventIngredientRow != null && recipeSolventRow != null)
				{
					recipeSolventRow.PrInkAmount = solventIngredientRow.PrInkAmount;
					recipeSolventRow.HeavyInkAmount = solventIngredientRow.HeavyInkAmount;
					recipeSolventRow.PasteInkAmount = solventIngredientRow.PasteInkAmount;
				}
			}

			// Solvent added after the loop is sorted in with the other rows here.
			recipe.RearrangeSolidRecipeRowsBySequence();

			return;
		}

		/// <summary>
		/// Deletes the combinatorics parameters ingredients that are no longer visible or don't exist in the color set and correct the ingredients.
		/// </summary>
		/// <param name="thisCombiParams">The current combinatorics parameters.</param>
		/// <param name="combiParamIngredientFactory">The combinatorics ingredients factory.</param>
		/// <param name="combiParamIngredientGroupFactory">The combinatorics ingredient groups factory.</param>
		/// <param name="colorantSet">The color set.</param>
		/// <param name="visibilities">The visibilities.</param>
		/// <returns>A tuple of combinatorics parameters and a flag indicate if the parameters changed.</returns>
		public static (CombinatoricsParameters, bool parametersChanged) SolveColorantSetConflicts(this CombinatoricsParameters thisCombiParams, ICombiParamIngredientFactory combiParamIngredientFactory, ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory,
		                                                                                          ColorantSet colorantSet, IReadOnlyList<Ingredient_UserGroup_Price> visibilities)
		{
			// Order matters here. Additions and removals first, then the detail update, which
			// throws if any ingredient is still missing from the colorant set.
			var parametersChanged = AddNewAllowedIngredientsFromColorantSet(thisCombiParams, combiParamIngredientFactory, combiParamIngredientGroupFactory, colorantSet, visibilities);
			parametersChanged |= RemoveIngredientsDeletedFromColorantSetOrNotAllowedInCalculation(thisCombiParams, colorantSet, visibilities);
			UpdateIngredientsDetailsFromColorantSet(thisCombiParams, colorantSet, visibilities);
			return (thisCombiParams, parametersChanged);
		}

		/// <summary>
		/// Updates the combinatorics parameters ingredient details from the current color set.
		/// </summary>
		/// <param name="thisCombiParams">The current combinatorics parameters.</param>
		/// <param name="colorantSet">The color set.</param>
		/// <param name="visibilities">The visibilities.</param>
		private static void UpdateIngredientsDetailsFromColorantSet(CombinatoricsParameters thisCombiParams, ColorantSet colorantSet, IReadOnlyList<Ingredient_UserGroup_Price> visibilities)
		{
			void UpdateCombinatoricsIngredient(Ingredient combinatoricsIngredient, ColorantSet_Ingredient colorantSetIngredient)
			{
				combinatoricsIngredient.Name = colorantSetIngredient.Ingredient.GetTradeNameOrName();
				combinatoricsIngredient.ColorGroup = colorantSetIngredient.Ingredient.GetColorGroupOrDefault();
				combinatoricsIngredient.DisplayColorOverWhiteBlack = colorantSetIngredient.Ingredient.DisplayColorOverWhiteBlack ?? "";
				combinatoricsIngredient.PasteConcentration = colorantSetIngredient.Ingredient.Conc ?? 100.0;
				combinatoricsIngredient.Density = colorantSetIngredient.Ingredient.GetDensityOrDefault();
				combinatoricsIngredient.Price = visibilities.SingleOrDefault(i => i.IngredientOid == colorantSetIngredient.IngredientOid)?.Price ?? colorantSetIngredient.Ingredient.GlobalPrice ?? 0.0M;
			}


			foreach (var combiIngredientRow in thisCombiParams.Ingredients)
			{
				// After the removal step every ingredient should be in the set; a miss here is
				// treated as an error.
				var colorantSetIngredient = colorantSet.ColorantSetIngredient.FirstOrDefault(j => j.IngredientOid == combiIngredientRow.IngredientOid) ??
				                            throw new ApplicationException($"Corny error: did not find Ingredient in ColorantSet. This is the generated col param ingredient: {combiIngredientRow}");

				UpdateCombinatoricsIngredient(combiIngredientRow, colorantSetIngredient);
			}
		}

		/// <summary>
		/// Removes the ingredients that are no longer found in the color set (or not allowed in calculation) from the combinatorics parameters.
		/// </summary>
		/// <param name="thisCombiParams">The current combinatorics parameters.</param>
		/// <param name="colorantSet">The color set.</param>
		/// <param name="visibilities">The visibilities.</param>
		/// <returns>
		///   <c>true</c> if at least one ingredient has been deleted from the combinatorics parameters; otherwise, <c>false</c>.
		/// </returns>
		private static bool RemoveIngredientsDeletedFromColorantSetOrNotAllowedInCalculation(CombinatoricsParameters thisCombiParams, ColorantSet colorantSet, IReadOnlyList<Ingredient_UserGroup_Price> visibilities)
		{
			bool parametersChanged = false;
			// Removals are queued and done after the loop, so the Ingredients collection is not
			// changed while it is being enumerated.
			Queue<Guid> ingredientOidsToRemove = new Queue<Guid>();

			foreach (var combiIngredientRow in thisCombiParams.Ingredients)
			{
				var csi = colorantSet.ColorantSetIngredient.FirstOrDefault(j => j.IngredientOid == combiIngredientRow.IngredientOid);
				if (csi == null || !csi.Ingredient.IsAllowedInCalculation(visibilities.SingleOrDefault(i => i.IngredientOid == csi.IngredientOid)))
				{
					ingredientOidsToRemove.Enqueue(combiIngredientRow.IngredientOid);
					parametersChanged = true;
				}
			}

			// remove all found ingredients from the combinatorics parameters
			foreach (var ingredientOid in ingredientOidsToRemove)
				thisCombiParams.DeleteIngredient(ingredientOid);

			return parametersChanged;
		}

		/// <summary>
		/// Adds new allowed ingredients from the color set to the current combinatorics parameters.
		/// </summary>
		/// <param name="thisCombiParams">The current combinatorics parameters.</param>
		/// <param name="combiParamIngredientFactory">The combinatorics ingredients factory.</param>
		/// <param name="combiParamIngredientGroupFactory">The combinatorics ingredient groups factory.</param>
		/// <param name="colorantSet">The color set.</param>
		/// <param name="visibilities">The visibilities.</param>
		/// <returns>
		///   <c>true</c> if the at least one new ingredient was added; otherwise, <c>false</c>.
		/// </returns>
		private static bool AddNewAllowedIngredientsFromColorantSet(CombinatoricsParameters thisCombiParams, ICombiParamIngredientFactory combiParamIngredientFactory, ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory, ColorantSet colorantSet, IReadOnlyList<Ingredient_UserGroup_Price> visibilities)
		{
			bool parametersChanged = false;

			// Only colorant set ingredients not already present are considered, so calling this
			// again adds nothing twice.
			foreach (var colorantSetIngredient in colorantSet.ColorantSetIngredient.Where(csi => thisCombiParams.Ingredients.All(i => i.IngredientOid != csi.Ingredient.Oid)))
			{
				var ingredientUserGroupPrice = visibilities.SingleOrDefault(i => i.IngredientOid == colorantSetIngredient.Ingredient.Oid);
				if (colorantSetIngredient.Ingredient.IsAllowedInCalculation(ingredientUserGroupPrice))
				{
					// add the ingredient
					thisCombiParams.AddIngredient(combiParamIngredientFactory, combiParamIngredientGroupFactory, colorantSetIngredient, ingredientUserGroupPrice);
					parametersChanged = true;
				}
			}

			return parametersChanged;
		}

		/// <summary>
		/// Deletes the ingredient from combinatorics parameters.
		/// The corresponding ingredient group will also be removed if no more ingredients are contained in the group.
		/// </summary>
		/// <param name="thisCombiParams">The current combinatorics parameters.</param>
		/// <param name="ingredientOid">The ingredient OID.</param>
		public static void DeleteIngredient(this CombinatoricsParameters thisCombiParams, Guid ingredientOid)
		{
			var ingredientRow = thisCombiParams.Ingredients.FirstOrDefault(i => i.IngredientOid == ingredientOid);
			if (ingredientRow == null)
				return;

			thisCombiParams.RemoveIngredient(ingredientRow);

			// Group membership is derived from the type and colour group. Reference equality
			// assumes FromIngredientTypeAndColorGroup hands back a shared instance per group.
			var groupId = IngredientGroupType.FromIngredientTypeAndColorGroup(ingredientRow.IngredientType, ingredientRow.ColorGroup);

			bool unused = true;
			foreach (var ingredient in thisCombiParams.Ingredients)
			{
				var curGroupId = IngredientGroupType.FromIngredientTypeAndColorGroup(ingredient.IngredientType, ingredient.ColorGroup);
				if (ReferenceEquals(groupId, curGroupId))
				{
					unused = false;
					break;
				}
			}

			// The group row is removed only when no remaining ingredient maps to the same group.
			if (!unused)
				return;

			var ingredientGroupRow = thisCombiParams.IngredientGroups.FirstOrDefault(i => i.IngredientGroupId == groupId.GetId());
			if (ingredientGroupRow != null)
				thisCombiParams.RemoveIngredientGroup(ingredientGroupRow);
		}

		/// <summary>
		/// Sets the in calculation flags to false for all ingredients in the combiParams.
		/// </summary>
		/// <param name="thisCombiParams">The combiParams.</param>
		private static void SetAllInCalculationFlagsFalse(this CombinatoricsParameters thisCombiParams)
		{
			foreach (Ingredient ingredientRow in thisCombiParams.Ingredients)
				ingredientRow.InCalculation = false;
		}

		/// <summary>
		/// Determines whether every in calculation ingredient row has also a fixed concentration.
		/// </summary>
		/// <param name="thisCombiParams">The combi params.</param>
		/// <returns>
		///   <c>true</c> if every in calculation ingredient row has also a fixed concentration; otherwise, <c>false</c>.
		/// </returns>
		public static bool DoAllInCalculationRowsAlsoHaveFixedConcentrations(this CombinatoricsParameters thisCombiParams)
		{
			// Deleted rows and rows out of calculation are ignored.
			return thisCombiParams.Ingredients.All(ingredientRow => ingredientRow.TrackingState == Abstractions.Tracking.TrackingState.Deleted || !ingredientRow.InCalculation || ingredientRow.Fix);
		}

		/// <summary>
		/// Determines whether every in calculation ingredient row has also a fixed formulation amounts.
		/// </summary>
		/// <param name="thisCombiParams">The combi params.</param>
		/// <returns>
		///   <c>true</c> if every in calculation ingredient row has also a fixed formulation amounts; otherwise, <c>false</c>.
		/// </returns>
		public static bool DoAllInCalculationRowsAlsoHaveFixedFormulationAmounts(this CombinatoricsParameters thisCombiParams)
		{
			foreach (Ingredient ingredientRow in thisCombiParams.Ingredients)
				if (ingredientRow.TrackingState != Abstractions.Tracking.TrackingState.Deleted && ingredientRow.InCalculation && !(ingredientRow.FixFormulationConcentration ?? false))
					return false;

			return true;
		}

		/// <summary>
		/// Overload for solving flag conflicts.
		/// </summary>
		/// <param name="thisCombiParams">The combi params.</param>
		public static void SolveFlagsConflicts(this CombinatoricsParameters thisCombiParams)
		{
			thisCombiParams.SolveFlagsConflicts(false);
		}

		/// <summary>
		/// Overload for solving flag conflicts.
		/// </summary>
		/// <param name="thisCombiParams">The combi params.</param>
		/// <param name="fixedTotalFormulationConcentration">if set to <c>true</c> [fixed total formulation concentration].</param>
		public static void SolveFlagsConflicts(this CombinatoricsParameters thisCombiParams, bool fixedTotalFormulationConcentration)
		{
			thisCombiParams.SolveFlagsConflicts(fixedTotalFormulationConcentration, null);
		}

		/// <summary>
		/// Solve all conflicts that can occur from setting Fix and Mandatory and FixFormulationConcentration flags.
		/// </summary>
		/// <param name="thisCombiParams">The combi params.</param>
		/// <param name="fixedTotalFormulationConcentration">if set to <c>true</c> [fixed total formulation concentration].</param>
		/// <param name="preferredIngredient">The preferred ingredient.</param>
		public static void SolveFlagsConflicts(this CombinatoricsParameters thisCombiParams, bool fixedTotalFormulationConcentration, Ingredient preferredIngredient)
		{
			var ingredientRowsWithFixFormulationConcentration = new List<Ingredient>();

			foreach (var ingredientRow in thisCombiParams.Ingredients)
			{
				if (ingredientRow == null)
					continue;

				// if an ingredient is mandatory, then uncheck the pot flags
				if (ingredientRow.Mandatory)
				{
					ingredientRow.Pot1 = false;
					ingredientRow.Pot2 = false;
					ingredientRow.Pot3 = false;
				}

				// fix and fixFormulationConcentration set mandatory + unset pot
				if (ingredientRow.Fix || (ingredientRow.FixFormulationConcentration.HasValue && ingredientRow.FixFormulationConcentration.Value))
				{
					ingredientRow.Mandatory = true;
					ingredientRow.Pot1 = false;
					ingredientRow.Pot2 = false;
					ingredientRow.Pot3 = false;
				}

				// collect if fix + fixFormulationConcentration are set
				if (ingredientRow.Fix && ingredientRow.FixFormulationConcentration.HasValue && ingredientRow.FixFormulationConcentration.Value)
					ingredientRowsWithFixFormulationConcentration.Add(ingredientRow);
			}

			// A fixed total formulation concentration takes over, so no single row may also fix
			// its own formulation concentration.
			if (fixedTotalFormulationConcentration)
			{
				// fix both -> if at least one fixed total formulation concentration is set, uncheck all the single ingredients FixFormulationConcentration
				foreach (Ingredient ingredientRow in ingredientRowsWithFixFormulationConcentration)
					ingredientRow.FixFormulationConcentration = false;
			}
			else if (ingredientRowsWithFixFormulationConcentration.Count > 1)
			{
				// Fix = 1, FixForm = 1 -> if multiple fixed formulation concentration are set, uncheck all the single one but one (i.e. either per row or total)
				var firstRow = ingredientRowsWithFixFormulationConcentration[0];
				if (preferredIngredient != null)
					firstRow = preferredIngredient;

				foreach (Ingredient ingredientRow in ingredientRowsWithFixFormulationConcentration)
					if (!ReferenceEquals(ingredientRow, firstRow))
						ingredientRow.FixFormulationConcentration = false;
			}
		}

		/// <summary>
		/// Take over the ingredient sequence from health check combiParams.
		/// </summary>
		/// <param name="thisCombiParams">The combiParams for gui calculation.</param>
		/// <param name="otherCp">The combiParams from health check.</param>
		public static void TakeOverIngredientSequence(this CombinatoricsParameters thisCombiParams, CombinatoricsParameters otherCp)
		{
			foreach (var otherIngredientRow in otherCp.Ingredients)
			{
				if (otherIngredientRow == null)
					continue;

				var ingredientRow = thisCombiParams.Ingredients.FirstOrDefault(i => i.IngredientOid == otherIngredientRow.IngredientOid);
				if (ingredientRow != null)
					ingredientRow.Sequence = otherIngredientRow.Sequence;
			}
		}

		/// <summary>
		/// Indicates if in calculation pigments with effect exist.
		/// </summary>
		/// <param name="thisCombiParams">The combiParams.</param>
		public static bool HasInCalculationEffectPigments(this CombinatoricsParameters thisCombiParams)
		{
			bool hasInCalculationEffectPigments = false;
			foreach (var ingredient in thisCombiParams.Ingredients)
			{
				if (ingredient != null && ingredient.InCalculation && ingredient.IngredientType == IngredientType.Effectpigment)
				{
					hasInCalculationEffectPigments = true;
					break;
				}
			}

			return hasInCalculationEffectPigments;
		}

		/// <summary>
		/// Scales the solids only (only call this, if all pigments are floating)
		/// </summary>
		/// <param name="thisCombiParams">The combiParams.</param>
		/// <returns> Solid scale possible / not possible </returns>
		public static bool ScaleSolidsOnly(this CombinatoricsParameters thisCombiParams)
		{
			// Two passes: the first only sums and counts, so nothing is changed when scaling turns
			// out impossible.
			double sumConcUnFixedTotal = 0.0;
			double sumConcFixed = 0.0;
			int inCalculationFloatingCount = 0;

			foreach (Ingredient ingredientRow in thisCombiParams.Ingredients)
			{
				if (ingredientRow.InCalculation)
				{
					bool fix = ingredientRow.Fix;
					bool fixFF = ingredientRow.FixFormulationConcentration == true;
					// A row fixed both ways cannot be rescaled, so the method gives up before
					// touching any value.
					if (fix && fixFF)
						return false;

					// This total includes the fixed rows, so subtracting the fixed sum later
					// leaves the floating total alone.
					sumConcUnFixedTotal += ingredientRow.FixConc;
					if (fix || fixFF)
						sumConcFixed += ingredientRow.FixConc;
					else
						inCalculationFloatingCount++;
				}
			}

			// Fixed rows above 100 leave a negative share, and with no floating row there is
			// nothing to rescale, so both cases report failure and change nothing.
			if (sumConcFixed > 100.0 || inCalculationFloatingCount == 0)
				return false;

			// This is the share of 100 left for the floating rows once the fixed rows are taken
			// out.
			double sumConcUnFixedFloating = 100.0 - sumConcFixed;
			double sumConcUnFixedFloatingTotal = sumConcUnFixedTotal - sumConcFixed;

			foreach (var ingredientRow in thisCombiParams.Ingredients)
			{
				if (ingredientRow.InCalculation)
				{
					bool fix = ingredientRow.Fix;
					bool fixFF = ingredientRow.FixFormulationConcentration == true;
					if (!fix && !fixFF)
					{
						// When the floating rows sum to zero there is nothing to scale
						// proportionally, so the free share is split evenly. Example: fixed sum 40
						// and two floating rows at 0 gives 30 each.
						if (Math.Abs(sumConcFixed - sumConcUnFixedTotal) < 0.0000001)
							ingredientRow.FixConc = (100.0 - sumConcFixed) / inCalculationFloatingCount;
						else
							ingredientRow.FixConc = ingredientRow.FixConc / sumConcUnFixedFloatingTotal * sumConcUnFixedFloating;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Checks if has binder or leftover.
		/// </summary>
		/// <param name="combinatoricsParameters">The combinatoricsParameters.</param>
		/// <returns>Indicates if combinatory parameters contains an ingredient of type MEDIUM_OR_BINDER or LEFTOVER.</returns>
		public static bool CheckIfHasBinderOrLeftover(this CombinatoricsParameters combinatoricsParameters)
		{
			// Only live, in-calculation binder or leftover rows count.
			bool hasBinderOrLeftover = false;
			foreach (Ingredient ingredientRow in combinatoricsParameters.Ingredients)
			{
				if (ingredientRow.TrackingState != Abstractions.Tracking.TrackingState.Deleted)
				{
					if (ingredientRow.InCalculation)
					{
						if (ingredientRow.IngredientType == IngredientType.Binder || ingredientRow.IngredientType == IngredientType.Leftover)
						{
							hasBinderOrLeftover = true;
							break;
						}
					}
				}
			}

			return hasBinderOrLeftover;
		}
	}
}
