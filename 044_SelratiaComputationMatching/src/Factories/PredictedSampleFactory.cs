/*
 * Builds a predicted standard sample from matching and colorimetry results. A new MasterStandard
 * is filled with fixed defaults plus thickness, contrast and over-white coordinates, then given a
 * measurement built from the fitted spectra, then its Lab values and color preview are computed,
 * and finally one solid-recipe row is added per matched ingredient. FillSolidRecipe is public and
 * can also populate any existing Sample passed to it. Ingredient data come from the colorant set,
 * viscosity from the closest viscosity calibration, and concentration factors from the supplied
 * price list.
 */
using Selratia.Computation.Matching.Calculation;
using Selratia.Computation.Matching.Domain;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.SequentialGuids;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Computation.Matching.Factories;

public class PredictedSampleFactory(
    SpectrumConditionFactory spectrumConditionFactory,
    MeasurementService measurementService,
    IViscosityService viscosityService,
    IColorCoordinateCalculator colorCoordinateCalculator,
    IColibriLoggerSingleton logger)
{
    public Standard Create(
        ColorimetryResult colorimetryResult,
        MatchingResult matchingResult,
        SpectrumCondition bestFitSpectrumCondition,
        Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob.FormulationParameters
            formulationParameters,
        Standard newTarget,
        ColorantSet colorantSet,
        Result parallelTemplate,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors)
    {
        // Only contrast, thickness, topcoat, titer, contact, the over-white L, a, b, C, h and the
        // substrate come from inputs; everything else is a fixed default such as BatchAmount 100,
        // empty strings and zero concentration. A missing Topcoat or Titer on the target becomes
        // its type default, and Contact is 1 only when the sub-industry from
        // GetSubIndustryOrDefault has optical contact. The two timestamps read the clock
        // separately and can differ slightly.
        var retval = new MasterStandard
        {
            Oid = SequentialGuidCreator.NewGuid(),
            SampleType = Convert.ToInt32(SAMPLE_TYPE.Standard),
            Name = "",
            Memo = "",
            Contrast = colorimetryResult.ContrastFit,
            Thickness = matchingResult.Thickness,
            Viscosity = 0.0,
            Topcoat = newTarget.Topcoat.GetValueOrDefault(),
            Titer = newTarget.Titer.GetValueOrDefault(),
            Contact = colorantSet.GetSubIndustryOrDefault().HasOpticalContact ? 1 : 0,
            L = colorimetryResult.CoordinateOverWhite.L,
            a = colorimetryResult.CoordinateOverWhite.a,
            b = colorimetryResult.CoordinateOverWhite.b,
            C = colorimetryResult.CoordinateOverWhite.C,
            h = colorimetryResult.CoordinateOverWhite.h,
            CreationDate = DateTime.UtcNow,
            ModificationDate = DateTime.UtcNow,
            ColorPreview = "",
            SelectedCalibration = false,
            BatchAmount = 100.0,
            Metallic = false,
            MyId = "",
            Status = SampleLifeCycleStatus.Undefined.StatusEnum,
            Concentration = 0.0,
            RenderCorrection = 0.0,
            FormulationType = FORMULATION_TYPE.MEASURED,
            ColorimetrySampleType = COLORIMETRY_SAMPLE_TYPE.USER_ENTERED,
            ManuallyChanged = false,
            RecipeInfo = "",
            SeWarning = "",
            SharedBlobOid = null,
            SubstrateOid = parallelTemplate.TargetSample.SubstrateOid
        };
        // Attached first, so the Lab and preview step that follows runs on a sample already
        // holding the predicted measurement.
        retval.AddMeasurement(GetMeasurement(matchingResult, bestFitSpectrumCondition));
        retval.CalculateLabAndColorPreview(colorCoordinateCalculator, logger);

        // Recipes go onto the same retval, which is returned typed as its Standard base.
        FillSolidRecipe(matchingResult, formulationParameters, colorantSet, retval, concentrationFactors);

        return retval;
    }

    /// <summary>
    /// Adds one SolidRecipe per matching-result ingredient, in the result's order, to sampleRow.
    /// Each ingredient oid must exist in the colorant set, since the looked-up ingredient's members
    /// are read without a null check.
    /// </summary>
    public void FillSolidRecipe(
        MatchingResult matchingResult,
        Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob.FormulationParameters
            formulationParameters,
        ColorantSet colorantSet,
        Sample sampleRow,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IProgress<ProgressInformation>? progress = null)
    {
        // progress is only forwarded to the viscosity lookup.
        foreach (var matchingResultIngredient in matchingResult.Ingredients)
        {
            var ingredient = colorantSet.ColorantSetIngredient
                .FirstOrDefault(i => i.IngredientOid == matchingResultIngredient.Oid)?.Ingredient;

            // A null calibration leaves Viscosity, SolvConc and InkConc null and sets Unit to
            // KNOEPNER.
            var viscosityCalibration =
                viscosityService.GetClosestViscosityCalibration(formulationParameters, ingredient, progress);

            // Sequence is 1-based: an ingredient with Index 0 gets Sequence 1. Amount goes into
            // FormulationConcentration and Addition into FormulationConcentration1.
            // ConcentrationFactor is the first list entry with the same ingredient oid, else 1.0;
            // InkPasteConc defaults to 100 and ProductCode to an empty string when missing.
            // Viscosity is the calibration's Viscosity1, or 1.0 when that value is null.
            var solidRecipe = new SolidRecipe
            {
                Oid = SequentialGuidCreator.NewGuid(),
                Sequence = matchingResultIngredient.Index + 1,
                IngredientOid = ingredient.Oid,
                IngredientType = ingredient.IngredientType,
                IngredientName = ingredient.GetTradeNameOrName(),
                Concentration = matchingResultIngredient.Concentration,
                FormulationConcentration = matchingResultIngredient.Amount,
                FormulationConcentration1 = matchingResultIngredient.Addition,
                ExpertRating = matchingResultIngredient.ExpertRating,
                IngredientBindConc = ingredient.BindConc,
                IngredientConc = ingredient.Conc,
                IngredientDensity = ingredient.Density,
                PhysicalSampleConcentration = 0.0,
                Viscosity = viscosityCalibration?.Viscosity1.GetValueOrDefault(1.0),
                SolvConc = viscosityCalibration?.GetSolvConcOrDefault(),
                InkConc = viscosityCalibration?.GetInkConcOrDefault(),
                Unit = viscosityCalibration?.GetViscosityUnitOrDefault() ?? VISCOSITY_UNIT.KNOEPNER,
                HeavyInkViscosity = 0.0,
                PrInkAmount = 0.0,
                PrInkAddition = 0.0,
                InkPasteConc = ingredient.InkPasteConc ?? 100,
                InkTechBinderConc = 0.0,
                HeavyInkAmount = 0.0,
                HeavyInkAddition = 0.0,
                PasteInkAmount = 0.0,
                PasteInkAddition = 0.0,
                IngredientPrice = matchingResultIngredient.Price,
                ColorIndex = ingredient.ColorIndex,
                ColorPreview = ingredient.DisplayColorOverWhiteBlack,
                IngredientColorGroup = ingredient.ColorGroup.GetValueOrDefault(),
                ConcentrationFactor = concentrationFactors
                    .FirstOrDefault(i => i.IngredientOid == matchingResultIngredient.Oid)?.ConcentrationFactor ?? 1.0,
                ProductCode = ingredient.ProductCode ?? "",
                FixedConcentration = 0.0,
                LotNo = "",
                Comment = ""
            };

            // Each row goes onto the caller's sample, so sampleRow is changed in place.
            sampleRow.AddSolidRecipe(solidRecipe);
        }
    }

    /// <summary>
    /// Builds the predicted measurement from the fitted color and contrast spectra, under a copy of
    /// the best-fit condition relabelled as predicted.
    /// </summary>
    private Selratia.Domain.DbEntities.SampleAggregate.Measurement GetMeasurement(
        MatchingResult matchingResult,
        SpectrumCondition bestFitSpectrumCondition)
    {
        var zeroNanometerSpectrumCondition = spectrumConditionFactory.CreateSpectrumConditionForPrediction(bestFitSpectrumCondition);

        return measurementService.CreateMeasurementForPredictedSample(
            matchingResult.ColorSpectrumFit,
            matchingResult.ContrastSpectrumFit,
            zeroNanometerSpectrumCondition,
            matchingResult.HasOverBlackSpectrum
        );
    }
}
