/*
 * Works out how much of each ingredient a dispenser pours into a can, then tags each recipe row
 * with an error state, a dispense flag and percentage columns. The can amount comes from the
 * production row, or from the result's first formulation parameter when a dispensing context is
 * active. Formulation.CalculateFormulationAmounts fills the main sample. For ink colorant sets,
 * the concentrations are then replaced by the column for the ink display type. If a prefilled
 * sample exists, its amounts are calculated and subtracted from the matching main rows. A
 * prefilled ingredient with no match is appended as a negative row. A last pass turns the sums
 * gathered during classification into prefilled and total percentages.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Temporary;
using Selratia.Biz.Tinting;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain.Constants;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Framework.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Selratia.Tinting
{
    /// <summary>
    /// Calculate formulation amounts for dispenser machine
    /// </summary>
    public class DispenserFormulationCalculator
    {
        /// <summary>
        /// An amount whose absolute value is at or below this counts as zero. It is used to
        /// classify rows as negative or positive, and to guard the divisions by the prefilled and
        /// total sums.
        /// </summary>
        private const double ToleranceLimit = 1e-07;

        /// <summary>
        /// Calculate formulation amounts for dispenser machine
        /// </summary>
        public bool CalculateFormulationAmounts(
            bool doBulkModeCalculation,
            CanData canData,
            SampleBO sampleBo,
            ResultBO result,
            ColorantSetBO colorantSetBo,
            ProductionData productionData,
            DispenserMachine dispenserMachine,
            FORMULATION_TYPE canFormulationType,
            double prefilledAmount,
            bool inBatchCorrectionMode,
            ref bool isInk,
            ref SampleBO prefilledSampleBo,
            ref INK_DISPLAY_TYPE inkType,
            ref string prefilledIngredientErrorText)
        {
            Log?.Info("CalculateFormulationAmounts");

            // A null input becomes empty, so the caller gets non-null text even from the early
            // return below.
            if (string.IsNullOrEmpty(prefilledIngredientErrorText))
            {
                prefilledIngredientErrorText = "";
            }

            // If any core input is missing, the method returns true without touching the recipe
            // rows or the out values.
            if (canData == null || dispenserMachine == null || sampleBo == null || colorantSetBo == null || productionData?.DataRow == null)
            {
                return true;
            }

            // By default the amount is the can amount on the production row.
            double amountToDispense = productionData.DataRow.CanAmount;
            if (DispensingContext.IsActive)
            {
                // The blob is loaded before the parameters string is parsed, and the first
                // parameter's amount replaces the can amount.
                InplaceBlobber.Instance.LoadBlob(result.Result[0],
                    BlobType.ResultFormulationParameters);
                FormulationParametersBO parameters =
                    new FormulationParametersBO(result.Result[0].FormulationParameters);
                amountToDispense = parameters.FormulationParameter[0].GetAmount();
            }

            // This fills FormulationConcentration on the main recipe rows, which every loop below
            // reads and adjusts.
            Formulation.CalculateFormulationAmounts(sampleBo, amountToDispense, true,
                canFormulationType, dispenserMachine, colorantSetBo, result);

            // Reset here so that non-ink colorant sets always report NONE.
            inkType = INK_DISPLAY_TYPE.NONE;

            if (colorantSetBo.Industry_OID == INDUSTRY_GUID.INKS)
            {
                isInk = true;
                // Any prefilled sample passed in by the caller is replaced with a new SampleBO, so
                // the prefilled block below runs on this new object.
                prefilledSampleBo = new SampleBO();
                if (!string.IsNullOrEmpty(result.Result[0].FormulationParameters))
                {
                    // The type is read only when a parameters string exists. Otherwise it stays
                    // NONE, and the switch below falls to its default column.
                    inkType =
                        (INK_DISPLAY_TYPE)
                            (new FormulationParametersBO(result.Result[0].FormulationParameters))
                                .FormulationParameter[0].InkDisplayType;
                }
            }

            // Load SolidRecipeBO to _sampleBO.SolidRecipe (calculated, prefilled amounts are 
            // included!)
            foreach (SampleDS.SolidRecipeRow solidRecipeRow in
                sampleBo.SolidRecipe)
            {
                if (colorantSetBo.Industry_OID != INDUSTRY_GUID.INKS)
                {
                    // For non-ink rows the prefilled amount restarts at zero.
                    // FormulationConcentration_1 keeps the full calculated amount before any
                    // prefilled subtraction, and it later feeds colorTotal and TotalPercentage.
                    solidRecipeRow["PrefilledAmount"] = 0.0;
                    solidRecipeRow.FormulationConcentration_1 = solidRecipeRow.FormulationConcentration;
                }
                else
                {
                    solidRecipeRow["PrefilledAmount"] = 0d;

                    // Both concentration columns take the ink-type column. NONE and any value not
                    // listed use PRInkAmount.
                    switch (inkType)
                    {
                        case INK_DISPLAY_TYPE.HeavyInk:
                            solidRecipeRow.FormulationConcentration = solidRecipeRow.HeavyInkAmount;
                            solidRecipeRow.FormulationConcentration_1 = solidRecipeRow.HeavyInkAmount;
                            break;
                        case INK_DISPLAY_TYPE.PasteInk:
                            solidRecipeRow.FormulationConcentration = solidRecipeRow.PasteInkAmount;
                            solidRecipeRow.FormulationConcentration_1 = solidRecipeRow.PasteInkAmount;
                            break;
                        default:
                            solidRecipeRow.FormulationConcentration = solidRecipeRow.PRInkAmount;
                            solidRecipeRow.FormulationConcentration_1 = solidRecipeRow.PRInkAmount;
                            break;
                    }
                }
            }

            // This stays true unless a prefilled sample is missing or unmatched. Those cases set
            // it false and still let the calculation finish.
            bool ret = true;

            // The can refers to a prefill result, but no prefilled sample is present. The method
            // records the error text and carries on without subtracting anything.
            if (!canData.DataRow.IsResult_OIDNull() && prefilledSampleBo == null)
            {
                Log?.Error("can has a OID for the pre-filling: " + canData.DataRow.Result_OID.ToString() +
                            "but we have not loaded a prefilledSampleBO!");
                Log?.Error("dispense recipe sampleBO: " + sampleBo.Sample[0].Sample_OID.ToString());
                ret = false;
                var s = Localization.Abstractions.Literals.Instance.GetLiteral("NO_INGREDIENT_FOR_PREFILLED");
                prefilledIngredientErrorText = s;
            }

            if (prefilledSampleBo != null)
            {
                // Calculate Formulation for prefilled 
                Formulation.CalculateFormulationAmounts(prefilledSampleBo, prefilledAmount, true,
                    canFormulationType, dispenserMachine, colorantSetBo, result);

                // bugfix 2179: 'Prefilled Recipe lost all ingredients!' 'There is no ingredient for the prefilled amount!'

                bool foundAnIngredientInPrefilled = true;
                // Used only in the error log below.
                string prefilledName = "";
                // Outside batch correction mode, a positive prefilled amount starts as "not found"
                // and needs at least one matching ingredient. In batch correction mode the check
                // always passes.
                if (!inBatchCorrectionMode && canData.DataRow != null)
                {
                    prefilledName = "Can: " + canData.DataRow.FolderName_noNullProblems + "/" + canData.DataRow.Name;
                    if (prefilledAmount > 0)
                        foundAnIngredientInPrefilled = false;
                }

                // A prefilled amount below double.Epsilon, meaning zero or negative, skips the
                // subtraction entirely and counts as matched.
                if (prefilledAmount < double.Epsilon)
                {
                    foundAnIngredientInPrefilled = true;
                }
                else
                {
                    // Grouping here with prefilled colour and normal colour has no effect as this 
                    // function is used only for FORMULATION_TYPE.Volume
                    // If the same ingredients are used for both the normal colour and the
                    // prefilled colour _sampleBO.PrefilledRecipe calculation fails.  This loop
                    // modifies _sampleBO.SolidRecipe such that the values in _sampleBO.PrefilledRecipe
                    // are correct, but _sampleBO.SolidRecipe might have negative ingredients (Colour
                    // recipe is not seperated from the Prefilled recipe).
                    foreach (SampleDS.SolidRecipeRow pre in prefilledSampleBo.SolidRecipe)
                    {
                        double preQty = pre.FormulationConcentration;
                        // Prefilled concentrations at or below 1e-8 are ignored, so they neither
                        // match nor add rows.
                        if (preQty > 0.00000001)
                        {
                            System.Guid ingredientOid = pre.Ingredient_OID;
                            bool foundIt = false;

                            //Find it in solid colour recipe
                            int maxSeq = -42;
                            // The scan keeps the highest Sequence seen and stops at the first
                            // match. So maxSeq holds the full maximum only when nothing matched,
                            // which is the only case that uses it. For example, sequences 1, 2 and
                            // 5 with no match give the new row Sequence 6. An empty recipe gives
                            // -41.
                            foreach (SampleDS.SolidRecipeRow row in sampleBo.SolidRecipe)
                            {
                                maxSeq = Math.Max(maxSeq, row.Sequence);
                                // Only the first row with this ingredient is adjusted. For
                                // example, a calculated 3.0 with 1.2 prefilled leaves 1.8 to
                                // dispense, FormulationConcentration_1 at 3.0 and PrefilledAmount
                                // at 1.2.
                                if (row.Ingredient_OID == ingredientOid)
                                {
                                    foundIt = true;
                                    foundAnIngredientInPrefilled = true;
                                    row.FormulationConcentration_1 = row.FormulationConcentration;
                                    row.FormulationConcentration -= preQty;
                                    row["PrefilledAmount"] = preQty;
                                    break;
                                }
                            }

                            //Not found?
                            if (!foundIt)
                            {
                                //Add it.
                                //It might turn out to have 0 or less than 0 for formulationConcentration
                                sampleBo.EnforceConstraints = false;
                                // The new row is built while constraint checking is off, and
                                // checking is switched back on after it is added and filled.
                                System.Guid solidRecipeOID = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();

                                SampleDS.SolidRecipeRow solidRecipeRow =
                                    (SampleDS.SolidRecipeRow)sampleBo.SolidRecipe.NewRow();
                                // Every column is copied from the prefilled row. Then the key,
                                // owner sample and sequence are overwritten so the row belongs to
                                // the main sample.
                                DataSetHelper.CopyTo(pre, solidRecipeRow);

                                solidRecipeRow.SolidRecipe_OID = solidRecipeOID;
                                solidRecipeRow.Sample_OID = sampleBo.Sample[0].Sample_OID;
                                solidRecipeRow.Sequence = ++maxSeq;

                                // The appended row carries only prefilled colour. Dispensing
                                // -preQty means the can needs none of it, and
                                // FormulationConcentration_1 of 0 keeps it out of colorTotal. A
                                // small result may still be clamped to zero by the rounding rule
                                // below.
                                sampleBo.SolidRecipe.Rows.Add(solidRecipeRow);
                                solidRecipeRow.Concentration = 0.0;
                                solidRecipeRow.FormulationConcentration = -preQty;
                                solidRecipeRow.FormulationConcentration_1 = 0d;
                                solidRecipeRow["PrefilledAmount"] = preQty;
                                sampleBo.CopySomeFieldsToSolidRecipe(colorantSetBo);
                                sampleBo.EnforceConstraints = true;
                            }
                        }
                    }
                }

                // This is reached only outside batch correction mode, with a positive prefilled
                // amount and no prefilled ingredient that matched a main row.
                if (!foundAnIngredientInPrefilled)
                {
                    Log?.Error("we have Bug2179: 'Prefilled Recipe lost all ingredients!' 'There is no ingredient for the prefilled amount!'");
                    Log?.Error("Prefilled Recipe: " + prefilledName);
                    if (prefilledSampleBo.Sample.Count > 0)
                    {
                        Log?.Error("prefilledSampleBO ModificationDate: " + prefilledSampleBo.Sample[0].ModificationDate.ToString());
                        Log?.Error("prefilledSampleBO Sample_OID: " + prefilledSampleBo.Sample[0].Sample_OID.ToString());
                        Log?.Error("dispense recipe sampleBO: " + sampleBo.Sample[0].Sample_OID.ToString());
                    }
                    else
                    {
                        Log?.Error("prefilledSampleBO has no Samples!");
                    }

                    ret = false;

                    var s = Localization.Abstractions.Literals.Instance.GetLiteral("NO_INGREDIENT_FOR_PREFILLED");
                    prefilledIngredientErrorText = s;
                }
                else
                {
                    // A successful match clears any earlier text, because the missing-sample error
                    // above cannot happen in this branch.
                    prefilledIngredientErrorText = "";
                }
            }

            // These sums are collected across every row, including appended ones, for the
            // percentage pass that follows.
            double colorPrefilled = 0;
            double colorTotal = 0;

            foreach (SampleDS.SolidRecipeRow dispenseRecipe in sampleBo.SolidRecipe)
            {
                // Concentrations less than 0.0000015 do not 'DispenseYesNo'
                double roundOffShots = 0.0000015; // watch out otherwise!

                // The machine's volume minimum and the fixed step are the defaults. The switch
                // overrides them per can formulation type, and a type not listed keeps the
                // defaults.
                double minimumConcentration = dispenserMachine.Minimum;
                switch (canFormulationType)
                {
                    case FORMULATION_TYPE.Weight:

                        // The density defaults to 1 when the ingredient or its density is missing.
                        // For example, Roundoff 2, ShotSize 0.01 and density 1.5 give a step of
                        // 0.03.
                        double density = GetDensity(colorantSetBo, dispenseRecipe.Ingredient_OID);

                        roundOffShots = dispenserMachine.Roundoff * dispenserMachine.ShotSize * density; // watch out!
                        minimumConcentration = dispenserMachine.Minimum * density;
                        break;
                    case FORMULATION_TYPE.Volume:
                        roundOffShots = dispenserMachine.Roundoff * dispenserMachine.ShotSize; // watch out!
                        minimumConcentration = dispenserMachine.Minimum;
                        break;
                    case FORMULATION_TYPE.Shots:
                        // For shots, both the step and the minimum are counts of shots rather than
                        // volumes.
                        roundOffShots = dispenserMachine.Roundoff;
                        minimumConcentration = dispenserMachine.MinimumShots;
                        break;
                }

                // Round added because of error opening can when dispenser.machine.roundOff = 0;
                if (dispenserMachine.FormulationType == FORMULATION_TYPE.Shots && roundOffShots > 0.000000001)
                {
                    // Rounding depends on the machine's formulation type, not the can's, and is
                    // skipped for near-zero steps to avoid dividing by zero. For example, 0.037
                    // with a step of 0.01 becomes 4 × 0.01 = 0.04.
                    dispenseRecipe.FormulationConcentration =
                        Math.Round(
                            dispenseRecipe.FormulationConcentration / roundOffShots, MidpointRounding.AwayFromZero) * roundOffShots;
                }

                // Small negatives within two rounding steps become zero. With a step of 0.01,
                // -0.015 becomes 0, but -0.03 stays negative.
                if (dispenseRecipe.FormulationConcentration < 0 &&
                    dispenseRecipe.FormulationConcentration > -2.0 * roundOffShots)
                {
                    dispenseRecipe.FormulationConcentration = 0;
                }

                // zero and negative formulation amounts
                if (dispenseRecipe.FormulationConcentration > 0.0 && dispenseRecipe.FormulationConcentration < minimumConcentration / 1024)
                {
                    // Positive amounts below 1/1024 of the minimum are dropped. For example, a
                    // minimum of 0.5 zeroes anything under about 0.000488.
                    dispenseRecipe.FormulationConcentration = 0;
                }

                TintingController.IngredientState ingredientState = TintingController.IngredientState.Valid;
                // An ingredient not configured on the machine is treated as manually dispensed.
                INGREDIENT_DISPENSE_TYPE ingredientDispenseType = dispenserMachine.IngredientDispenseType(dispenseRecipe.Ingredient_OID);

                // Values within ±ToleranceLimit stay Valid. For positive amounts, TooSmall is
                // checked after the manual check, so it overrides NoDispense.
                if (dispenseRecipe.FormulationConcentration < -ToleranceLimit)
                {
                    // Negative concentations to dispense (do nothing)
                    ingredientState = TintingController.IngredientState.Negative;
                }
                else if (dispenseRecipe.FormulationConcentration > ToleranceLimit)
                {
                    // Always check we actually need to dispense something

                    // For some reason the dispense kind of what comes from the 
                    // dispenser configure plaque seems to get ignored here
                    // so somewhere we apply a default even given the config here
                    // This fixes it.
                    if (ingredientDispenseType == INGREDIENT_DISPENSE_TYPE.MANUALLY_DISPENSE)
                    {
                        ingredientState = TintingController.IngredientState.NoDispense;
                    }

                    if (dispenseRecipe.FormulationConcentration < minimumConcentration)
                    {
                        ingredientState = TintingController.IngredientState.TooSmall;
                    }
                }

                // Allow user to select any ingredient even technical ingredients. Function needed for adding new recipe colorants
                if ((dispenseRecipe.Ingredient_OID == INGREDIENT_GUID.SOLVENT_OID) || (dispenseRecipe.Ingredient_OID == INGREDIENT_GUID.TECHNICAL_BINDER_OID))
                {
                    // Solvent and technical binder are always Valid, whatever their amount or
                    // configuration.
                    ingredientState = TintingController.IngredientState.Valid;
                }

                dispenseRecipe["ErrorCode"] = ingredientState;

                // A Valid row dispenses only a positive amount. A TooSmall row dispenses unless
                // the can asks for manual handling of small amounts. Negative and NoDispense rows
                // dispense only if the ingredient is configured for automatic dispensing.
                if (ingredientState == TintingController.IngredientState.Valid)
                {
                    dispenseRecipe["DispenseYesNo"] = dispenseRecipe.FormulationConcentration > ToleranceLimit;
                }
                else if (ingredientState == TintingController.IngredientState.TooSmall)
                {
                    dispenseRecipe["DispenseYesNo"] = !canData.DataRow.ManualOnTooSmall;
                }
                else
                {
                    dispenseRecipe["DispenseYesNo"] = ingredientDispenseType == INGREDIENT_DISPENSE_TYPE.AUTOMATICALLY_DISPENSE;
                }

                // Allow user to select any ingredient even technical ingredients. Function needed for adding new recipe colorants
                if ((dispenseRecipe.Ingredient_OID == INGREDIENT_GUID.SOLVENT_OID) || (dispenseRecipe.Ingredient_OID == INGREDIENT_GUID.TECHNICAL_BINDER_OID))
                {
                    // Solvent and technical binder are never auto-dispensed, which overrides the
                    // flag set above.
                    dispenseRecipe["DispenseYesNo"] = false;
                }

                // PrefilledAmount was set on every row earlier, either reset to zero or filled by
                // the prefill subtraction, so this cast reads a double.
                colorPrefilled += (double)dispenseRecipe["PrefilledAmount"];
                colorTotal += dispenseRecipe.FormulationConcentration_1;
            }

            foreach (SampleDS.SolidRecipeRow solidRecipeRow in sampleBo.SolidRecipe)
            {
                if (Math.Abs(colorPrefilled - 0) > ToleranceLimit)
                {
                    // This divides each row's prefilled amount by the sum of prefilled amounts.
                    // Example: prefilled 2.0 over prefilled sum 4.0 gives 50.
                    solidRecipeRow["PrefilledPercentage"] = (100.0) *
                                                            (double)solidRecipeRow["PrefilledAmount"] / colorPrefilled;
                }
                else
                {
                    solidRecipeRow["PrefilledPercentage"] = 0.0;
                }

                // The total share uses the amounts before the prefill subtraction. For example,
                // values of 3 and 1 give 75 and 25. A zero sum gives 0 instead of dividing.
                if (Math.Abs(colorTotal - 0) > ToleranceLimit)
                {
                    solidRecipeRow["TotalPercentage"] = (100.0) *
                                                        solidRecipeRow.FormulationConcentration_1 / colorTotal;
                }
                else
                {
                    solidRecipeRow["TotalPercentage"] = 0.0;
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns 1 when the colorant set has no ingredient table, when the ingredient is not
        /// found, or when its density is null.
        /// </summary>
        private static double GetDensity(ColorantSetDS colorantSetBo, System.Guid ingredientOid)
        {
            double density = 1;
            if (colorantSetBo?.Ingredient == null)
            {
                return density;
            }

            ColorantSetDS.IngredientRow ingredientRow = colorantSetBo.Ingredient.FindByIngredient_OID(ingredientOid);
            if (ingredientRow != null && !ingredientRow.IsDensityNull())
            {
                density = ingredientRow.Density;
            }

            return density;
        }

        /// <summary>
        /// The logger is resolved once, when the type is first used. It may be null, which is why
        /// every call uses ?.
        /// </summary>
        private static readonly IColibriLogger Log = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
    }
}
