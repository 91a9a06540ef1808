/*
 * Turns recipe input into predicted recipes with the colormatch engine, using the controller's
 * shared datasets. A manual recipe is converted to solids, then either corrected against a
 * physical sample or recomputed. Batch and formulation amounts are then adjusted, and the result
 * replaces PredictedRecipe. A prediction can also be built from absolute weights, and a full
 * search runs the engine for the main parameters and for each sub-template, filters out-of-range
 * recipes, merges, ranks and cuts the list. Before PredictedRecipe is overwritten, its sample is
 * merged into GarbageSamples unless that sample is already there.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

using C5;

using Selratia.Biz.Temporary;
using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Windows;
using Selratia.Localization.Abstractions;
using Selratia.Services.Legacy.ApplicationUtils;
using Selratia.Ui.Message.Windows;

using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Constants = Selratia.Domain.Constants;
using Selratia.Domain.Constants;

namespace Selratia.RecipeCalculation
{
	public partial class RecipeCalculationController : ControllerBase
	{
		/// <summary>
		/// inputIsSolids selects whether the entered solid recipe is rescaled as given or derived
		/// from formulation amounts. mode selects between correction and plain manual
		/// recalculation. If a correction finds nothing, the method returns before RecipeList,
		/// PredictedRecipe or RecipeSummary are touched.
		/// </summary>
		private void CalculateManualRecipe(bool inputIsSolids, Constants.MANUAL_RECIPE_CALC_MODE mode)
		{
			FormulationParametersBO forms = FormulationParameters;

			var combForSamples = CombinatoricsParametersForManualRecipe;
			combForSamples.SolveFlagsConflicts();

			var sample = new SampleBO();

			// The manual recipe combinatorics are written into a fresh sample, using the
			// volumetric flag of the first calculation parameter row. The target's thickness is
			// then copied onto it.
			combForSamples.ToSampleBo(sample, forms, ColorantSet, CalculationParameters.CalculationParameters[0].Volumetric);

			sample.Sample[0].Thickness = Target.Sample[0].Thickness;

			// Correction mode uses this derived set of formulation parameters, while the manual
			// path and the batch step keep using forms.
			var formsCorrection = RecipeCalculationControllerService.GetFormulationParamsForCorrection(inputIsSolids, mode, forms);

			SampleDS.SolidRecipeRow fixedFormPercentRow = null;
			var percentFormPer = 0.0;

			// Finds the fixed row (IsFixed or FixFormulationConcentration) with the largest
			// amount. For inks the amount column depends on InkDisplayType; otherwise it is the
			// formulation concentration. Example: fixed rows at 2.0 and 5.0 select the 5.0 row, so
			// percentFormPer is 5.0. The comparison is strict, so rows at 0 are never selected.
			foreach (SampleDS.SolidRecipeRow item in sample.SolidRecipe)
			{
				double Form_Percent = 0.0;
				var row = item;
				if (row.IsFixed || row.FixFormulationConcentration)
				{
					if (ColorantSet.IsInks)
					{
						switch (forms.FormulationParameter[0].InkDisplayType)
						{
							case (int)Constants.INK_DISPLAY_TYPE.HeavyInk:
								Form_Percent = row.HeavyInkAmount;
								break;
							case (int)Constants.INK_DISPLAY_TYPE.PasteInk:
								Form_Percent = row.PasteInkAmount;
								break;
							case (int)Constants.INK_DISPLAY_TYPE.PR_VOLUME:
								Form_Percent = row.PRInkAmount;
								break;
							default:
								break;
						}
					}
					else
					{
						if (inputIsSolids)
						{
							// For non-ink solids input Form_Percent stays 0, so no row is chosen
							// here. In any case, the scaling block further down also requires
							// !inputIsSolids.
							fixedFormPercentRow = null;
						}
						else
						{
							Form_Percent = row.FormulationConcentration;
						}
					}

					if (Form_Percent > percentFormPer)
					{
						fixedFormPercentRow = row;
						percentFormPer = Form_Percent;
					}
				}
			}

			// CalculateSolids
			BusinessLayer.I_BL_DALTELIX_API.IFormulation Formulation = new Formulation(ColorantSet);
			// Inks always get solids from the formulation. Other colorants entered as solids are
			// only rescaled, so ingredients can be added or removed freely.
			if (ColorantSet.IsInks)
			{
				Formulation.CalculateSolids(sample, forms, CalculationParameters.CalculationParameters[0].Volumetric);
			}
			else
			{
				if (inputIsSolids)
				{
					// This let us add and remove ingredients in Manual Recipe
					sample.ScaleSolidRecipe();
				}
				else
				{
					Formulation.CalculateSolids(sample, forms, CalculationParameters.CalculationParameters[0].Volumetric);
				}
			}

			// The solid recipe is fed back into the combinatorics, and its ingredient order is
			// handed to the main CombinatoricsParameters. These changes stay in place even if the
			// correction later fails.
			combForSamples.InitWithRecipeDs(IndustryTypeSafe.FromGuid(ColorantSet.Industry_OID), sample, CalculationParameters.CalculationParameters[0].Volumetric);
			CombinatoricsParameters.TakeOverIngredientSequence(combForSamples);

			// This is set before either engine call, so the correction and the manual path both
			// run with this limit.
			CalculationParameters.CalculationParameters[0].MaxDeltaE = 1000;

			var sampleResult = new SampleBO();
			var recipeSummary = new RecipeSummaryDS();

			TargetCorrected.SolidRecipe.Clear();

			// Because && binds tighter than ||, correction always applies to
			// CORRECT_RECIPE_WITH_ORIGINAL_COMPONENTS. It applies to SIMPLE_CLICK only while the
			// wizard is in CORRECT_RECIPE mode.
			var isCorrectionByFormulation =
				   mode == Constants.MANUAL_RECIPE_CALC_MODE.CORRECT_RECIPE_WITH_ORIGINAL_COMPONENTS
				|| mode == Constants.MANUAL_RECIPE_CALC_MODE.SIMPLE_CLICK && RecipeWizardMode == Constants.RECIPE_WIZARD_MODE.CORRECT_RECIPE;

			colormatch.CopyValuesToTarget(TargetCorrected, Standard, CalculationParameters);
			colormatch.ApplyOffsetToTarget(TargetCorrected, CalculationParameters);

			combForSamples.ManuallyChanged = true;

			if (isCorrectionByFormulation)
			{
				// The correction works against the physical sample and its backing with
				// formsCorrection. The final flag is true only for simple clicks.
				colormatch.CalculateCorrectionRecipeII(
					sampleResult,
					recipeSummary,
					PhysicalSampleForCorrection,
					PhysicalSampleBacking,
					TargetCorrected,
					ColorantSet,
					Backing,
					CalculationParameters,
					ExpertSystemParameters,
					formsCorrection,
					combForSamples,
					mode == Constants.MANUAL_RECIPE_CALC_MODE.SIMPLE_CLICK);
				// An empty result keeps the previous recipe lists. TargetCorrected has already
				// been reset and re-targeted at this point.
				if (sampleResult.Sample.Count == 0)
				{
					Log?.Warn("Could not find a correction. We keep the old result.");
					ShowInfoAboutFailedManualCorrection();
					return;
				}
			}
			else
			{
				colormatch.CalculateManualRecipe(
				sampleResult,
				recipeSummary,
				TargetCorrected,
				ColorantSet,
				Backing,
				CalculationParameters,
				ExpertSystemParameters,
				forms,
				combForSamples,
				mode);
			}


			// Copies fix flags from the input rows onto result rows with the same Ingredient_OID.
			// Result rows with no matching input row keep their own flags.
			foreach (SampleDS.SolidRecipeRow resultItems in sampleResult.SolidRecipe)
			{
				foreach (SampleDS.SolidRecipeRow sampleItem in sample.SolidRecipe)
				{
					if (sampleItem.Ingredient_OID == resultItems.Ingredient_OID)
					{
						resultItems.FixFormulationConcentration = sampleItem.FixFormulationConcentration;
						resultItems.IsFixed = sampleItem.IsFixed;
					}
				}
			}

			// Batch calculation
			if (forms.FormulationParameter[0].BatchCalculationMode == 0 || mode != Constants.MANUAL_RECIPE_CALC_MODE.CORRECT_RECIPE_WITH_ORIGINAL_COMPONENTS)
			{
				// A normal batch calculation runs unless binder addition is enabled and the mode
				// is correction with original components.
				Formulation.CalculateBatch(sampleResult, forms, CalculationParameters.CalculationParameters[0].Volumetric);
			}
			else // binder addition
			{
				// Binder addition computes the batch as additions to the physical sample. The
				// formulation amounts are then reset from the binder-and-white, binder, total
				// solid and ink amounts of the result's first sample.
				Formulation.CalculateBatchAddition(PhysicalSampleForCorrection, sampleResult, forms);
				var amountType = ColorantSet.ColorantSet[0].GetAmountType();
				forms.SetAmountBasedOnSolidRecipe(
					sampleResult.GetBinderAndWhiteAmountFromRecipe(sampleResult.Sample[0]),
					sampleResult.GetBinderAmountFromRecipe(sampleResult.Sample[0]),
					sampleResult.Sample[0].GetSolidRecipeRows().Sum(s => s.GetAmount(amountType.Enum)),
					sampleResult.Sample[0].GetInksAmount(amountType.Enum));
			}

			sampleResult.ManuallyChangedRecipe = CombinatoricsParametersForManualRecipe.ManuallyChanged;

			if (ManualRecipeMode == Constants.MANUAL_RECIPE_INPUT_MODE.ABSOLUTE_WEIGHT)
			{
				// In absolute weight mode the combinatorics XML is stored on the summary, but only
				// if the engine produced a summary row.
				if (recipeSummary.RecipeSummary.Count > 0)
					recipeSummary.RecipeSummary[0].CombinatoricsParametersXML = CombinatoricsParameters.GetXml();
			}

			// This flag comes from formsCorrection, not forms, and only suppresses scaling in
			// correction-with-original-components mode.
			var fixFormulationConcentration = formsCorrection.FormulationParameter[0].GetFixFormulationConcentration();

			//Scale the Recipe back to the Given Formulation Concentration!
			if (fixedFormPercentRow != null && !inputIsSolids)
			{
				// Rescales formulation quantities so that the fixed ingredient keeps the amount
				// the user entered. This happens only if such a row was found and the input was
				// not solids.
				if (!fixFormulationConcentration || mode != Constants.MANUAL_RECIPE_CALC_MODE.CORRECT_RECIPE_WITH_ORIGINAL_COMPONENTS)
				{
					SampleDS.SolidRecipeRow fixedFormPercentRowCorrected = null;

					// Each candidate is assigned and then cleared if it does not match, so the
					// variable ends null when the ingredient is missing from the result.
					foreach (var cor in sampleResult.SolidRecipe)
					{
						fixedFormPercentRowCorrected = cor;
						if (fixedFormPercentRowCorrected.Ingredient_OID == fixedFormPercentRow.Ingredient_OID) break;
						fixedFormPercentRowCorrected = null;
					}

					if (fixedFormPercentRowCorrected != null)
					{
						// Fix flags are restored from the input row, and a null flag counts as
						// false.
						fixedFormPercentRowCorrected.IsFixed = !fixedFormPercentRow.IsIsFixedNull() && fixedFormPercentRow.IsFixed;
						fixedFormPercentRowCorrected.FixFormulationConcentration = !fixedFormPercentRow.IsFixFormulationConcentrationNull() && fixedFormPercentRow.FixFormulationConcentration;

						var Form_Percent = 0d;
						if (ColorantSet.IsInks)
						{
							switch (forms.FormulationParameter[0].InkDisplayType)
							{
								case (int)Constants.INK_DISPLAY_TYPE.HeavyInk:
									Form_Percent = fixedFormPercentRowCorrected.HeavyInkAmount;
									break;
								case (int)Constants.INK_DISPLAY_TYPE.PasteInk:
									Form_Percent = fixedFormPercentRowCorrected.PasteInkAmount;
									break;
								case (int)Constants.INK_DISPLAY_TYPE.PR_VOLUME:
									Form_Percent = fixedFormPercentRowCorrected.PRInkAmount;
									break;
								default:
									break;
							}
						}
						else
						{
							Form_Percent = fixedFormPercentRowCorrected.FormulationConcentration;
						}

						// factor = original fixed amount / resulting amount. Example: entered 5.0,
						// result 4.0 gives a factor of 1.25, so a Volume of 100 becomes 125. A
						// result of 0 or less leaves the factor at 1.
						var factor = 1d; //multiple
						if (Form_Percent > 0)
						{
							factor = percentFormPer / Form_Percent;
						}

						forms.FormulationParameter[0].Volume *= factor;
						forms.FormulationParameter[0].Weight *= factor;
						forms.FormulationParameter[0].MasterBatch_Production *= factor;
					}
				}
			}
			// end scaling formulation concentration

			// set it to the domain object, attach change events ...
			FormulationParameters = FormulationParameters;

			// actualize the recipe list
			RecipeList.Set(sampleResult);

			// Links the selected result row to the new predicted sample's OID.
			if (SelectedResultRow != null && null != sampleResult && sampleResult.Sample.Count > 0)
			{
				SelectedResultRow.Predicted_Sample_OID = sampleResult.Sample[0].Sample_OID;
			}

			// The outgoing predicted sample is kept in GarbageSamples before Set overwrites it.
			// The lookup stops the same sample from being merged twice.
			if (PredictedRecipe.Sample.Count > 0 && GarbageSamples.Sample.FindBySample_OID(PredictedRecipe.Sample[0].Sample_OID) == null)
			{
				Log?.Info($"CalculateManualRecipe GarbageSamples + PredictedRecipe {PredictedRecipe.Sample[0].Sample_OID}");
				Log?.DebugFormat("CalculateManualRecipe GarbageSamples + PredictedRecipe {0}", PredictedRecipe.Sample[0].Sample_OID);
				GarbageSamples.Merge(PredictedRecipe);
			}
			// The order here is Set, then new GUIDs, then field copies. This is why the
			// correction-mode link further down reads the OID from PredictedRecipe and not from
			// sampleResult.
			PredictedRecipe.Set(sampleResult);
			PredictedRecipe.CreateNewGuids();
			PredictedRecipe.CopySomeFieldsToSolidRecipe(ColorantSet);
			RecipeSummary.Set(recipeSummary);
			PredictedRecipe.ManuallyChangedRecipe = CombinatoricsParametersForManualRecipe.ManuallyChanged;

			DataSetHelper.SetAllRowsToAdded(PredictedRecipe);

			// In correction-with-original-components mode, the selected row is linked again, this
			// time to PredictedRecipe's OID after CreateNewGuids.
			if (Constants.MANUAL_RECIPE_CALC_MODE.CORRECT_RECIPE_WITH_ORIGINAL_COMPONENTS == mode && SelectedResultRow != null && null != PredictedRecipe && PredictedRecipe.Sample.Count > 0)
			{
				SelectedResultRow.Predicted_Sample_OID = PredictedRecipe.Sample[0].Sample_OID;
			}
		}

		private void ShowInfoAboutFailedManualCorrection()
		{
			// Shows a localized information box when a manual correction yields no sample.
			MessageBoxHelper.Instance.Information(LiteralsResx.ManualCorrectionFailed);
		}

		/// <summary>
		/// Builds a sample from the manual recipe combinatorics and sets FormulationParameters
		/// amounts from its totals. It then computes solids and runs a correction against the
		/// physical sample. The result becomes PredictedRecipe, which is returned, and the return
		/// value is null if PredictedRecipe is null.
		/// </summary>
		internal SampleBO CalculatePredictionBasedOnAbsoluteWeight()
		{
			var tmpFormulation = new Formulation(ColorantSet);

			var wizCombinatorics = new SampleBO();
			CombinatoricsParametersForManualRecipe.ToSampleBo(wizCombinatorics, FormulationParameters, ColorantSet, CalculationParameters.CalculationParameters[0].Volumetric);
			var amountType = ColorantSet.ColorantSet[0].GetAmountType();
			FormulationParameters.SetAmountBasedOnSolidRecipe(
				wizCombinatorics.GetBinderAndWhiteAmountFromRecipe(wizCombinatorics.Sample[0]),
				wizCombinatorics.GetBinderAmountFromRecipe(wizCombinatorics.Sample[0]),
				wizCombinatorics.Sample[0].GetSolidRecipeRows().Sum(s => s.GetAmount(amountType.Enum)),
				wizCombinatorics.Sample[0].GetInksAmount(amountType.Enum));
			UpdateFormulationAmount(CombinatoricsParametersForManualRecipe);
			tmpFormulation.CalculateSolids(CombinatoricsParametersForManualRecipe, FormulationParameters, CalculationParameters.CalculationParameters[0].Volumetric);

			var recipeList = new SampleBO();
			var recipeSummary = new RecipeSummaryBO();
			var target = new TargetBO();
			// The correction runs on a separate TargetBO filled from TargetCorrected, with its
			// solid recipe cleared.
			target.Set(TargetCorrected);
			target.SolidRecipe.Clear();

			// Unlike the manual path, this correction uses FormulationParameters directly and
			// always passes true as the final flag.
			colormatch.CalculateCorrectionRecipeII(recipeList, recipeSummary, PhysicalSampleForCorrection, PhysicalSampleBacking, target, ColorantSet, Backing, CalculationParameters, ExpertSystemParameters, FormulationParameters, CombinatoricsParametersForManualRecipe, true);

			// scale the Recipe back to the Given Formulation Concentration
			FormulationParameters.FireChangedEvent();
			// The change event fires first, and the recipe is then scaled back to the formulation
			// concentrations.
			recipeList.ScaleFormulationConcentrations(FormulationParameters, null);

			// Fix flags are taken from the sample built at the start of the method.
			recipeList.CopyFixFlagsFrom(wizCombinatorics);
			recipeList.CreateNewGuids();
			recipeList.ManuallyChangedRecipe = true;

			if (PredictedRecipe != null && PredictedRecipe.Sample.Count > 0 && GarbageSamples.Sample.FindBySample_OID(PredictedRecipe.Sample[0].Sample_OID) == null)
			{
				Log?.Info($"CalculatePredictionBasedOnAbsoluteWeight GarbageSamples + PredictedRecipe {PredictedRecipe.Sample[0].Sample_OID}");
				Log?.DebugFormat("CalculatePredictionBasedOnAbsoluteWeight GarbageSamples + PredictedRecipe {0}", PredictedRecipe.Sample[0].Sample_OID);
				GarbageSamples.Merge(PredictedRecipe);
			}

			if (PredictedRecipe != null)
			{
				PredictedRecipe.Set(recipeList);
				DataSetHelper.SetAllRowsToAdded(PredictedRecipe);
			}

			return PredictedRecipe;
		}

		/// <summary>
		/// Each read calls the service again and builds the sample anew from Result, ColorantSet,
		/// FormulationParameters, CalculationParameters and SampleCache. CalculateManualRecipe can
		/// therefore create it twice.
		/// </summary>
		private SampleBO PhysicalSampleForCorrection
		{
			get
			{
				return RecipeCalculationControllerService.CreatePhysicalSampleForCorrection(Result, ColorantSet, FormulationParameters, CalculationParameters, SampleCache);
			}
		}

		/// <summary>
		/// Runs the full recipe search and leaves the results in tempRecipeList and
		/// tempRecipeSummary. The first calculation parameter row supplies the recipe count limit.
		/// An empty outcome is recorded in RecipeCalcException rather than thrown.
		/// </summary>
		internal void CalculateRecipe()
		{
			RegistryReaderWriter.Instance.IncrementRecipeCounter();

			tempRecipeList = new SampleBO();
			tempRecipeSummary = new RecipeSummaryBO();

			if (Log?.IsDebugEnabled ?? false)
			{
				#region for debug only
				//It is possible to debug engine to understand why rec result is not empty

				byte[] vbCrLf = Encoding.UTF8.GetBytes(Environment.NewLine);
				// With debug logging on, the XML of every engine input is written into one stream
				// with newline separators and logged as UTF-8 text.
				MemoryStream ms = new MemoryStream();
				Log?.Debug("RecipeCalculationController.CalculateRecipe()");
				Standard.WriteXml(ms);
				ms.Write(vbCrLf, 0, vbCrLf.Length);
				TargetCorrected.WriteXml(ms);
				ms.Write(vbCrLf, 0, vbCrLf.Length);
				Backing.WriteXml(ms);
				ms.Write(vbCrLf, 0, vbCrLf.Length);
				ColorantSet.WriteXml(ms);
				ms.Write(vbCrLf, 0, vbCrLf.Length);
				CalculationParameters.WriteXml(ms);
				ms.Write(vbCrLf, 0, vbCrLf.Length);
				ExpertSystemParameters.WriteXml(ms);
				ms.Write(vbCrLf, 0, vbCrLf.Length);
				FormulationParameters.WriteXml(ms);
				ms.Write(vbCrLf, 0, vbCrLf.Length);
				CombinatoricsParameters.WriteXml(ms);
				ms.Write(vbCrLf, 0, vbCrLf.Length);
				Log?.Debug(Encoding.UTF8.GetString(ms.ToArray()));
				#endregion
			}

			// Accepts the pending changes on TargetCorrected before its values are passed to the
			// engine.
			TargetCorrected.AcceptChanges();

			var c = new CalculateRecipesParameters(Standard, TargetCorrected, ColorantSet, Backing, CalculationParameters, ExpertSystemParameters, FormulationParameters, CombinatoricsParameters, ResultRow?.Name);

			// Leftover ingredients that are mandatory or assigned to a pot, with a stock below
			// 1e-7, are only logged at debug level. They are not removed or altered here.
			foreach (var ingredient in CombinatoricsParameters.Ingredient)
			{
				if (ingredient.IsLeftOver())
				{
					if (ingredient.Mandatory || ingredient.Pot1 || ingredient.Pot2 || ingredient.Pot3)
					{
						if (!ingredient.IsInStockAmountNull() && ingredient.InStockAmount < 0.0000001d)
						{
							Log?.DebugFormat("{0}: '{1}' | '{2}'.", LiteralsResx.UseOfLeftoverWith0AmountNotPossible, ingredient.IsNameNull() ? "?" : ingredient.Name, ingredient.InStockAmount);
						}
					}
				}
			}

			colormatch.CalculateRecipesV3(
				tempRecipeList,
				tempRecipeSummary,
				c);

			{	//Calculate min max values with changed criteria
				// Null limits default to a contrast range of 0 to 100 and MI loading limits of
				// 100. Pigment loads stay NaN unless GetPigmentLoad sets them.
				var calcParam = c.CalculationParams.CalculationParameters[0];
				double ColorantLimitMin = calcParam.IsContrastLowerLimitNull() ? 0 : calcParam.ContrastLowerLimit;
				double ColorantLimitMax = calcParam.IsContrastUpperLimitNull() ? 100 : calcParam.ContrastUpperLimit;
				double LoadingLimitMI1 = calcParam.IsMaxMI1Null() ? 100 : calcParam.MaxMI1;
				double LoadingLimitMI2 = calcParam.IsMaxMI2Null() ? 100 : calcParam.MaxMI2;
				double MinPigmentLoad = Double.NaN;
				double MaxPigmentLoad = Double.NaN;
				double MinWhitePigmentLoad = Double.NaN;

				CombinatoricsParameters.GetPigmentLoad(ref MinPigmentLoad, ref MaxPigmentLoad, ref MinWhitePigmentLoad);

				var removeRecipesWithBadExpertRating = ExpertSystemParameters.GetRemoveRecipesWithBadExpertRating();
				var considerContrast = !calcParam.DisableContrastOptimization;

				colormatch.RemoveOutOfRangeRecipes(
					tempRecipeList,
					tempRecipeSummary,
					calcParam.MaxDeltaE,
					considerContrast,
					ColorantLimitMin,
					ColorantLimitMax,
					LoadingLimitMI1,
					LoadingLimitMI2,
					MinPigmentLoad,
					MaxPigmentLoad,
					MinWhitePigmentLoad,
					null,
					calcParam.NoDigitsColorimetry,
					CombinatoricsParameters,
					calcParam.Volumetric,
					removeRecipesWithBadExpertRating);
			}	//Calculate min max values with changed criteria

			#region Sub template calculation and merge
			// Each sub-template is loaded by Template_OID and runs with its own combinatorics and
			// calculation parameters. It shares the main standard, target, colorant set, backing,
			// expert and formulation parameters. Its recipes are filtered with its own limits and
			// then merged into the main lists.
			if (CalculationParameters.SubTemplate.Count > 0)
			{
				#region calculate sub template
				foreach (var row in CalculationParameters.SubTemplate)
				{
					ResultDS subTemplateResult = GetColibriPersistenceManager().GetResultDS(row.Template_OID);
					if (subTemplateResult.Result.Count > 0)
					{
						GetColibriPersistenceManager().InPlaceBlobberLoadBlobs(subTemplateResult.Result[0]);

						var comb = new CombinatoricsParametersBO(subTemplateResult.Result[0].CombinatoricsParameters);
						var calc = new CalculationParametersBO(subTemplateResult.Result[0].CalculationParameters);
						var tmpRecipeList = new SampleBO();
						var tmpRecipeSummary = new RecipeSummaryDS();

						// Conflicts between the sub-template's combinatorics and the current
						// colorant set are resolved before the engine runs.
						comb.SolveColorantSetConflicts(ColorantSet);

						var tmpParam = new CalculateRecipesParameters(
							Standard,
							TargetCorrected,
							ColorantSet,
							Backing,
							calc,
							ExpertSystemParameters,
							FormulationParameters,
							comb,
							subTemplateResult.Result[0].Name
							);

						colormatch.CalculateRecipesV3(
							tmpRecipeList,
							tmpRecipeSummary,
							tmpParam);

						//Calculate min max values again with changed criteria
						var sbCalcParam = calc.CalculationParameters[0];
						// These are the same null defaults as for the main calculation, but read
						// from the sub-template's own parameters.
						double ColorantLimitMin = sbCalcParam.IsContrastLowerLimitNull() ? 0 : sbCalcParam.ContrastLowerLimit;
						double ColorantLimitMax = sbCalcParam.IsContrastUpperLimitNull() ? 100 : sbCalcParam.ContrastUpperLimit;
						double LoadingLimitMI1 = sbCalcParam.IsMaxMI1Null() ? 100 : sbCalcParam.MaxMI1;
						double LoadingLimitMI2 = sbCalcParam.IsMaxMI2Null() ? 100 : sbCalcParam.MaxMI2;
						double MinPigmentLoad = Double.NaN;
						double MaxPigmentLoad = Double.NaN;
						double MinWhitePigmentLoad = Double.NaN;

						comb.GetPigmentLoad(ref MinPigmentLoad, ref MaxPigmentLoad, ref MinWhitePigmentLoad);

						var removeRecipesWithBadExpertRating = ExpertSystemParameters.GetRemoveRecipesWithBadExpertRating();
						var considerContrast = !sbCalcParam.DisableContrastOptimization;

						colormatch.RemoveOutOfRangeRecipes(
							tmpRecipeList,
							tmpRecipeSummary,
							sbCalcParam.MaxDeltaE,
							considerContrast,
							ColorantLimitMin,
							ColorantLimitMax,
							LoadingLimitMI1,
							LoadingLimitMI2,
							MinPigmentLoad,
							MaxPigmentLoad,
							MinWhitePigmentLoad,
							null,
							sbCalcParam.NoDigitsColorimetry,
							comb,
							sbCalcParam.Volumetric,
							removeRecipesWithBadExpertRating);

						tempRecipeList.Merge(tmpRecipeList);
						tempRecipeSummary.Merge(tmpRecipeSummary);
					}
					else
					{
						// A sub-template that no longer exists only raises a warning and is
						// skipped.
						MessageBoxHelper.Instance.Warning("SUBTEMPLATE_DISAPPEARED", row.TemplateName);
					}
				}
				#endregion
			}
			#endregion

			//recalculate RECIPE_RANKING for virtual ingredients!!!!
			colormatch.CalculateRecipeRanking(tempRecipeSummary, c.CalculationParams, c.TargetBo, 0.0m);
			// Ranking is recalculated over the merged summary first. The list is then cut to
			// NumberOfRecipes from the main parameters, so sub-template recipes compete for the
			// same slots.
			colormatch.CutRecipeList(tempRecipeList, tempRecipeSummary, CalculationParameters.CalculationParameters[0].NumberOfRecipes);
			// The exception object is assigned, not thrown.
			if (tempRecipeList.Sample.Count == 0)
				RecipeCalcException = new NoRecipeWithinLimitsFound();
			if (Log?.IsDebugEnabled ?? false)
			{
                Log?.Debug(tempRecipeList);
            }

		}
	}
}
