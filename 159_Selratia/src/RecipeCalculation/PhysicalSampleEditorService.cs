/*
 * Static helpers that the physical sample editor uses to validate a withdrawal and to keep a
 * sample's solid recipe, batch amount and formulation parameters consistent. The methods work on
 * the first row of the sample and formulation parameter tables. The recalculating ones build a
 * Formulation from the colorant set and let it recompute solids or the batch in place. The other
 * helpers produce rounding, column captions and number format strings driven by the calculation
 * parameters.
 */
using System;
using System.Windows.Forms;
using Selratia.BusinessLayer;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Biz.Temporary;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Localization.Abstractions;
using static Selratia.Biz.Datasets.SampleDS;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using static Selratia.Biz.Datasets.ColorantSetDS;

namespace Selratia.RecipeCalculation;

/// <summary>
/// Provides all methods for Physical Sample Editor actions and validations.
/// </summary>
public static class PhysicalSampleEditorService
{
    public static Tuple<bool, string> CustomValidatorWithdrawalValidating(SampleBO sampleBo, double withdrawalAmount, AmountTypeEnum amountType)
    {
        // A missing sample counts as invalid and returns an empty message instead of raising an
        // error.
        if (sampleBo == null)
        {
            return new(false, string.Empty);
        }

        return SampleExtensions.CustomValidatorWithdrawalValidating(sampleBo.Sample[0], withdrawalAmount,
            amountType);
    }

    public static void UpdateAmountAfterTotalAmountChange(SampleBO sampleBo, FormulationParametersBO formulationParametersBo, double amount, ColorantSetBO colorantSetBo, bool isVolumetric)
    {
        // The same amount goes into all four amount arguments before the batch is recalculated
        // from it.
        formulationParametersBo.FormulationParameter[0].SetAmountBasedOnSolidRecipe(amount,
            amount, amount, amount);
        var formulation = new Formulation(colorantSetBo);
        formulation.CalculateBatch(sampleBo, formulationParametersBo, isVolumetric);
    }

    public static double UpdateSolidsAfterRecipeInputTypeChange(SampleBO sampleBo, FormulationParametersBO formulationParametersBo, ColorantSetBO colorantSetBo, bool isVolumetric)
    {
        // Reads the current total in the parameters' weight mode and the colorant set's amount
        // type, stores it in all four amount slots, recomputes the solids, and returns that total
        // to the caller.
        double sampleTotalAmount = sampleBo.GetAmount(
            formulationParametersBo.FormulationParameter[0].GetWeightMode(),
            colorantSetBo.ColorantSet[0].GetAmountType().Enum);

        double rememberedAmount = sampleTotalAmount;

        var formulation = new Formulation(colorantSetBo);
        formulationParametersBo.FormulationParameter[0].SetAmountBasedOnSolidRecipe(rememberedAmount, rememberedAmount,
            rememberedAmount, rememberedAmount);
        formulation.CalculateSolids(sampleBo, formulationParametersBo, isVolumetric);

        return rememberedAmount;

    }

    public static void RoundFormulationValues(SampleBO sampleBo, CalculationParametersDS.CalculationParametersRow calculationParametersRow)
    {
        //Sacamos los decimales leído de settings
        var noDigitsFormulation = calculationParametersRow.NoDigitsFormulation;

        foreach (SolidRecipeRow solidRecipeRow in sampleBo.SolidRecipe)
        {
            // Null concentrations become 0 first, so the rounding below always has a value to work
            // on.
            if (solidRecipeRow.IsFormulationConcentrationNull())
            {
                solidRecipeRow.FormulationConcentration = 0;
            }
            // Midpoint values round away from zero, so with one digit 1.25 becomes 1.3 and -1.25
            // becomes -1.3.
            solidRecipeRow.FormulationConcentration = Math.Round(solidRecipeRow.FormulationConcentration,
                noDigitsFormulation, MidpointRounding.AwayFromZero);
        }

        sampleBo.Sample[0].BatchAmount = Math.Round(sampleBo.Sample[0].BatchAmount,
            noDigitsFormulation, MidpointRounding.AwayFromZero);
    }

    public static void UpdateBatchAmount(SampleBO sampleBo, AmountTypeEnum amountType)
    {
        // Recalculamos batch amount
        SampleRow sampleRow = sampleBo.Sample[0];

        double totalAmount = SampleExtensions.TotalAmount(
            amountType, sampleRow.GetOrderedSolidRecipes());
        // A null sampling amount counts as 0. The batch is the total minus the sampling amount,
        // clamped at 0, so a total of 100 with sampling 30 gives 70, while sampling 120 gives 0.
        double samplingAmount = sampleRow.IsSamplingAmountNull() ? 0 : sampleRow.SamplingAmount;
        double batchAmount = totalAmount - samplingAmount;
        if (batchAmount < 0)
        {
            batchAmount = 0;
        }

        sampleRow.BatchAmount = batchAmount;
    }

    public static string GetColumnCaption(FormulationParametersBO formulationParametersBo)
    {
        // Pigment ratio, volume and shots get a bracketed unit, master batch and paste get a
        // prefix before the weight unit, and every other type shows weight.
        switch ((FORMULATION_TYPE)formulationParametersBo.FormulationParameter[0].FormulationType)
        {
            case FORMULATION_TYPE.PigmentRatio:
                return "[" + LiteralsResx.RATIO + "]";
            case FORMULATION_TYPE.MASTER:
                return LiteralsResx.MASTERBATCH_ABBREV + "[" + LiteralsResx.WEIGHT + "]";
            case FORMULATION_TYPE.PASTE:
                return LiteralsResx.PASTE + "[" + LiteralsResx.WEIGHT + "]";
            case FORMULATION_TYPE.Volume:
                return "[" + LiteralsResx.VOLUME + "]";
            case FORMULATION_TYPE.Shots:
                return "[" + LiteralsResx.SHOTS + "]";
            default:
                return "[" + LiteralsResx.WEIGHT + "]";
        }
    }

    public static Tuple<string, string, string> GetFormatter(CalculationParametersDS.CalculationParametersRow calculationParametersRow)
    {
        // With NoDigitsFormulation set to 3, this gives ######0.000, f3 and {0:f3}; the substring
        // allows at most nine digits.
        string formatColorFormulation = "######0." + "000000000".Substring(0, calculationParametersRow.NoDigitsFormulation);
        string format = "f" + calculationParametersRow.NoDigitsFormulation.ToString();
        string formatString = "{0:f" + calculationParametersRow.NoDigitsFormulation.ToString() + "}";

        return new(formatColorFormulation, format, formatString);
    }

    public static void CalcBatchAfterWithdrawal(ColorantSetBO colorantSetBo, SampleBO sampleBo, FormulationParametersBO formulationParametersBo, bool isVolumetric)
    {
        var formulation = new Formulation(colorantSetBo);
        // Solids are recalculated first. The batch amount left on the sample afterwards is then
        // copied into weight, volume and master batch production before the batch calculation
        // runs.
        formulation.CalculateSolids(sampleBo, formulationParametersBo, isVolumetric);
        var amount = sampleBo.Sample[0].BatchAmount;
        formulationParametersBo.FormulationParameter[0].Weight = amount;
        formulationParametersBo.FormulationParameter[0].Volume = amount;
        formulationParametersBo.FormulationParameter[0].MasterBatch_Production = amount;
        formulation.CalculateBatch(sampleBo, formulationParametersBo, isVolumetric);
    }
}
