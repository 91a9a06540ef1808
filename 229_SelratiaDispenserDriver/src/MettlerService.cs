using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Dispenser.Driver;

/// <summary>
/// This class provides different methods for processing and handling ingredients in a dispenser.
/// </summary>
internal static class MettlerService
{
    /// <summary>
    /// Shared by all of the conversions below except ConvertSolidRecipeToDispenseIngredientData,
    /// which creates its own UnitHelper.
    /// </summary>
    private static readonly IUnitHelper unitHelper = ServiceLocator.ObjectFactory.Create<IUnitHelper>();

    /// <summary>
    /// Unit symbols must be configured in the balances to ensure that the values are always in gram.
    /// For that the symbol of the unit "gram" must be replaced by different symbol in the balances.
    /// G = gram, T = Ton, LB = pound, KG = kilo gram
    /// </summary>
    /// <param name="mettlerUnit">The unit which is used in the balance.</param>
    /// <returns>It will be returned a normal symbol like they are used in selratia.</returns>
    internal static Tuple<bool, DOSAGE_UNIT> ConvertMettlerUnitToSelratiaDosageUnit(string mettlerUnit)
    {
        // The match is exact and case-sensitive. "G" or "KG" fall through to the default case.
        switch (mettlerUnit)
        {
            case "g":
                return new Tuple<bool, DOSAGE_UNIT>(true, DOSAGE_UNIT.GRAMM);
            case "t":
                return new Tuple<bool, DOSAGE_UNIT>(true, DOSAGE_UNIT.TON);
            case "lb":
                return new Tuple<bool, DOSAGE_UNIT>(true, DOSAGE_UNIT.POUND);
            case "kg":
                return new Tuple<bool, DOSAGE_UNIT>(true, DOSAGE_UNIT.KG);
            default:
                // On failure, MILLIGRAM is only a placeholder. Callers must check Item1 before
                // using Item2.
                return new Tuple<bool, DOSAGE_UNIT>(false, DOSAGE_UNIT.MG);
        }
    }

    /// <summary>
    /// Unit symbols must be configured in the balances to ensure that the values are always in gram.
    /// For that the symbol of the unit "gram" must be replaced by different symbol in the balances.
    /// G = gram, T = Ton, LB = pound, KG = kilo gram
    /// </summary>
    /// <param name="dosageUnit">The unit which is used in selratia.</param>
    /// <returns>It will be returned a converted symbol to sent it to the balance.</returns>
    internal static Tuple<bool, string> ConvertSelratiaDosageUnitToMettlerUnit(DOSAGE_UNIT dosageUnit)
    {
        switch (dosageUnit)
        {
            case DOSAGE_UNIT.GRAMM:
                return new Tuple<bool, string>(true, "g");
            case DOSAGE_UNIT.TON:
                return new Tuple<bool, string>(true, "t");
            case DOSAGE_UNIT.POUND:
                return new Tuple<bool, string>(true, "lb");
            case DOSAGE_UNIT.KG:
                return new Tuple<bool, string>(true, "kg");
            default:
                // On failure an empty string is returned alongside false.
                return new Tuple<bool, string>(false, string.Empty);
        }
    }

    /// <summary>
    /// Returns the rounded tare value in gram.
    /// After that it can be sent to the balance because it is always defined to three decimal places in gram.
    /// </summary>
    /// <param name="amount">The amount which shall be converted to gram.</param>
    /// <param name="dosageUnit">The unit which should be converted to gram.</param>
    /// <returns>It will be returned the weight amount defined rounded in gram.</returns>
    internal static double GetRoundedTareValueInGram(double amount, DOSAGE_UNIT dosageUnit)
    {
        var convertFactor = unitHelper.UnitConversionFactor(dosageUnit, DOSAGE_UNIT.GRAMM);
        // Always three decimal places in gram. Example: 1.23456 kg gives 1234.56 g.
        return Math.Round(amount * convertFactor, 3);
    }

    /// <summary>
    /// Depending on the device setting the balance has from the factory a specific measurement unit for storing and displaying,therefore we send the target amount, the
    /// device actual setting, the target dosage unit and the amount of allowed decimal places to the client. It then converts the amount to the desired
    /// device unit setting and rounds it to the allowed decimal places of the client.
    /// </summary>
    /// <param name="amount">The amount which shall be converted to the "tare unit".</param>
    /// <param name="balanceDosageUnit">The balance unit, which should be converted.</param> 
    /// <param name="dosageUnit">The unit which should be converted.</param>
    /// <param name="decimalPlaces">The number of decimal places to round the amount to.</param>
    /// <returns>It will be returned the weight amount defined in the "tare" units and rounded to the client decimals.</returns>
    internal static double GetRoundedTareValueInBalanceUnit(double amount, DOSAGE_UNIT balanceDosageUnit, DOSAGE_UNIT dosageUnit,
        int decimalPlaces)
    {
        // The factor converts from dosageUnit into the balance unit. Example: 500 g to a kg
        // balance with 3 places gives 0.5.
        var convertFactor = unitHelper.UnitConversionFactor(dosageUnit, balanceDosageUnit);
        return Math.Round(amount * convertFactor, decimalPlaces);
    }

    /// <summary>
    /// The "ActualAmount" measured by the balance is based on the device settings, therefore the value has to be adjusted to the actual target of the dispenser where
    /// if it has to be set to zero the balance must be reset or left alone.
    /// </summary>
    /// <param name="balanceValue">The value which has been measured by the balance.</param>
    /// <param name="targetAmount">The amount of the target unit represented as double.</param>
    /// <param name="balanceDosageUnit">The symbol from the unit which the balance displays.</param>
    /// <param name="targetDosageUnit">The symbol from the the target device unit.</param>
    /// <param name="tareMode">The mode in which the balance tare is performed.</param>
    /// <param name="decimalPlaces">The number of decimal places to round the amount to.</param>
    /// <returns>It will be returned the adjusted weight of the target amount.</returns>
    internal static double? GetActualAmount(double? balanceValue, double targetAmount, DOSAGE_UNIT balanceDosageUnit,
        DOSAGE_UNIT targetDosageUnit, TareMode tareMode, int decimalPlaces)
    {
        // A failed balance read passes through as null.
        if (balanceValue == null)
        {
            return null;
        }

        //IN TargetWeight Mode balance tare value is already subtracted therefore actual amount must be added
        if (tareMode == TareMode.TargetWeight)
        {
            //Convert with tare value the new target amount to the device unit
            var convertedTargetValue =
                GetRoundedTareValueInBalanceUnit(targetAmount, balanceDosageUnit, targetDosageUnit, decimalPlaces);

            // Worked example: a reading of 2 kg plus a 500 g target (0.5 kg) gives 2.5 kg, which
            // converts to 2500 g. The rounding applies only to the target part, not to this sum.
            var actualAmountWithTare = balanceValue.Value + convertedTargetValue;
            //Convert it now to "targetDosageUnit" without tare value
            var conversionFactor = unitHelper.UnitConversionFactor(balanceDosageUnit, targetDosageUnit);
            return actualAmountWithTare * conversionFactor;
        }

        //Convert it now to "targetDosageUnit"
        var factor = unitHelper.UnitConversionFactor(balanceDosageUnit, targetDosageUnit);
        // Zero mode: the reading is only converted. Example: 2 kg becomes 2000 g.
        return balanceValue * factor;
    }

    /// <summary>
    /// During the correction the difference between the actual dosed target amount and the displayed correction will be kept
    /// constantly throughout correction, by multiplying the desired extra amount to dose by the quotient
    /// of the deviation between the dose weight already weighed out and the desired correction.
    /// </summary>
    /// <param name="ingredientData">The ingredient data list which is used in the dispenser.</param>
    /// <param name="ingredientToCorrect">The ingredient data which represents the correction value.</param>
    /// <returns>
    /// Is the correction with the target amount possible then true if not false.
    /// </returns>
    internal static bool Correct(List<DispenseIngredientData> ingredientData, DispenseIngredientData ingredientToCorrect)
    {
        // Correct scales every other main ingredient by (dosed amount / planned amount) when one
        // ingredient is over-dosed, keeping the recipe ratios. It returns false if nothing was
        // dosed or if the dosed amount is below the planned amount.
        if (!ingredientToCorrect.ActualAmount.HasValue)
        {
            return false;
        }

        var factor = ingredientToCorrect.ActualAmount.Value;
        var targetAmount = ingredientToCorrect.TargetAmount;

        // A main (non-correction) row with the same Oid must exist. Its ActualAmount must also
        // have a value when a correction is passed in.
        var mainIngredientData = ingredientData.Where(dispenseIngredientData =>
            dispenseIngredientData.Oid == ingredientToCorrect.Oid && !dispenseIngredientData.Correction).FirstOrDefault();
        if (ingredientToCorrect.Correction)
        {
            // For a correction, the total dosed is the correction's amount plus the main row's
            // amount, and the reference is the main row's target.
            factor += mainIngredientData.ActualAmount.Value;
            targetAmount = mainIngredientData.TargetAmount;
            ingredientData.Remove(ingredientToCorrect);
        }

        // The main row's target is overwritten with the dosed total here. This happens before the
        // quotient check, so it changes even when the method returns false.
        mainIngredientData.TargetAmount = factor;

        // Example: 150 dosed against 100 planned gives a quotient of 1.5. A target of 0 gives
        // Infinity or NaN, not an exception.
        var factorQuotient = factor / targetAmount;

        //corrections cant be smaller than the original amount.
        if (factorQuotient < 1)
        {
            return false;
        }

        // The list is copied first, because correction rows are added to and removed from
        // ingredientData inside the loop.
        var allIngredients = ingredientData.Where(dispenseIngedietData => !dispenseIngedietData.Correction).ToList();
        foreach (var mainIngredient in allIngredients)
        {
            if (mainIngredient.Oid == ingredientToCorrect.Oid)
            {
                continue;
            }

            // Every other main row is scaled, including rows not dosed yet.
            mainIngredient.TargetAmount = mainIngredient.TargetAmount * factorQuotient;
            

            if (mainIngredient.ActualAmount.HasValue)
            {
                // Rows with nothing dosed just keep the scaled target and get no correction row.
                if (mainIngredient.ActualAmount.Value != 0)
                {
                    var correction = ingredientData.Where(dispenseIngredientData =>
                        dispenseIngredientData.Oid == mainIngredient.Oid &&
                        dispenseIngredientData.Correction).FirstOrDefault();
                    if (correction == null)
                    {
                        correction = new DispenseIngredientData(mainIngredient.Oid)
                        {
                            ColorPreview = mainIngredient.ColorPreview,
                            IngredientName = mainIngredient.IngredientName,
                            ActualAmount = 0,
                            Correction = true
                        };
                        ingredientData.Add(correction);
                    }

                    // The correction row's target is the extra amount still needed. Example: 75 −
                    // 50 = 25.
                    correction.TargetAmount = mainIngredient.TargetAmount - mainIngredient.ActualAmount.Value;

                    if (correction.TargetAmount <= 0)
                    {
                        // If the scaled target is already reached or exceeded, no correction row
                        // is kept.
                        ingredientData.Remove(correction);
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Add the actual amount of the correction to the main ingredient ans removes the correction from the list.  
    /// </summary>
    /// <param name="ingredients">The ingredient data list which is used in the dispenser.</param>
    /// <param name="ingredient">The ingredient data which represents the correction value.</param>
    internal static void RemoveCorrection(List<DispenseIngredientData> ingredients, DispenseIngredientData ingredient)
    {
        // RemoveCorrection folds a correction row back into its main row. Calls with a main row
        // are ignored.
        if (!ingredient.Correction)
        {
            return;
        }

        var mainIngredient = ingredients.Where(dispenseIngredientData =>
            dispenseIngredientData.Oid == ingredient.Oid && !dispenseIngredientData.Correction).FirstOrDefault();
        // If either ActualAmount is null, the sum is null.
        mainIngredient.ActualAmount = mainIngredient.ActualAmount + ingredient.ActualAmount;
        ingredients.Remove(ingredient);
    }

    /// <summary>
    /// Builds new empty ingredient data for every ingredient of the sample.
    /// </summary>
    /// <param name="sample">The sample containing the ingredients.</param>
    /// <param name="dosageUnit">The current dosage unit which will be used in the process.</param>
    /// <param name="configuration">The configuration file of the dispenser.</param>
    /// <returns>
    /// It will be returned a list of new constructed ingredients which are used in the process.
    /// </returns>
    internal static List<DispenseIngredientData> ConvertSolidRecipeToDispenseIngredientData(SampleDS sample,
        DOSAGE_UNIT dosageUnit, MettlerToledoIcs425DispenserConfiguration configuration)
    {
        List<DispenseIngredientData> newIngredients = new(sample.SolidRecipe.Count);
        // FormulationConcentration is taken as kilograms and converted to the dispense unit.
        // Example: 0.025 kg with a gram unit gives a target of 25.
        var conversion = new Selratia.Services.UnitUtils.UnitHelper().UnitConversionFactor(DOSAGE_UNIT.KG, dosageUnit);
        foreach (var solidRecipeRow in sample.SolidRecipe)
        {
            var ingredient = new DispenseIngredientData(solidRecipeRow.Ingredient_OID);
            ingredient.ColorPreview = solidRecipeRow.ColorPreview;
            ingredient.IngredientName = solidRecipeRow.IngredientName;
            ingredient.TargetAmount = solidRecipeRow.FormulationConcentration * conversion;
            // Every row starts at an ActualAmount of 0 and with no correction flag. The
            // configuration parameter is not read.
            ingredient.ActualAmount = 0;
            newIngredients.Add(ingredient);
        }

        return newIngredients;
    }

    /// <summary>
    /// Adds to the ingredient data the sort order for the recipe.
    /// </summary>
    /// <param name="ingredientData">The ingredient data list of the dispenser, they must be sorted depending on the target amount.</param>
    internal static void AddSortOrderByTargetAmount(List<DispenseIngredientData> ingredientData)
    {
        var count = 0;
        // The smallest target gets SortOrder 0. Ties keep list order, because OrderBy is stable.
        foreach (var ingredient in ingredientData.OrderBy(ingredient => ingredient.TargetAmount))
        {
            // Combined with SortIngredientData, the largest target comes first.
            ingredient.SortOrder = count;
            count++;
        }
    }

    /// <summary>
    /// Returns the ingredient data sorted descending by their sort order.
    /// </summary>
    /// <param name="ingredientData">The ingredient data list of the dispenser.</param>
    internal static List<DispenseIngredientData> SortIngredientData(List<DispenseIngredientData> ingredientData) =>
      ingredientData.OrderByDescending(ingredient => ingredient.SortOrder).ToList();
}
