/*
 * Converts the solid-recipe rows of samples between solids concentrations (Concentration) and
 * batch amounts (FormulationConcentration), and prices the results. The forward path runs
 * CalculateBatch, then CalculateBatchForSingleSample, then Calculate in Solids2Batch mode, then a
 * formulation-type step (PHR, percentage, shots or pigment ratio) and finally tint strength. The
 * reverse path runs CalculateSolids, then Batch2Solids or PigmentRatio2Solids, then reversed tint
 * strength, then volumetric content. Inks are handed to ink services and paints, coatings and
 * plastics go to the scientific-engine calculator, chosen by the instance's industry.
 * CalculateBatchAddition and CalculateCost write into corrected recipes, sample Price and recipe
 * summaries. Every path reads only the first FormulationParameter row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.Biz.Temporary;
using Selratia.BusinessObject;
using Selratia.Computation.Matching.Calculation;
using Selratia.Computation.Matching.Calculation.CalcSe;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Constants;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.DataLayer.SharedBlob;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.ScientificEngine.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using log4net;

namespace Selratia.BusinessLayer
{
/// <summary>
/// Instances carry the industry and, optionally, the colorant set that pick the calculation branch
/// and the solvent and binder names. The static members share the services below.
/// </summary>
public class Formulation : I_BL_DALTELIX_API.IFormulation
{
   private static readonly ILog Log = LogManager.GetLogger(typeof(Formulation));

   /// <summary>
   /// These services are created through the ObjectFactory when the type initializes. One copy is
   /// shared by every instance and by the static cost, conversion and helper methods.
   /// </summary>
   private static readonly IInkFilmThicknessSubroutine InkFilmThicknessSubroutine =
      ObjectFactory.Create<IInkFilmThicknessSubroutine>();

   private static readonly IFormulationService FormulationService =
      ObjectFactory.Create<IFormulationService>();

   private static readonly IInkFormulationService InkFormulationService =
      ObjectFactory.Create<IInkFormulationService>();

   private static readonly IVolumetricGravimetricService VolumetricGravimetricService =
      ObjectFactory.Create<IVolumetricGravimetricService>();

   private static readonly ISelratiaCalc Calc = ObjectFactory.Create<ISelratiaCalc>();

   /// <summary>
   /// Compared against the INDUSTRY_GUID constants. For industries other than inks, paints/coatings
   /// or plastics, CalculateBatchForSingleSample does nothing. CalculateSolidsForSingleSample for
   /// such industries still runs the tint-strength reversal and the volumetric conversion.
   /// </summary>
   private readonly Guid industryOid;
   /// <summary>
   /// Null when the Guid constructor was used. The name helpers then fall back to localized
   /// literals, and the combinatorics overloads pass this value straight into a new ColorantSetBO.
   /// </summary>
   private ColorantSetDS colorantSetDs;

   public Formulation(Guid industryOid)
   {
      this.industryOid = industryOid;
   }

   public Formulation(ColorantSetDS colorantSetDs)
   {
      this.colorantSetDs = colorantSetDs;
      // Takes the industry from the first ColorantSet row, so the dataset must contain at least
      // one colorant set row.
      industryOid = colorantSetDs.ColorantSet[0].Industry_OID;
   }

   /// <summary>
   /// Changes solids amount by the delta thickness calculated based on the selected parameters
   /// </summary>
   /// <param name="sample"></param>
   /// <param name="formulationParameters"></param>
   public void AdjustThickness(SampleBO sample, FormulationParametersDS formulationParameters)
   {
      // The SampleBO is passed on as the SampleDS argument. Every row of its Sample table is
      // adjusted in turn with the same parameters.
      foreach (var sampleRow in sample.Sample)
      {
         AdjustThickness(sample, sampleRow, formulationParameters);
      }
   }

   /// <summary>
   /// Changes solids amount by the delta thickness calculated based on the selected parameters
   /// </summary>
   /// <param name="sample"></param>
   /// <param name="sampleRow"></param>
   /// <param name="formulationParameters"></param>
   public void AdjustThickness(SampleDS sample, SampleDS.SampleRow sampleRow, FormulationParametersDS formulationParameters)
   {
      // Ink film thickness is only adjusted when UseThicknessDefinition is set and true. The
      // guards run in this order, so non-ink industries reach the exception below only when a
      // thickness definition is both enabled and loaded.
      if (formulationParameters.FormulationParameter[0].IsUseThicknessDefinitionNull()
          || !formulationParameters.FormulationParameter[0].UseThicknessDefinition)
      {
         return;
      }

      // An empty Oid counts as "no definition available". This is a silent, logged no-op rather
      // than an error.
      if (formulationParameters.FormulationParameter[0].GetThicknessDefinition().Oid == Guid.Empty)
      {
         Log.Debug("No ThicknessDefinition found => not loaded or not defined => no ink film thickness adjustment.");
         return;
      }

      if (industryOid != INDUSTRY_GUID.INKS)
      {
         throw new NotImplementedException("Only available for ink industry.");
      }

      // The amount type below is derived from InkDisplayType, so a missing value is rejected
      // before the subroutine runs.
      if (formulationParameters.FormulationParameter[0].IsInkDisplayTypeNull())
      {
         throw new ArgumentException("formulationParameters.InkDisplayType == null");
      }

      Log.Debug("Using CoatingType Undefined.");
      // The coating type is fixed to Undefined, and the amount type follows the ink display type.
      // For example, a PasteInk display adjusts paste ink amounts.
      InkFilmThicknessSubroutine.AdjustInkFilmThickness(
         sampleRow,
         AmountType.GetAmountTypeFromInkDisplayType((INK_DISPLAY_TYPE)formulationParameters.FormulationParameter[0].InkDisplayType).Enum,
         CoatingTypeEnum.Undefined,
         formulationParameters.FormulationParameter[0].GetThicknessDefinition());
   }

   /// <summary>
   /// Wraps the dataset in a SampleBO so the BO overload can run on it. Afterwards the caller's
   /// dataset is cleared and the BO merged in, so its rows are replaced by the calculated ones
   /// rather than combined with the old rows.
   /// </summary>
   public void CalculateBatch(SampleDS samples, FormulationParametersDS fP, bool isVolumetric)
   {
      if (samples == null)
      {
         Log.Info("CalculateBatch samples == null => return");
         return;
      }

      var sampleBo = new SampleBO(samples);
      this.CalculateBatch(sampleBo, new FormulationParametersBO(fP), isVolumetric);

      samples.Clear();
      samples.Merge(sampleBo);
   }

   public void CalculateBatch(SampleBO samples, FormulationParametersBO fP, bool isVolumetric)
   {
      // Returns without change when there is no parameter row or the dataset has no solid recipe
      // rows at all.
      if (samples == null || fP == null || fP.FormulationParameter.Count == 0 ||
          samples.SolidRecipe.Count == 0)
      {
         return;
      }

      // Deleted rows are skipped because reading the current values of a deleted DataRow throws.
      // Only live samples get batch amounts.
      var e = samples.Sample.GetEnumerator();
      while (e.MoveNext())
      {
         var sampleRow = (SampleDS.SampleRow)e.Current;
         if (((DataRow)sampleRow).RowState == DataRowState.Deleted)
         {
            continue;
         }

         this.CalculateBatchForSingleSample(sampleRow, fP, isVolumetric);
      }
   }

   /// <summary>
   /// Builds a fresh SampleBO from the combinatorics definition and this instance's colorant set,
   /// then calculates batch amounts. The result is fed back into the combinatorics object with
   /// InitWithRecipeDs, so the order build, calculate, init is required.
   /// </summary>
   public void CalculateBatch(CombinatoricsParametersBO combinatoricsParameters, FormulationParametersBO fP, bool volumetric)
   {
      var sampleBo = new SampleBO();
      combinatoricsParameters.ToSampleBo(sampleBo, fP, new ColorantSetBO(this.colorantSetDs), volumetric);

      this.CalculateBatch(sampleBo, fP, volumetric);
      combinatoricsParameters.InitWithRecipeDs(IndustryTypeSafe.FromGuid(industryOid), sampleBo, volumetric);
   }

   public void CalculateBatchForSingleSample(SampleDS.SampleRow sampleRow, FormulationParametersDS fP, bool isVolumetric)
   {
      // Taken once up front. It is used only to rename the carrier row in the Masterbatch and
      // Concentrate case.
      var recipeRows = sampleRow.GetSolidRecipeRows();
      var formulationParameters = fP.FormulationParameter[0];

      // Ink batches are computed entirely by the ink formulation service. It uses a partial
      // formulation built from this instance's industry and its solvent and technical binder
      // names, and the type-specific steps below never run for inks.
      if (INDUSTRY_GUID.INKS == industryOid)
      {
         IPartialFormulation partialFormulation = FormulationService.CreatePartialFormulation(this.industryOid, this.GetSolventNameOrDefault(), this.GetTechBinderNameOrDefault(), CoatingTypeEnum.Undefined);
         InkFormulationService.CalculateBatchForSingleSampleForInks(partialFormulation, sampleRow, formulationParameters, isVolumetric, null);
         return;
      }

      if (INDUSTRY_GUID.PAINTS_COATINGS == industryOid ||
          INDUSTRY_GUID.PLASTICS == industryOid)
      {
         // The engine call fills FormulationConcentration first, and every case below rescales
         // that column. Within a case, PHR runs before percentage. For example, with Weight 500
         // and a binder sum of 20, PHR scales the binder to 500, and the percentage step then
         // divides by 5, giving 100.
         Calculate(CalcMode.Solids2Batch, sampleRow, fP, isVolumetric);

         // Handling of some additional formulation types
         switch ((FORMULATION_TYPE)formulationParameters.FormulationType)
         {
            case FORMULATION_TYPE.COLOR_PASTE:
               if (formulationParameters.IsPHR)
               {
                  CalculatePhr(sampleRow, formulationParameters.Weight, formulationParameters.IsBinderAndWhiteCombined);
               }

               if (formulationParameters.ShowPercentage)
               {
                  CalculatePercentage(sampleRow, formulationParameters.Weight, "FormulationConcentration");
               }
               break;
            case FORMULATION_TYPE.Masterbatch:
            case FORMULATION_TYPE.Concentrate:
               if (formulationParameters.IsPHR)
               {
                  CalculatePhr(sampleRow, formulationParameters.MasterBatch_Production, false);
               }

               if (formulationParameters.ShowPercentage)
               {
                  CalculatePercentage(sampleRow, formulationParameters.MasterBatch_Production, "FormulationConcentration");
               }

               if (!formulationParameters.IsMasterBatch_CarrierNull() &&
                   formulationParameters.MasterBatch_Carrier.Length > 0)
               {
                  // A non-empty carrier name overwrites the IngredientName of the first row
                  // returned by GetSolidRecipeRows.
                  recipeRows[0].IngredientName = formulationParameters.MasterBatch_Carrier;
               }

               break;
            case FORMULATION_TYPE.BINDER_SOLUTION:
            case FORMULATION_TYPE.Shots:
               if (formulationParameters.IsPHR)
               {
                  CalculatePhr(sampleRow, formulationParameters.Volume, formulationParameters.IsBinderAndWhiteCombined);
               }

               // Shots are converted to shot counts by CalculateShot, and ShowPercentage is
               // ignored for them. Only BINDER_SOLUTION uses Volume as the percentage base.
               if (formulationParameters.FormulationType == (int)FORMULATION_TYPE.Shots)
               {
                  CalculateShot(sampleRow, fP);
               }
               else
               {
                  if (formulationParameters.ShowPercentage)
                  {
                     CalculatePercentage(sampleRow, formulationParameters.Volume, "FormulationConcentration");
                  }
               }

               break;
            case FORMULATION_TYPE.PigmentRatio:
               // Solids2PigmentRatio rewrites FormulationConcentration from the solids
               // Concentration column. It replaces what the engine call above wrote for the rows
               // it touches.
               Solids2PigmentRatio(sampleRow);
               break;
         }

         if (formulationParameters.UseTintStrength)
         {
            // Runs last, so it rescales the already converted amounts: PHR, percentage or shot
            // counts.
            ApplyFormulationTintStrength(sampleRow, fP);
         }
      }
   }

   /// <summary>
   /// Mirror of the combinatorics CalculateBatch overload, but it derives solids from batch amounts
   /// before InitWithRecipeDs reads the sample back.
   /// </summary>
   public void CalculateSolids(CombinatoricsParametersBO combinatoricsParameters, FormulationParametersBO fP, bool volumetric)
   {
      var sampleBo = new SampleBO();
      combinatoricsParameters.ToSampleBo(sampleBo, fP, new ColorantSetBO(colorantSetDs),
                                         volumetric);

      this.CalculateSolids(sampleBo, fP, volumetric);
      combinatoricsParameters.InitWithRecipeDs(IndustryTypeSafe.FromGuid(industryOid), sampleBo, volumetric);
   }

   public void CalculateSolids(SampleBO samples, FormulationParametersBO fP, bool isVolumetric)
   {
      // Same guards as CalculateBatch: nothing happens without a parameter row or solid recipe
      // rows, and deleted samples are skipped.
      if (samples == null || fP == null || fP.FormulationParameter.Count == 0 ||
          samples.SolidRecipe.Count == 0)
      {
         return;
      }

      var e = samples.Sample.GetEnumerator();
      while (e.MoveNext())
      {
         var sampleRow = (SampleDS.SampleRow)e.Current;
         if (((DataRow)sampleRow).RowState == DataRowState.Deleted)
         {
            continue;
         }

         this.CalculateSolidsForSingleSample(sampleRow, fP, isVolumetric);
      }
   }

   private void CalculateSolidsForSingleSample(SampleDS.SampleRow sampleRow, FormulationParametersDS fP, bool isVolumetric)
   {
      // Inks delegate the solids calculation to the ink service. The tint reversal and the
      // volumetric conversion below still run for them.
      if (INDUSTRY_GUID.INKS == industryOid)
      {
         IPartialFormulation partialFormulation = FormulationService.CreatePartialFormulation(this.industryOid, this.GetSolventNameOrDefault(), this.GetTechBinderNameOrDefault(), CoatingTypeEnum.Undefined);
         InkFormulationService.CalculateSolidsForSingleSampleForInks(partialFormulation, sampleRow, fP.FormulationParameter[0], isVolumetric, null);

      }
      else if (INDUSTRY_GUID.PAINTS_COATINGS == industryOid ||
               INDUSTRY_GUID.PLASTICS == industryOid)
      {
         // Pigment-ratio recipes are inverted locally. Every other type asks the engine to derive
         // Concentration from FormulationConcentration.
         if (fP.FormulationParameter[0].FormulationType != (int)FORMULATION_TYPE.PigmentRatio)
         {
            Calculate(CalcMode.Batch2Solids, sampleRow, fP, isVolumetric);
         }
         else
         {
            PigmentRatio2Solids(sampleRow);
         }
      }

      // Reverses tint strength on the freshly computed Concentration column. It must follow the
      // solids calculation, which would otherwise overwrite it.
      if (fP.FormulationParameter[0].UseTintStrength)
      {
         ReverseFormulationTintStrength(sampleRow, fP);
      }

      // Volumetric content is derived from the final solids, so it is computed after tint strength
      // has been reversed.
      FromSolidsToVolumetricContent(sampleRow);
   }

   /// <summary>
   /// Writes into correctedRecipe, for each ingredient, the amount still to add on top of what the
   /// physical sample already holds. Only the first Sample row of each object is used. The columns
   /// depend on industry and ink display type. THEORY_VS_PHYSICAL takes direct differences; other
   /// types first scale the whole corrected recipe so no ingredient needs removing.
   /// </summary>
   public void CalculateBatchAddition(SampleBO physicalSample, SampleBO correctedRecipe,
                                      FormulationParametersBO fP)
   {
      SampleDS.SolidRecipeRow newSolidRecipeRow,
                              oldSolidRecipeRow;

      DataColumn batchAdditionColumn = null;
      DataColumn newRecipeColumn = null;
      DataColumn oldRecipeColumn = null;

      var initializedFormulationParameters = fP.FormulationParameter[0];

      // ensure that batch addition upgrade has run
      fP.UpgradeBatchAdditionLimits();

      var batchAdditionType = (BATCH_ADDITION_TYPE)initializedFormulationParameters.BatchAdditionType;

      // A null InkDisplayType is treated as 0 when choosing the ink amount type and columns.
      var inkDisplayType =
         (INK_DISPLAY_TYPE)(initializedFormulationParameters.IsInkDisplayTypeNull()
                               ? 0
                               : initializedFormulationParameters.InkDisplayType);


      // skip to calculate dosages if the correctedRecipe has been manually modified
      // Ticket 29319
      if (correctedRecipe.ManuallyChangedRecipe)
      {
         // Compares totals in the ink display amount type for inks and in Formulation amounts
         // otherwise. A manually changed recipe is recalculated only when it asks for less than
         // the physical sample, either in total or for some single ingredient.
         AmountType amountType = industryOid == INDUSTRY_GUID.INKS ?
            AmountType.GetAmountTypeFromInkDisplayType(inkDisplayType) : AmountType.Formulation;

         var physicalAmount = physicalSample.Sample[0].GetTotalAmount(amountType.Enum);
         var correctedAmount = correctedRecipe.Sample[0].GetTotalAmount(amountType.Enum);

         bool isNewAmountSmaller = correctedAmount < physicalAmount;
         bool isNewAnyAdditionSmaller = false;
         var physicalRecipes = physicalSample.Sample[0].GetOrderedSolidRecipes();
         var correctedRecipes = correctedRecipe.Sample[0].GetOrderedSolidRecipes();
         foreach (var physicalSolidRecipe in physicalRecipes)
         {
            // Physical ingredients with no counterpart in the corrected recipe do not affect the
            // decision. The loop stops at the first ingredient found lower.
            var correctedSolidRecipe = correctedRecipes.FirstOrDefault(i => i.IngredientOid == physicalSolidRecipe.IngredientOid);
            if (correctedSolidRecipe != null)
            {
               double physicalPigmentAmount = physicalSolidRecipe.GetAmount(amountType.Enum);
               double correctedPigmentAmount = correctedSolidRecipe.GetAmount(amountType.Enum);
               // The 1E-07 tolerance keeps floating-point noise from counting as a reduction. For
               // example, physical 5 against corrected 4 is flagged, while 5 against 4.99999999 is
               // not.
               if (correctedPigmentAmount + 1E-07 < physicalPigmentAmount)
               {
                  Log.DebugFormat(
                     "Negative batch addition amount ({0} vs. {1}) detected for ingredient '{2}'.",
                     physicalPigmentAmount,
                     correctedPigmentAmount,
                     physicalSolidRecipe.IngredientName);
                  isNewAnyAdditionSmaller = true;
                  break;
               }
            }
         }
         if (isNewAmountSmaller)
         {
            Log.InfoFormat(
               "Corrected recipe amount ({0}) is less than physical recipe amount ({1}). Even though the recipe is manually changed, we execute the calculate batch addition method.",
               correctedAmount,
               physicalAmount);
         }
         else if (isNewAnyAdditionSmaller)
         {
            Log.InfoFormat(
                     "Corrected recipe amount is partially less than physical recipe amount. Even though the recipe is manually changed, we execute the calculate batch addition method.");
         }
         else
         {
            // Neither the total nor any ingredient went down, so the manual recipe is left exactly
            // as the user entered it.
            return;
         }
      }

      if (INDUSTRY_GUID.PLASTICS == industryOid ||
          INDUSTRY_GUID.PAINTS_COATINGS == industryOid)
      {
         // batchAdditionColumn is read from the physical sample. newRecipeColumn and
         // oldRecipeColumn belong to the corrected recipe: the first holds its amount, the second
         // receives the computed addition.
         batchAdditionColumn = physicalSample.SolidRecipe.FormulationConcentrationColumn;
         newRecipeColumn = correctedRecipe.SolidRecipe.FormulationConcentrationColumn;
         oldRecipeColumn = correctedRecipe.SolidRecipe.FormulationConcentration_1Column;
      }
      else if (INDUSTRY_GUID.INKS == industryOid)
      {
         // Only these three display types assign the column trio. Any other display type leaves
         // the columns null.
         switch (inkDisplayType)
         {
            case INK_DISPLAY_TYPE.PasteInk:
            {
               batchAdditionColumn = physicalSample.SolidRecipe.PasteInkAmountColumn;
               newRecipeColumn = correctedRecipe.SolidRecipe.PasteInkAmountColumn;
               oldRecipeColumn = correctedRecipe.SolidRecipe.PasteInkAdditionColumn;
            }
               break;
            case INK_DISPLAY_TYPE.HeavyInk:
            {
               batchAdditionColumn = physicalSample.SolidRecipe.HeavyInkAmountColumn;
               newRecipeColumn = correctedRecipe.SolidRecipe.HeavyInkAmountColumn;
               oldRecipeColumn = correctedRecipe.SolidRecipe.HeavyInkAdditionColumn;
            }
               break;
            case INK_DISPLAY_TYPE.PrintReadyInk:
            {
               batchAdditionColumn = physicalSample.SolidRecipe.PRInkAmountColumn;
               newRecipeColumn = correctedRecipe.SolidRecipe.PRInkAmountColumn;
               oldRecipeColumn = correctedRecipe.SolidRecipe.PRInkAdditionColumn;
            }
               break;
         }
      }

      // For each corrected ingredient, addition = new minus physical. For example, new 8 and
      // physical 10 gives -2, which is clamped: the addition becomes 0 and the new amount is
      // raised to 10. Ingredients missing from the physical sample get their whole new amount as
      // the addition.
      if (batchAdditionType == BATCH_ADDITION_TYPE.THEORY_VS_PHYSICAL)
      {
         foreach (SampleDS.SolidRecipeRow correctedrow in correctedRecipe.Sample[0].GetSolidRecipeRows())
         {
            newSolidRecipeRow = correctedrow;
            Guid ingredientOid = newSolidRecipeRow.Ingredient_OID;
            bool found = false;

            foreach (SampleDS.SolidRecipeRow physicalrow in physicalSample.Sample[0].GetSolidRecipeRows())
            {
               oldSolidRecipeRow = physicalrow;

               if (ingredientOid == oldSolidRecipeRow.Ingredient_OID)
               {
                  newSolidRecipeRow[oldRecipeColumn] = (double)newSolidRecipeRow[newRecipeColumn] - (double)oldSolidRecipeRow[batchAdditionColumn];
                  found = true;
                  if ((double)newSolidRecipeRow[oldRecipeColumn] < 0.0)
                  {
                     newSolidRecipeRow[oldRecipeColumn] = 0.0;
                     newSolidRecipeRow[newRecipeColumn] = oldSolidRecipeRow[batchAdditionColumn];
                  }
               }
            }

            if (!found)
            {
               // all ingredients in the recipe have to be included in the samples recipe
               // if the newly added ingredient was not matched before
               newSolidRecipeRow[oldRecipeColumn] = (double)newSolidRecipeRow[newRecipeColumn];
            }
         }
      }
      else
      {
         // limit becomes the largest physical/corrected ratio over matched ingredients. oldSum
         // totals the physical amounts that entered that ratio, and newSum later totals the scaled
         // corrected amounts.
         var limit = 0.0;
         var colorimetricLimit = 0.0;
         var type = IngredientType.None;
         var oldSum = 0.0;
         var newSum = 0.0;
         var allFixed = true;
         var anyFixed = false;
         //compute max dosage factor
         foreach (SampleDS.SolidRecipeRow newrow in correctedRecipe.Sample[0].GetSolidRecipeRows())
         {
            newSolidRecipeRow = newrow;
            // allFixed stays true only when every corrected row has a non-null, true IsFixed.
            // anyFixed is true as soon as one row does. An empty recipe leaves allFixed true.
            allFixed = allFixed && !newSolidRecipeRow.IsIsFixedNull() && newSolidRecipeRow.IsFixed;
            anyFixed = anyFixed || (!newSolidRecipeRow.IsIsFixedNull() && newSolidRecipeRow.IsFixed);
            Guid ingredientOid = newSolidRecipeRow.Ingredient_OID;
            var newValue = (double)newSolidRecipeRow[newRecipeColumn];

            // Rows with a zero or negative corrected amount are skipped, so the ratio below never
            // divides by zero.
            if (newValue > 0.0
                && physicalSample != null
                && physicalSample.Sample.Count > 0)
            {
               foreach (SampleDS.SolidRecipeRow oldrow in physicalSample.Sample[0].GetSolidRecipeRows())
               {
                  oldSolidRecipeRow = oldrow;

                  if (ingredientOid == oldSolidRecipeRow.Ingredient_OID)
                  {
                     // The value is parsed from its string form; when parsing fails, TryParse sets
                     // oldValue to 0, so such a row contributes nothing.
                     double.TryParse(oldSolidRecipeRow[batchAdditionColumn].ToString(), out var oldValue);
                     oldSum += oldValue;
                     // For example, physical 6 and corrected 4 gives a factor of 1.5. Scaling the
                     // corrected recipe by 1.5 brings that ingredient up to 6, so nothing needs to
                     // be taken out.
                     var factor = oldValue / newValue;
                     if (factor > limit)
                     {
                        limit = factor;
                        // The loop stops at the first physical row with the same ingredient, so
                        // duplicate physical rows are not counted twice.
                        type = (IngredientType)newSolidRecipeRow.Ingredient_Type;
                     }

                     if (Math.Abs(colorimetricLimit) < 1E-07)
                     {
                        colorimetricLimit = factor;
                     }

                     break;
                  }
               }
            }
         }

         // only fixed ingredients - reset the limit
         if (allFixed)
         {
            // When every row is fixed, the limit starts at 1 and is raised only by ingredients
            // whose corrected amount is below a positive physical amount. The recipe is therefore
            // never scaled down here.
            limit = 1.0;
            foreach (SampleDS.SolidRecipeRow newrow in correctedRecipe.Sample[0].GetSolidRecipeRows())
            {
               newSolidRecipeRow = newrow;
               var id = newSolidRecipeRow.Ingredient_OID;

               foreach (SampleDS.SolidRecipeRow oldrow in physicalSample.Sample[0].GetSolidRecipeRows())
               {
                  oldSolidRecipeRow = oldrow;

                  if (id == oldSolidRecipeRow.Ingredient_OID &&
                      (double)newSolidRecipeRow[newRecipeColumn] < (double)oldSolidRecipeRow[batchAdditionColumn] &&
                      (double)oldSolidRecipeRow[batchAdditionColumn] > 0.0)
                  {
                     double limitFixed = (double)oldSolidRecipeRow[batchAdditionColumn] / (double)newSolidRecipeRow[newRecipeColumn];
                     if (limitFixed > limit)
                     {
                        limit = limitFixed;
                     }
                  }
               }
            }
         }

         // fixed behaviour
         if (anyFixed)
         {
            // With any fixed row and calculation mode 3 or 4, the corrected amounts are used
            // unscaled and only the differences are computed.
            if (initializedFormulationParameters.BatchCalculationMode == 4 || initializedFormulationParameters.BatchCalculationMode == 3)
            {
               limit = 1.0;
            }
         }

         // A limit of 0 means no ingredient matched. The recipe is then left untouched and no
         // dosage warning is produced.
         if (limit > 0.0)
         {
            foreach (SampleDS.SolidRecipeRow correctedrow in correctedRecipe.Sample[0].GetSolidRecipeRows())
            {
               newSolidRecipeRow = correctedrow;
               Guid id = newSolidRecipeRow.Ingredient_OID;

               // For example, corrected A 4, B 2 against physical A 6, B 1 gives ratios 1.5 and
               // 0.5, so the limit is 1.5. Scaled amounts are A 6, B 3, and the additions are A 0,
               // B 2.
               newSolidRecipeRow[newRecipeColumn] = (double)newSolidRecipeRow[newRecipeColumn] * limit;
               // newSum is taken after scaling but before the clamp below can raise a row. It
               // includes ingredients the physical sample lacks.
               newSum += (double)newSolidRecipeRow[newRecipeColumn];

               bool found = false;
               foreach (SampleDS.SolidRecipeRow physicalrow in physicalSample.Sample[0].GetSolidRecipeRows())
               {
                  oldSolidRecipeRow = physicalrow;

                  // Unlike the THEORY_VS_PHYSICAL branch, deleted physical rows are ignored here
                  // when matching.
                  if (oldSolidRecipeRow.RowState != DataRowState.Deleted
                      && id == oldSolidRecipeRow.Ingredient_OID)
                  {
                     newSolidRecipeRow[oldRecipeColumn] = (double)newSolidRecipeRow[newRecipeColumn] - (double)oldSolidRecipeRow[batchAdditionColumn];
                     found = true;
                     if ((double)newSolidRecipeRow[oldRecipeColumn] < 0.0)
                     {
                        newSolidRecipeRow[oldRecipeColumn] = 0.0;
                        newSolidRecipeRow[newRecipeColumn] = oldSolidRecipeRow[batchAdditionColumn];
                     }
                  }
               }

               if (!found)
               {
                  // all ingredients in the recipe have to be included in the samples recipe
                  // if the newly added ingredient was not matched before
                  newSolidRecipeRow[oldRecipeColumn] = (double)newSolidRecipeRow[newRecipeColumn];
               }
            }

            // show warning when dosages are higher than 200%
            if (correctedRecipe.Sample.Count > 0)
            {
               // we need SE warning in the calculation
               KeyValuePairs dosageWarnings = correctedRecipe.GetSEWarnings(correctedRecipe.Sample[0].Sample_OID);
               if (dosageWarnings.Count == 0)
               {
                  // The ratio of scaled to physical totals is reused as the dosage. In the example
                  // above it is 9 / 7 ≈ 1.29, so no warning. Above 2 it is "not recommended"; at
                  // 10 or more it is "not possible". Warnings are only added when no SE warnings
                  // exist yet for the sample.
                  limit = newSum / oldSum;
                  if (limit > 2 + 1.0E-7 && limit < 10.0)
                  {
                     dosageWarnings.Put("DOSAGE_WARNING_CORRECTION_NOT_RECOMMENDED",
                                        LiteralsResx.WARNING,
                                        LiteralsResx.CORRECTION_NOT_RECOMMENDED);
                  }

                  if (limit >= 10.0)
                  {
                     dosageWarnings.Put("DOSAGE_WARNING_CORRECTION_NOT_POSSIBLE",
                                        LiteralsResx.WARNING,
                                        LiteralsResx.CORRECTION_NOT_POSSIBLE);
                  }
               }

               // Written back even when unchanged, so the sample's warning blob reflects this
               // calculation.
               correctedRecipe.SetSEWarnings(correctedRecipe.Sample[0].Sample_OID, dosageWarnings);
            }
         }
      }
   }

   #region helper for 'CalculateFormulationAmounts'

   /// <summary>
   /// Thin static pass-throughs to the formulation service, kept so callers need only this class.
   /// </summary>
   public static string ConvertToUserUnits(
      double amountToConvert,
      FORMULATION_TYPE formulationType,
      double ingredientDensity,
      FormulationParametersDS.UnitsRow initializedUnitsRow,
      string formatString)
   {
      return FormulationService.ConvertToUserUnits(amountToConvert, formulationType, ingredientDensity, initializedUnitsRow, formatString);
   }

   public static double GetWeightVolumeConvertedAmount(
      double amountToConvert,
      FORMULATION_TYPE formulationType,
      double ingredientDensity,
      FormulationParametersDS.UnitsRow initializedUnitsRow)
   {
      return FormulationService.GetWeightVolumeConvertedAmount(amountToConvert, formulationType, ingredientDensity, initializedUnitsRow);
   }

   public static void CalculateFormulationAmounts(SampleBO sample,
                                                  double amount,
                                                  bool doNotRound,
                                                  FORMULATION_TYPE formulationType,
                                                  Domain.Interfaces.Biz.IDispenserMachine dispenser,
                                                  ColorantSetBO colorantSetBo,
                                                  ResultBO resultBo)
   {
      // Unpacks the dispenser's volume, fraction and roundoff into the overload below.
      CalculateFormulationAmounts(sample,
                                  amount,
                                  formulationType,
                                  dispenser.Volume,
                                  dispenser.Fraction,
                                  dispenser.Roundoff,
                                  doNotRound,
                                  colorantSetBo,
                                  resultBo);
   }

   /// <summary>
   /// Calculates formulation amounts for the given sample using the specified formulation parameters
   /// </summary>
   /// <param name="sample">Sample to calculate amounts for</param>
   /// <param name="amount">Formulation amount</param>
   /// <param name="formulationType">Formulation type</param>
   /// <param name="dispenserVolume">Dispenser volume</param>
   /// <param name="dispenserFraction">Dispenser fraction</param>
   /// <param name="dispenserRoundoff">Dispenser roundoff</param>
   /// <param name="doNotRound">Whether the roundoff should be applied</param>
   /// <param name="colorantSetDs">Color set</param>
   /// <param name="result">Match result</param>
   public static void CalculateFormulationAmounts(
      SampleDS sample,
      double amount,
      FORMULATION_TYPE formulationType,
      double dispenserVolume,
      double dispenserFraction,
      double dispenserRoundoff,
      bool doNotRound,
      ColorantSetDS colorantSetDs,
      ResultDS result)
   {
      // Nothing happens without a colorant set. The temporary Formulation takes its industry from
      // the colorant set's first row.
      if (colorantSetDs != null)
      {
         var formulation = new Formulation(colorantSetDs);
         var blobHelper = InplaceBlobber.Instance;
         // Loads both parameter blobs of the first result row, so its FormulationParameters and
         // CalculationParameters can be read below.
         blobHelper.LoadBlob(result.Result[0], BlobType.ResultFormulationParameters);
         blobHelper.LoadBlob(result.Result[0], BlobType.ResultCalculationParameters);
         var formulationParams = new FormulationParametersBO(result.Result[0].FormulationParameters);
         var initializedFormulationParameters = formulationParams.FormulationParameter[0];
         // Overrides the stored settings for this run: calculation mode 0, no PHR, tint strength
         // on, and the same amount as both Volume and Weight.
         initializedFormulationParameters.BatchCalculationMode = 0;

         switch (formulationType)
         {
            // UNDEFINED is treated as Shots and takes the dispenser's shot settings. With
            // doNotRound, a rounding of 0 makes CalculateShot skip rounding. Types not listed keep
            // the stored FormulationType.
            case FORMULATION_TYPE.UNDEFINED:
            case FORMULATION_TYPE.Shots:
               initializedFormulationParameters.FormulationType = (int)FORMULATION_TYPE.Shots;
               initializedFormulationParameters.ShotVolume = dispenserVolume;
               initializedFormulationParameters.ShotFraction = dispenserFraction;
               initializedFormulationParameters.ShotRounding =
                  doNotRound
                     ? 0
                     : dispenserRoundoff;
               break;
            case FORMULATION_TYPE.BINDER_SOLUTION:
               initializedFormulationParameters.FormulationType = (int)FORMULATION_TYPE.BINDER_SOLUTION;
               break;
            case FORMULATION_TYPE.COLOR_PASTE:
               initializedFormulationParameters.FormulationType = (int)FORMULATION_TYPE.COLOR_PASTE;
               break;
         }

         initializedFormulationParameters.Volume = amount;
         initializedFormulationParameters.Weight = amount;
         initializedFormulationParameters.IsPHR = false;
         initializedFormulationParameters.UseTintStrength = true;
         var calculationParameters = new CalculationParametersBO(result.Result[0].CalculationParameters);
         // This overload takes a SampleDS, so the results are merged back into the caller's
         // dataset. The volumetric flag comes from the result's calculation parameters.
         formulation.CalculateBatch(sample, formulationParams, calculationParameters.CalculationParameters[0].Volumetric);
      }
   }

   #endregion

   /// <summary>
   /// Calls Scientific Engine batch
   /// </summary>
   /// <param name="mode"></param>
   /// <param name="sampleRow">Sample</param>
   /// <param name="formulationParams">parameters for the batch call</param>
   /// <param name="isVolumetric">should the calcualtion happen volumetric</param>
   private static void Calculate(
      CalcMode mode,
      SampleDS.SampleRow sampleRow,
      FormulationParametersDS formulationParams,
      bool isVolumetric)
   {
      var literals = Literals.Instance;
      var recipeRows = sampleRow.GetSolidRecipeRows();

      // The engine is fed arrays indexed like recipeRows, so any deleted row aborts the whole
      // calculation with an exception.
      if (recipeRows.Any(r => r.RowState == DataRowState.Deleted))
      {
         throw new ApplicationException("There is a solid recipe row which is deleted!");
      }

      KeyValuePairs seWarnings = SampleBO.GetSEWarnings(sampleRow);
      var initializedFormulationParameters = formulationParams.FormulationParameter[0];
      var formulationType = (FORMULATION_TYPE)initializedFormulationParameters.FormulationType;

      if (formulationType == FORMULATION_TYPE.Concentrate ||
          formulationType == FORMULATION_TYPE.Masterbatch)
      {
         // Masterbatch and Concentrate support a single binder. With more than one, the warning
         // replaces any earlier one of the same key, is saved, and the engine is not called, so
         // the concentrations keep their previous values.
         var nrOfBinders = 0;
         foreach (SampleDS.SolidRecipeRow recipeRow in recipeRows)
         {
            if (recipeRow.RowState != DataRowState.Deleted &&
                recipeRow.Ingredient_Type == (int)IngredientType.Binder)
            {
               nrOfBinders++;
            }
         }

         if (nrOfBinders > 1)
         {
            seWarnings.Delete("ONLY_1_BINDER_WARNING");
            seWarnings.Put("ONLY_1_BINDER_WARNING",
                           literals.GetLiteral("WARNING"),
                           literals.GetLiteral("ONLY_ONE_BINDER_SUPPORTED_FOR_MASTERBATCH"));

            // Save warnings into sample table.
            SampleBO.SetSEWarnings(sampleRow, seWarnings);
            return;
         }
      }

      // Builds one engine parameter entry per recipe row in the same order, so engine results map
      // back by index. A missing or near-zero density is sent as 1.
      var pigmentParameters =
         recipeRows
           .Select((recipe, index) =>
                   {
                      if (recipe.RowState == DataRowState.Deleted)
                      {
                         return null;
                      }

                      var concentration = SeFormulationWrapper.GetConcentration(recipe, index);
                      double binderConcentration = SeFormulationWrapper.GetBinderConcentration(recipe, index);
                      return new PigmentFormulationParameterDto(concentration, binderConcentration, recipe.IsIngredientDensityNull() || Math.Abs(recipe.IngredientDensity) < 1E-07 ? 1 : recipe.IngredientDensity);
                   })
           .ToList();

      if (mode == CalcMode.Solids2Batch)
      {
         // Clears the previous engine error so a successful run leaves no stale "Formulation"
         // warning.
         seWarnings.Delete("Formulation");
         var batchInputDto = SeFormulationWrapper.GetBatchInputDto(recipeRows, initializedFormulationParameters);
         var batchSeRequest = new BatchSeRequest(batchInputDto, pigmentParameters);
         // Blocks on the asynchronous engine call until its result is available.
         ResultDto<BatchResultDto, ErrorDto, DiagnosticsDto> batchResultDto = Calc.Batch(batchSeRequest).Result;

         if (batchResultDto.is_error)
         {
            // Error calling ScientificEngine
            seWarnings.Put(
               "Formulation",
               literals.GetLiteral("FORMULATION"),
               $"error message:{batchResultDto.error.error_message}");

            // On an engine error every batch amount is set to 0, so no stale amounts remain, and
            // the method returns.
            foreach (SampleDS.SolidRecipeRow concentrationInputRow in recipeRows)
            {
               concentrationInputRow.FormulationConcentration = 0;
            }

            return;
         }

         BatchResultDto batchResult = batchResultDto.result;

         // A negative return code leaves the batch amounts unchanged and only the warnings are
         // saved. Results are copied pairwise up to the shorter of the two arrays.
         if (batchResultDto.diagnostics.return_code >= 0)
         {
            for (int i = 0; i < recipeRows.Length && i < batchResult.paste.Length; i++)
            {
               SampleDS.SolidRecipeRow recipeRow = recipeRows[i];
               if (recipeRow.RowState != DataRowState.Deleted)
               {
                  recipeRow.FormulationConcentration = batchResult.paste[i];
               }
            }

            // The sample row must belong to a SampleBO; the cast throws otherwise. The SampleDS
            // entry points wrap their data in one for this reason.
            var sampleBo = (SampleBO)sampleRow.Table.DataSet;

            KeyValuePairs recipeInfo = sampleBo.GetRecipeInfo(sampleRow.Sample_OID);
            var isMasterBatch = formulationType == FORMULATION_TYPE.Masterbatch;
            var isConcentrate = formulationType == FORMULATION_TYPE.Concentrate;
            // Computed after the new paste amounts were written, so the pigment load reflects this
            // calculation.
            double pigmentLoad = ObjectFactory.Create<ISubFormulationService>().CalculatePigmentLoad(sampleRow.GetOrderedSolidRecipes(), isVolumetric);
            recipeInfo.Delete("PIGMENT_LOAD");

            recipeInfo.Put("PIGMENT_LOAD", literals.GetLiteral("PIGMENT_LOAD"), $"{pigmentLoad:f2} %");

            double mbPigmentLoad = 0;
            if (isConcentrate || isMasterBatch)
            {
               foreach (SampleDS.SolidRecipeRow concentrationInputRow in recipeRows)
               {
                  if (concentrationInputRow.RowState != DataRowState.Deleted)
                  {
                     if (concentrationInputRow.Ingredient_Type == (int)IngredientType.Solvent ||
                         concentrationInputRow.Ingredient_Type == (int)IngredientType.Binder ||
                         concentrationInputRow.Ingredient_Type == (int)IngredientType.SPECIAL)
                     {
                        // Sums the solid content of solvent, binder and special rows. It is then
                        // expressed as a percentage of MasterBatch_Production. For example, 40
                        // units at IngredientConc 50 gives 20, and with production 200 that is 10
                        // %.
                        mbPigmentLoad += (concentrationInputRow.FormulationConcentration *
                                          concentrationInputRow.IngredientConc)
                                         / 100;
                     }
                  }
               }

               mbPigmentLoad /= initializedFormulationParameters.MasterBatch_Production;
               mbPigmentLoad *= 100;

               if (isMasterBatch)
               {
                  recipeInfo.Put("MB_PIGMENT_LOAD", literals.GetLiteral("MB_PIGMENT_LOAD"), $"{mbPigmentLoad:f2} %");
               }
               else
               {
                  recipeInfo.Put("CONCENTRATE_PIGMENT_LOAD", literals.GetLiteral("CONCENTRATE_PIGMENT_LOAD"), $"{mbPigmentLoad:f2} %");
               }

               // When we calculate a new concentration (formulation or batch calculation) we remove old warnings which are not in scope anymore for the new calculation
               seWarnings.Delete("DOSAGE_WARNING_CORRECTION_NOT_RECOMMENDED");
               seWarnings.Delete("DOSAGE_WARNING_CORRECTION_NOT_POSSIBLE");
               seWarnings.Delete("DOSAGE_WARNING_ADAPTED_TO_FIT_MAX_PIGMENTLOAD");

               recipeInfo.Delete("DOSAGE");
               recipeInfo.Put("DOSAGE", literals.GetLiteral("DOSAGE"), $"{batchResult.dosage:f2} %");

               // to avoid the warning if the fraction matches exactly the maximum we add the small epsilon below so the value has to be higher than maximum
               if ((batchResult.dosage - 1E-6) > initializedFormulationParameters.MasterBatch_Dosage)
               {
                  seWarnings.Put("DOSAGE_WARNING_ADAPTED_TO_FIT_MAX_PIGMENTLOAD",
                                 literals.GetLiteral("WARNING"),
                                 literals.GetLiteral("DOSAGE_ADAPTED_TO_FIT_MAX_PIGMENTLOAD"));
               }
            }

            // The average density is recorded for every successful batch, whatever the formulation
            // type.
            double averageDensity = sampleBo.GetDensity(sampleRow, Domain.Constants.Constants.DensityIgnoreGuid);
            recipeInfo.Delete("AVERAGE_DENSITY");
            recipeInfo.Put("AVERAGE_DENSITY", literals.GetLiteral("AVERAGE_DENSITY"), $"{averageDensity:f4}");

            sampleBo.SetRecipeInfo(sampleRow.Sample_OID, recipeInfo);
         }
      }
      else if (mode == CalcMode.Batch2Solids)
      {
         // Batch2Solids uses the same request shape but reads FormulationConcentration and returns
         // solids.
         var input = SeFormulationWrapper.GetSolidInputDto(recipeRows, initializedFormulationParameters);
         var seRequest = new SolidsSeRequest(input, pigmentParameters);
         var out2 = Calc.Solids(seRequest).Result;

         // Unlike Solids2Batch, an engine error here throws, so the reverse calculation stops and
         // the caller gets the exception.
         if (out2.is_error)
         {
            // Error calling ScientificEngine
            throw new ApplicationException($"error message:{out2.error.error_message}");
         }

         for (int i = 0; i < recipeRows.Length; ++i)
         {
            SampleDS.SolidRecipeRow recipeRow = recipeRows[i];
            if (recipeRow.RowState != DataRowState.Deleted)
            {
               // Results map back by index, matching the order of recipeRows used to build the
               // request.
               recipeRow.Concentration = out2.result.concentration[i];
            }
         }
      }

      // Save warnings into sample table.
      SampleBO.SetSEWarnings(sampleRow, seWarnings);
   }

   /// <summary>
   /// Uses the colorant set's own technical binder name when one is present and non-empty,
   /// otherwise the localized default. The same rule applies to the solvent name below.
   /// </summary>
   private string GetTechBinderNameOrDefault()
   {
      if (colorantSetDs != null && colorantSetDs.ColorantSet.Count != 0 &&
          !colorantSetDs.ColorantSet[0].IsTechnicalBinderNameNull() &&
          colorantSetDs.ColorantSet[0].TechnicalBinderName.Length != 0)
      {
         return colorantSetDs.ColorantSet[0].TechnicalBinderName;
      }

      return LiteralsResx.TECHNICAL_BINDER;
   }

   private string GetSolventNameOrDefault()
   {
      if (colorantSetDs != null && colorantSetDs.ColorantSet.Count != 0 &&
          !colorantSetDs.ColorantSet[0].IsSolventNameNull() &&
          colorantSetDs.ColorantSet[0].SolventName.Length != 0)
      {
         return colorantSetDs.ColorantSet[0].SolventName;
      }

      return LiteralsResx.SOLVENT;
   }

   /// <summary>
   /// Scales the whole recipe so the reference rows add up to binderAmount. Reference rows are
   /// binders, white ingredients when binder and white are combined, and a SPECIAL ingredient only
   /// when it is the first live row. For example, binder 25 with amount 100 gives a factor of 4, so
   /// a pigment at 5 becomes 20.
   /// </summary>
   private static void CalculatePhr(SampleDS.SampleRow sampleRow, double binderAmount, bool isBinderAndWhiteCombined)
   {
      SampleDS.SolidRecipeRow[] recipeRows = sampleRow.GetSolidRecipeRows();
      if (recipeRows.Length == 0)
      {
         return;
      }

      double sum = 0;
      var index = 0;
      foreach (SampleDS.SolidRecipeRow recipeRow in recipeRows)
      {
         if (recipeRow.RowState != DataRowState.Deleted)
         {
            // index counts only live rows, so "first" means the first non-deleted row.
            index++;
            int type = recipeRow.Ingredient_Type;
            var whiteIngredient = !recipeRow.IsIngredient_ColorGroupNull() &&
                                  recipeRow.Ingredient_ColorGroup == (int)ColorGroup.White;
            if (type == (int)IngredientType.Binder ||
                (isBinderAndWhiteCombined && whiteIngredient) ||
                (type == (int)IngredientType.SPECIAL && index == 1))
            {
               sum += recipeRow.FormulationConcentration;
            }
         }
      }

      // A reference sum at or near zero leaves the amounts untouched instead of dividing by it.
      if (sum <= 1E-06)
      {
         return;
      }

      //  calculate factor
      double factor = binderAmount / sum;

      //  normalize phr
      foreach (SampleDS.SolidRecipeRow recipeRow in recipeRows)
      {
         if (recipeRow.RowState != DataRowState.Deleted)
         {
            recipeRow.FormulationConcentration *= factor;
         }
      }
   }

   private static void CalculatePercentage(SampleDS.SampleRow sampleRow, double amount, string columnName)
   {
      // Amounts become parts per hundred of the given total. For example, amount 500 gives a
      // factor of 5, so 100 becomes 20. Null cells are skipped.
      double factor = amount / 100;

      foreach (SampleDS.SolidRecipeRow recipeRow in sampleRow.GetSolidRecipeRows())
      {
         if (recipeRow.RowState != DataRowState.Deleted && !recipeRow.IsNull(columnName))
         {
            recipeRow[columnName] = (double)recipeRow[columnName] / factor;
         }
      }
   }

   private static void CalculateShot(SampleDS.SampleRow sampleRow, FormulationParametersDS fp)
   {
      SampleDS.SolidRecipeRow[] recipeRows = sampleRow.GetSolidRecipeRows();
      var formulationParams = fp.FormulationParameter[0];
      // The stored shot volume is divided by 1000 and by ShotFraction, giving the volume one shot
      // fraction delivers. For example, 1000 / 1000 / 4 = 0.25.
      double shotVolume =
         formulationParams.ShotVolume / 1000 /
         formulationParams.ShotFraction; // formulation parameters shot volume in ml
      double shotRounding = formulationParams.ShotRounding;

      foreach (SampleDS.SolidRecipeRow recipeRow in recipeRows)
      {
         double conc;

         // A near-zero shot volume sets every amount to 0 rather than dividing by it.
         if (Math.Abs(shotVolume) < 1E-07)
         {
            conc = 0;
         }
         else
         {
            // With a shot volume of 0.25, an amount of 1.3 becomes 5.2 shots. With a rounding of
            // 0.5 that becomes round(10.4) × 0.5 = 5.0, and midpoints round away from zero.
            conc = recipeRow.FormulationConcentration / shotVolume;

            if (Math.Abs(shotRounding) > 1E-07)
            {
               conc = Math.Round(conc / shotRounding, 0, MidpointRounding.AwayFromZero) * shotRounding;
            }
         }

         recipeRow.FormulationConcentration = conc;
      }
   }

   /// <summary>
   /// Turns solids into pigment ratios. Pigment and binder rows keep their solids value, and the
   /// other rows are stretched to fill 100. For example, pigment 10 and binder 30 give a sum of 40,
   /// so the factor is 100/60, and a solvent at 60 becomes 100.
   /// </summary>
   private static void Solids2PigmentRatio(SampleDS.SampleRow sampleRow)
   {
      SampleDS.SolidRecipeRow[] recipeRows = sampleRow.GetSolidRecipeRows();
      if (recipeRows.Length == 0)
      {
         return;
      }

      double d = 0;
      var nrOfColorants = 0;
      foreach (SampleDS.SolidRecipeRow recipeRow in recipeRows)
      {
         if (recipeRow.RowState != DataRowState.Deleted)
         {
            if (recipeRow.Ingredient_Type == (int)IngredientType.Pigment || recipeRow.Ingredient_Type == (int)IngredientType.Binder)
            {
               d += recipeRow.Concentration;
               ++nrOfColorants;
            }
         }
      }

      // A colorant total of 100 or more would give a zero or negative divisor, so the rows are
      // left unchanged.
      if (d >= 100)
      {
         return;
      }

      var factor = 100d / (100d - d);

      //  set all binder and solvents to a concentration equal to the one they have, in solids
      foreach (SampleDS.SolidRecipeRow recipeRow in recipeRows)
      {
         if (recipeRow.RowState != DataRowState.Deleted)
         {
            if (recipeRow.Ingredient_Type == (int)IngredientType.Pigment || recipeRow.Ingredient_Type == (int)IngredientType.Binder)
            {
               recipeRow.FormulationConcentration = recipeRow.Concentration;
            }
         }
      }

      // Starts at index nrOfColorants, so non-colorant rows positioned before that index keep
      // their previous FormulationConcentration.
      for (var i = nrOfColorants; i < recipeRows.Length; ++i)
      {
         SampleDS.SolidRecipeRow recipeRow = recipeRows[i];
         if (recipeRow.RowState != DataRowState.Deleted &&
             recipeRow.Ingredient_Type != (int)IngredientType.Pigment &&
             recipeRow.Ingredient_Type != (int)IngredientType.Binder)
         {
            recipeRow.FormulationConcentration = recipeRow.Concentration * factor;
         }
      }
   }

   /// <summary>
   /// Inverse of Solids2PigmentRatio. With pigment 10 and binder 30 the factor is (100 − 40) / 100
   /// = 0.6, so a solvent at 100 returns to 60 solids.
   /// </summary>
   private static void PigmentRatio2Solids(SampleDS.SampleRow sampleRow)
   {
      SampleDS.SolidRecipeRow[] recipeRows = sampleRow.GetSolidRecipeRows();
      if (recipeRows.Length == 0)
      {
         return;
      }

      double pigmentRatioSum = 0;
      foreach (SampleDS.SolidRecipeRow recipeRow in recipeRows)
      {
         if (recipeRow.RowState != DataRowState.Deleted)
         {
            if (recipeRow.Ingredient_Type == (int)IngredientType.Pigment || recipeRow.Ingredient_Type == (int)IngredientType.Binder)
            {
               pigmentRatioSum += recipeRow.FormulationConcentration;
            }
         }
      }

      // A sum of 100 or more leaves the rows unchanged.
      if (pigmentRatioSum >= 100)
      {
         return;
      }

      var factor = (100d - pigmentRatioSum) / 100;

      //  set all binder and solvents to a pigment ratio equal to the one they have, in solids
      foreach (SampleDS.SolidRecipeRow recipeRow in recipeRows)
      {
         if (recipeRow.RowState != DataRowState.Deleted)
         {
            if (recipeRow.Ingredient_Type == (int)IngredientType.Pigment || recipeRow.Ingredient_Type == (int)IngredientType.Binder)
            {
               recipeRow.Concentration = recipeRow.FormulationConcentration;
            }
         }
      }

      foreach (SampleDS.SolidRecipeRow recipeRow in recipeRows)
      {
         if (recipeRow.RowState != DataRowState.Deleted &&
             recipeRow.Ingredient_Type != (int)IngredientType.Pigment &&
             recipeRow.Ingredient_Type != (int)IngredientType.Binder)
         {
            recipeRow.Concentration = recipeRow.FormulationConcentration * factor;
         }
      }
   }

   /// <summary>
   /// Forward direction: divides batch amounts by each ingredient's ConcentrationFactor.
   /// </summary>
   private static void ApplyFormulationTintStrength(SampleDS.SampleRow sampleRow, FormulationParametersDS fP)
   {
      ApplyFormulationTintStrength(
         sampleRow,
         ((SampleDS)sampleRow.Table.DataSet).SolidRecipe.FormulationConcentrationColumn,
         fP,
         true);
   }

   /// <summary>
   /// Reverse direction: multiplies solids concentrations by the factor, undoing the forward step.
   /// </summary>
   private static void ReverseFormulationTintStrength(SampleDS.SampleRow sampleRow, FormulationParametersDS fP)
   {
      ApplyFormulationTintStrength(
         sampleRow,
         ((SampleDS)sampleRow.Table.DataSet).SolidRecipe.ConcentrationColumn,
         fP,
         false);
   }

   /// <summary>
   /// Adjusts each non-binder row by its ConcentrationFactor, then renormalizes so their total
   /// equals what it was before. For example, two pigments at 10 with factors 2 and 1 give 5 and 10
   /// going forward. The normalization is 15 / 20 = 0.75, giving 6.67 and 13.33, which sum to 20
   /// again.
   /// </summary>
   private static void ApplyFormulationTintStrength(
      SampleDS.SampleRow sampleRow,
      DataColumn valueColumn,
      FormulationParametersDS fP,
      bool forward)
   {
      FormulationParametersDS.FormulationParameterRow formulationParameters = fP.FormulationParameter[0];
      SampleDS.SolidRecipeRow[] recipeRows = sampleRow.GetSolidRecipeRows();

      double initTotalAmount = 0;
      double optimaxTotalAmount = 0;

      foreach (SampleDS.SolidRecipeRow recipeRow in recipeRows)
      {
         var ingredientType = (IngredientType)recipeRow.Ingredient_Type;
         // Binders, and white SPECIAL rows when binder and white are combined, are left out of
         // both the adjustment and the renormalization.
         if (ingredientType == IngredientType.Binder ||
             (ingredientType == IngredientType.SPECIAL &&
              recipeRow.Ingredient_ColorGroup == (int)ColorGroup.White &&
              formulationParameters.IsBinderAndWhiteCombined))
         {
            continue;
         }

         // A null factor is stored as 1, so later reads of the row see a value.
         recipeRow.ConcentrationFactor = recipeRow.IsConcentrationFactorNull() ? 1 : recipeRow.ConcentrationFactor;

         initTotalAmount += (double)recipeRow[valueColumn];

         //  apply tint strength for each solid recipe row
         if (forward)
         {
            recipeRow[valueColumn] = (double)recipeRow[valueColumn] / recipeRow.ConcentrationFactor;
         }
         else
         {
            recipeRow[valueColumn] = (double)recipeRow[valueColumn] * recipeRow.ConcentrationFactor;
         }

         optimaxTotalAmount += (double)recipeRow[valueColumn];
      }

      //  only normalize the recipe if it is not 0.0
      if (Math.Abs(optimaxTotalAmount - initTotalAmount) > 1E-07 &&
          Math.Abs(initTotalAmount) > 1E-07)
      {
         double normalization = optimaxTotalAmount / initTotalAmount;
         foreach (SampleDS.SolidRecipeRow recipeRow in recipeRows)
         {
            var ingredientType = (IngredientType)recipeRow.Ingredient_Type;
            if (ingredientType == IngredientType.Binder ||
                (ingredientType == IngredientType.SPECIAL &&
                 recipeRow.Ingredient_ColorGroup == (int)ColorGroup.White &&
                 formulationParameters.IsBinderAndWhiteCombined))
            {
               continue;
            }

            //  normalize recipe
            recipeRow[valueColumn] = (double)recipeRow[valueColumn] / normalization;
         }
      }
   }

   public static double? CalculateCost(
      ColorantSetImpl colorantSet,
      Biz.Sample.FormulationParametersImpl formulationParameters,
      SampleImpl sample,
      bool absoluteCost,
      bool isVolumetric)
   {
      return CalculateCost(colorantSet, formulationParameters, sample, null, absoluteCost, isVolumetric);
   }

   public static double? CalculateCost(
      ColorantSetImpl colorantSet,
      Biz.Sample.FormulationParametersImpl formulationParameters,
      SampleImpl sample,
      IDictionary<Guid, double> absoluteCostPerSolidRecipeRows,
      bool absoluteCost,
      bool isVolumetric)
   {
      if (sample != null)
      {
         // Works on a dataset holding only this sample. Volumetric content is derived first, so
         // volumetric pricing can read it.
         var sampleBo = sample.SampleBO.GetSingleSampleDS(sample.OID);
         FromSolidsToVolumetricContent(sampleBo);

         if (sampleBo.Sample.Count > 0 && sampleBo.Sample.Count > 0)
         {
            CalculateCost(
               colorantSet.ColorantSetDS,
               formulationParameters.FormulationParameters,
               sampleBo,
               null,
               absoluteCostPerSolidRecipeRows,
               absoluteCost,
               isVolumetric);

            // The price is read back from the row the private overload wrote. Null means the
            // sample was not found or has no price.
            SampleDS.SampleRow sampleRow = sampleBo.Sample.FindBySample_OID(sample.OID);

            if (sampleRow != null && !sampleRow.IsPriceNull())
            {
               return (double)sampleRow.Price;
            }
         }
      }

      return null;
   }

   public static double CalculateCost(
      ColorantSetBO cS,
      FormulationParametersDS fP,
      SampleDS samples,
      bool absoluteCost,
      bool isVolumetric)
   {
      // Computes prices into the dataset, then returns the first sample's Price, or 0 when there
      // are no rows.
      CalculateCost(cS, fP, samples, null, null, absoluteCost, isVolumetric);

      if (samples == null || samples.Sample.Count == 0)
      {
         return 0;
      }

      return (double)samples.Sample[0].Price;
   }

   public static double CalculateCost(
      ColorantSetBO cS,
      FormulationParametersDS fP,
      SampleDS samples,
      IDictionary<Guid, double> absoluteCostPerSolidRecipeRows,
      bool absoluteCost,
      bool isVolumetric)
   {
      CalculateCost(cS, fP, samples, null, absoluteCostPerSolidRecipeRows, absoluteCost, isVolumetric);

      if (samples == null || samples.Sample.Count == 0)
      {
         return 0;
      }

      return (double)samples.Sample[0].Price;
   }

   public static void CalculateCost(
      ColorantSetBO cS,
      FormulationParametersDS fP,
      SampleDS samples,
      RecipeSummaryDS recipeSummaries,
      bool requireAbsoluteCost,
      bool isVolumetric)
   {
      CalculateCost(cS, fP, samples, recipeSummaries, null, requireAbsoluteCost, isVolumetric);
   }

   /// <summary>
   /// For each sample this writes an absolute price and a normalized price into Price (which one
   /// depends on requireAbsoluteCost) and, when given, into recipe summaries. Unpriced or
   /// infeasible results are stored as -1.
   /// </summary>
   private static void CalculateCost(
      ColorantSetDS cS,
      FormulationParametersDS fP,
      SampleDS samples,
      RecipeSummaryDS recipeSummaries,
      IDictionary<Guid, double> absoluteCostPerSolidRecipeRows,
      bool requireAbsoluteCost,
      bool isVolumetric)
   {
      // Line added for bug #6934
      if (samples == null)
      {
         return;
      }

      bool isLiquid = false;
      bool calculateTotalPrice = false;
      bool isPlastics = false;
      bool isPigmentRatio = false;
      double normalizationFactor = 1.0;

      // BINDER_SOLUTION and Shots are priced as liquids. Shots also undo the shot conversion
      // through normalizationFactor, using the same formula as CalculateShot. PigmentRatio has its
      // own formula. Any type not listed, including UNDEFINED, is not priced and gets -1.
      switch ((FORMULATION_TYPE)fP.FormulationParameter[0].FormulationType)
      {
         case FORMULATION_TYPE.BINDER_SOLUTION: isLiquid = true; break;
         case FORMULATION_TYPE.Shots:
            normalizationFactor = fP.FormulationParameter[0].ShotVolume / 1000 / fP.FormulationParameter[0].ShotFraction;
            isLiquid = true;
            isPlastics = true;
            break;
         case FORMULATION_TYPE.PigmentRatio: isPigmentRatio = true; break;
         case FORMULATION_TYPE.COLOR_PASTE: break;
         case FORMULATION_TYPE.Masterbatch: break;
         case FORMULATION_TYPE.Concentrate: break;
         default: calculateTotalPrice = true; break;
      }

      foreach (SampleDS.SampleRow sampleRow in samples.Sample)
      {
         double absolutePrice = 0;
         double normalizedPrice = 0;
         double totalAmountSum = 0;

         if (calculateTotalPrice)
         {
            absolutePrice = -1;
            normalizedPrice = -1;
         }
         else
         {
            //  get useful ingredient values
            ColorantSetDS.IngredientRow binder = null;
            double binderPrice = 0;

            SampleDS.SolidRecipeRow[] recipeRows = sampleRow.GetSolidRecipeRows();
            double pigmentRatioSum = 0;

            // pigmentRatioSum totals the solids of rows that are not binder, special or solvent.
            // It is the divisor for absolute pigment-ratio prices.
            if (isPigmentRatio)
            {
               foreach (SampleDS.SolidRecipeRow concentrationInputRow in recipeRows)
               {
                  if (concentrationInputRow.Ingredient_Type != (int)IngredientType.Binder &&
                      concentrationInputRow.Ingredient_Type != (int)IngredientType.SPECIAL &&
                      concentrationInputRow.Ingredient_Type != (int)IngredientType.Solvent)
                  {
                     pigmentRatioSum += concentrationInputRow.Concentration;
                  }
               }
            }

            foreach (SampleDS.SolidRecipeRow concentrationInputRow in recipeRows)
            {
               // Rows whose ingredient is not in the colorant set are skipped entirely and do not
               // count towards totalAmountSum.
               ColorantSetDS.IngredientRow ingredient = cS.Ingredient.FindByIngredient_OID(concentrationInputRow.Ingredient_OID);

               if (ingredient != null)
               {
                  if (concentrationInputRow.IsFormulationConcentrationNull())
                  {
                     // A null amount is written back as 0 in the sample, so the dataset itself
                     // changes here.
                     concentrationInputRow.FormulationConcentration = 0;
                  }

                  totalAmountSum += concentrationInputRow.FormulationConcentration;

                  //  calculate formulation ingredient price
                  double ingredientPrice = 0;
                  // Uses the colorant set price, then the global price, and otherwise 0.
                  if (!ingredient.IsPriceNull())
                  {
                     ingredientPrice = (double)ingredient.Price;
                  }
                  else if (!ingredient.IsGlobalPriceNull())
                  {
                     ingredientPrice = (double)ingredient.GlobalPrice;
                  }

                  // The first binder in row order becomes the reference for the water deduction.
                  // Rows before it are priced without that deduction.
                  if (binder == null && ingredient.IngredientType == (int)IngredientType.Binder)
                  {
                     binder = ingredient;
                     binderPrice = ingredientPrice;
                  }

                  //  calculate absolute price
                  double foramountprice = 0;
                  double foramountrel = 0;

                  if (isVolumetric)
                  {
                     if (!concentrationInputRow.VolumetricContent.HasValue)
                     {
                        // Missing volumetric content is derived for the whole sample on demand
                        // before it is read below.
                        FromSolidsToVolumetricContent(sampleRow);

                        if (Log.IsDebugEnabled)
                        {
                           Log.Debug("Volumetric content requested but not calculated!");
                        }
                     }
                  }

                  // volumetric costs if required
                  var recipeAmount = isVolumetric ? concentrationInputRow.VolumetricContent.Value : concentrationInputRow.GetAmount(AmountTypeEnum.Concentration);

                  if (isPigmentRatio)
                  {
                     //  do not adapt also binder like in other formiulation types, instead use the same calculation but sum of the other ingredients
                     double ingredientDensity = isVolumetric ? (ingredientPrice * (ingredient.IsDensityNull() ? 1 : ingredient.Density)) : ingredientPrice;
                     // Relative price = amount × price (× density when volumetric) / 100. For
                     // example, 20 × 5 / 100 = 1. Binders get no absolute share; other rows get
                     // (amount / pigmentRatioSum) × price.
                     foramountrel = ((recipeAmount) * (ingredientDensity) / 100);
                     if (ingredient.IngredientType != (int)IngredientType.Binder)
                     {
                        foramountprice = (recipeAmount / pigmentRatioSum) * ingredientDensity;
                     }
                  }
                  else
                  {
                     //  not pigment ratio
                     if (isLiquid)
                     {
                        double ingredientPriceDensity = (ingredientPrice * ingredient.Density);
                        if (isPlastics)
                        {
                           // Shot counts are turned back into volume. For example, 5 shots × 0.25
                           // × price·density 4 gives 5.
                           foramountprice = (concentrationInputRow.FormulationConcentration *
                                              normalizationFactor * ingredientPriceDensity);
                        }
                        else
                        {
                           foramountprice = concentrationInputRow.FormulationConcentration * ingredientPriceDensity;
                        }
                     }
                     else
                     {
                        //  the other types are similar, but we need to adapt for the colorants effect on the binder
                        double binderAmount = 1.0;
                        double binderWaterFraction = 0;
                        // Non-binder rows after the first binder are priced as a blend. With
                        // IngredientConc 40, price 10 and binder price 2, a unit costs 0.4 × 10 +
                        // 0.6 × 2 = 5.2, so 5 units cost 26.
                        if (binder != null && ingredient != binder && ingredient.IngredientType != (int)IngredientType.Binder)
                        {
                           //  deduct from price the water in the binder
                           binderAmount = concentrationInputRow.IngredientConc / 100.0;
                           binderWaterFraction = (1.0 - binderAmount) * binderPrice;
                        }

                        foramountprice = concentrationInputRow.FormulationConcentration *
                                                              ((binderAmount * ingredientPrice) + binderWaterFraction);
                     }

                     //  calculate relative price
                     double ingredientDensityConversion = (isVolumetric ? (ingredientPrice * (ingredient.IsDensityNull() ? 1 : ingredient.Density)) : ingredientPrice);

                     foramountrel = recipeAmount * ingredientDensityConversion / 100.0;
                     if (fP.FormulationParameter[0].ShowPercentage)
                     {
                        // With ShowPercentage the amounts are per hundred, so the absolute price
                        // is scaled back. Pigment-ratio prices are not affected.
                        foramountprice /= 100;
                     }
                  }

                  // Only the first price seen for each SolidRecipe_OID is recorded; keys the
                  // caller already holds are kept unchanged.
                  if (absoluteCostPerSolidRecipeRows != null &&
                      !absoluteCostPerSolidRecipeRows.ContainsKey(concentrationInputRow.SolidRecipe_OID))
                  {
                     absoluteCostPerSolidRecipeRows.Add(concentrationInputRow.SolidRecipe_OID, foramountprice);
                  }

                  //  populate values
                  absolutePrice += foramountprice;
                  normalizedPrice += foramountrel;
               }
            }

            //  price is unfeasible if does not contains base
            if (totalAmountSum <= 0 || double.IsNaN(totalAmountSum) || double.IsInfinity(totalAmountSum))
            {
               absolutePrice = -1;
               normalizedPrice = -1;
            }
         }

         //  check feasibility
         if (absolutePrice > 7.922816251426434E+28 || absolutePrice < -7.922816251426434E+28 || double.IsNaN(absolutePrice))
         {
            absolutePrice = -1;
         }

         if (normalizedPrice > 7.922816251426434E+28 || normalizedPrice < -7.922816251426434E+28 || double.IsNaN(normalizedPrice))
         {
            normalizedPrice = -1;
         }

         if (requireAbsoluteCost)
         {
            sampleRow.Price = (decimal)absolutePrice;
         }
         else
         {
            sampleRow.Price = (decimal)normalizedPrice;
         }

         if (recipeSummaries != null)
         {
            // Summaries are looked up by the sample Oid's string form. The normalized production
            // cost divides by the total amount, except for pigment ratio, and is -1 unless both
            // the total and the price are positive.
            RecipeSummaryDS.RecipeSummaryRow recipeSummaryRow = recipeSummaries.RecipeSummary.FindBySample_OID(sampleRow.Sample_OID.ToString());

            if (recipeSummaryRow != null)
            {
               recipeSummaryRow.ProductionCost = (decimal)absolutePrice;
               recipeSummaryRow.CostPerUnit = (decimal)normalizedPrice;
               if (totalAmountSum > 0 && absolutePrice > 0)
               {
                  recipeSummaryRow.NormalizedProductionCost = isPigmentRatio
                                                                 ? (decimal)absolutePrice
                                                                 : (decimal)(absolutePrice / totalAmountSum);
               }
               else
               {
                  recipeSummaryRow.NormalizedProductionCost = decimal.MinusOne;
               }
            }
         }
      }
   }

   /// <param name="formulationCost">Formulation Cost</param>
   /// <param name="fP">FormulationParametersDS</param>
   /// <param name="samples">SampleBO</param>
   public static double CalculateNormalizedFormulationCost(
      double formulationCost,
      FormulationParametersDS fP,
      SampleBO samples)
   {
      // Pigment-ratio costs are already relative and pass through unchanged. Every other type is
      // divided by the sample's total formulation concentration.
      var normalized = formulationCost;
      if (fP.FormulationParameter[0].FormulationType != (int)FORMULATION_TYPE.PigmentRatio)
      {
         normalized = formulationCost / samples.SumOfFormulationConcentration;
      }

      return normalized;
   }

   /// <param name="sampleDs">SampleDS</param>
   public static void FromVolumetricContentToSolids(SampleDS sampleDs)
   {
      // Null input is logged and ignored, and each sample row is converted by the
      // volumetric/gravimetric service. The other conversion helpers below behave the same way.
      if (sampleDs == null)
      {
         Log.Debug("sampleDs is null!");
         return;
      }

      foreach (SampleDS.SampleRow sampleRow in sampleDs.Sample)
      {
         FromVolumetricContentToSolids(sampleRow);
      }
   }

   public static void FromVolumetricContentToSolids(SampleDS.SampleRow sample)
   {
      if (sample == null)
      {
         Log.Debug("Sample is null!");
         return;
      }

      VolumetricGravimetricService.FromVolumetricContentToSolids(sample);
   }

   public static void FromSolidsToVolumetricContent(SampleDS.SampleRow sample)
   {
      if (sample == null)
      {
         Log.Debug("Sample is null");
         return;
      }

      VolumetricGravimetricService.FromSolidsToVolumetricContent(sample);
   }

   /// <param name="tempRecipeList">SampleBO</param>
   public static void FromSolidsToVolumetricContent(SampleBO tempRecipeList)
   {
      if (tempRecipeList == null)
      {
         Log.Debug("tempRecipeList is null!");
         return;
      }

      foreach (var item in tempRecipeList.Sample)
      {
         FromSolidsToVolumetricContent(item);
      }
   }

   /// <summary>
   /// Selects the direction of the engine call in Calculate. Solids2Batch fills
   /// FormulationConcentration from solids; Batch2Solids fills Concentration from batch amounts.
   /// </summary>
   private enum CalcMode
   {
      Solids2Batch,
      Batch2Solids
   }
}
}
