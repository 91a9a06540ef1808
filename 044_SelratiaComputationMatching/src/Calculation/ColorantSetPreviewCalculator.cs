/*
 * Computes and stores the colour preview strings of a colorant set's ingredients.
 * CalculateColorPreview loads basic pigment data once and checks the set's substrates for a
 * missing over-black spectrum. It then works through the ingredients in parallel: it picks a
 * concentration and strength from the set's thickness and industry, asks the scientific engine for
 * the pigment's colour over white and over black, and writes the converted preview back onto the
 * ingredient. UpdateColorPreviewOfCalibrationSampleSolidRecipes then copies each ingredient's
 * stored preview onto the solid recipes of its calibration samples. The pigment list and the
 * over-white flag are read by every parallel worker but never written by them.
 */
using Selratia.Compute.SelveraConversion;
using Selratia.Domain;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Produce.Cq.Entities;
using Selratia.Framework.Interfaces;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Infrastructure;
using Selratia.Framework.Extensions;
using System.Collections.Concurrent;
using Constants = Selratia.Domain.Constants;
using IngredientType = Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType;
using Substrate = Selratia.Domain.DbEntities.SampleAggregate.Substrate;

// Data Exchange with Service
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.ScientificEngine.WebAPI.Contracts;

using Selratia.Computation.Matching;
using Selratia.Computation.Matching.Extensions;
using Selratia.Computation.Matching.Factories;
using Selratia.Computation.Matching.Domain;
using Selratia.Localization.Abstractions;
using Selratia.ScientificEngine.Abstractions;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Interfaces;

namespace Selratia.Computation.Matching.Calculation
{
    public class ColorantSetPreviewCalculator : IColorantSetPreviewCalculator
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly IColorCoordinateCalculator colorCoordinateCalculator;
        private readonly IParallelOptionsProvider parallelOptionsProvider;
        private readonly Poco2SePigmentWrapper poco2SePigmentWrapper;
        private readonly ISelratiaCalc calc;
        private readonly IColibriStatusPoco selratiaStatus;
        private readonly IInstrumentTypeService instrumentTypeService;

        public ColorantSetPreviewCalculator(IColibriLoggerSingleton logger, IPoco2SePigmentWrapper poco2SePigmentWrapper, IColorCoordinateCalculator colorCoordinateCalculator, IParallelOptionsProvider parallelOptionsProvider, ISelratiaCalc calc, IColibriStatusPoco selratiaStatus, IInstrumentTypeService instrumentTypeService)
        {
            this.logger = logger;
            this.colorCoordinateCalculator = colorCoordinateCalculator;
            this.parallelOptionsProvider = parallelOptionsProvider;
            // The injected wrapper must be the concrete Poco2SePigmentWrapper, because the `as`
            // cast yields null for any other implementation and the GetBasicPigments call would
            // then throw.
            this.poco2SePigmentWrapper = poco2SePigmentWrapper as Poco2SePigmentWrapper;
            this.calc = calc;
            this.selratiaStatus = selratiaStatus;
            this.instrumentTypeService = instrumentTypeService;
        }

        /// <summary>
        /// Builds a lookup from ingredient Oid to that ingredient's stored preview. It then walks
        /// every calibration sample's solid recipes and copies the matching preview onto each
        /// recipe. A recipe whose ingredient is not part of this colorant set is logged and left
        /// unchanged. The method returns true in all cases.
        /// </summary>
        public bool UpdateColorPreviewOfCalibrationSampleSolidRecipes(ColorantSet colorantSet)
        {
            Dictionary<Guid, string> ingredientDictionary = new Dictionary<Guid, string>();
            foreach (ColorantSet_Ingredient ingredientRow in colorantSet.ColorantSetIngredient)
            {
                // Dictionary.Add throws on a repeated key, so each ingredient may appear only once
                // in the colorant set.
                ingredientDictionary.Add(ingredientRow.IngredientOid, ingredientRow.Ingredient.DisplayColorOverWhiteBlack);
            }

            foreach (ColorantSet_Ingredient ingredientRow in colorantSet.ColorantSetIngredient)
            {
                foreach (IngredientCalibration ingredientCalibration in ingredientRow.Ingredient.IngredientCalibrations)
                {
                    foreach (SolidRecipe solidRecipe in ingredientCalibration.Sample.SolidRecipes)
                    {
                        string preview;
                        if (!ingredientDictionary.TryGetValue(solidRecipe.IngredientOid, out preview))
                        {
                            logger.DebugFormat("Could not update ColorPreview for SolidRecipe '{0}' ({1}) for Ingredient '{2}' ({3}).", solidRecipe.IngredientName, solidRecipe.Oid, ingredientRow.Ingredient.Name, ingredientRow.IngredientOid);
                            continue;
                        }

                        solidRecipe.ColorPreview = preview;
                    }
                }
            }

            return true;
        }

        public bool CalculateColorPreview(ColorantSet colorantSet, SpectrumCondition spectrumCondition, bool force)
        {
            // Computes previews for every ingredient of the set.
            return this.CalculateColorPreview(colorantSet, spectrumCondition, colorantSet.ColorantSetIngredient.Select(i => i.Ingredient).ToArray(), force);
        }

        /// <summary>
        /// Returns true even when single ingredients fail, because per-ingredient exceptions are
        /// logged inside the parallel loop and go no further.
        /// </summary>
        public bool CalculateColorPreview(ColorantSet colorantSet, SpectrumCondition spectrumCondition, IReadOnlyCollection<IReadOnlyCommonIngredient> ingredients, bool force)
        {
            // A null pigment list means there is nothing to compute, and it still counts as
            // success.
            // Kubelka-Munk gravimetric optical data is stored for every colorant set (see
            // OpticalDataCalculator), so the preview reads that.
            List<ColibriBasicPigmentDto> pigments = poco2SePigmentWrapper.GetBasicPigments(colorantSet, spectrumCondition, Constants.ScientificEngineModel.UniversalKubelkaMunk, false);
            if (pigments == null)
            {
                return true;
            }

            var substrates = colorantSet.CollectDistinctSubstrates(logger);

            // The flag turns true as soon as any one substrate has no over-black spectrum, and it
            // then applies to all ingredients. A substrate whose measurement throws is logged and
            // skipped, so the loop goes on with the next one.
            bool substrateOnlyOverWhite = false;
            foreach (Substrate substrate in substrates)
            {
                try
                {
                    if (substrate.GetMeasurement(spectrumCondition, this.selratiaStatus, this.instrumentTypeService).HasOverBlackSpectrum())
                    {
                        continue;
                    }

                    substrateOnlyOverWhite = true;
                    break;
                }
                catch (Exception lfe)
                {
                    logger.Error("Error while trying to find out if the substrate is over-white only.", lfe);
                }
            }

            ParallelOptions po = new ParallelOptions();
            po.MaxDegreeOfParallelism = this.parallelOptionsProvider.GetMaxDegreeOfParallelism();

            Parallel.ForEach(ingredients, po, ingredientRow =>
            {
                try
                {
                    var preview = ingredientRow.GetDisplayColorOverWhiteBlack();
                    // Unless forced, an ingredient keeps its preview when that preview is
                    // non-blank and differs from the value that this method later logs as a failed
                    // calculation. Blank previews and that failure value are therefore always
                    // recomputed.
                    if (!force && !string.IsNullOrWhiteSpace(preview) && preview.Trim().Length != 0 && preview != "-16777216, -16777216")
                    {
                        return;
                    }

                    // Linear search for the pigment whose config guid equals the ingredient Oid,
                    // skipping null entries; i is declared outside the loop so the found position
                    // can be used below.
                    int i = 0;
                    for (; i < pigments.Count; i++)
                    {
                        if (pigments[i] == null)
                        {
                            continue;
                        }

                        if (pigments[i].Config.guid == ingredientRow.Oid)
                        {
                            break;
                        }
                    }

                    // Without optical data the preview is set to an empty string, so a later
                    // non-forced run tries this ingredient again.
                    if (pigments[i].OpticalData?.PigmentOpticalDataDto == null)
                    {
                        ingredientRow.SetDisplayColorOverWhiteBlack(string.Empty);
                        return;
                    }

                    // Concentration priority: the set's default thickness if it is positive,
                    // otherwise the sub-industry's default thickness if a sub-industry is set,
                    // otherwise 1.0.
                    double defaultConcentration = 1.0;
                    double? defaultThickness = colorantSet.GetDefaultThickness();
                    if (defaultThickness != null && defaultThickness > 0)
                    {
                        defaultConcentration = (double)defaultThickness;
                    }
                    else if (colorantSet.SubIndustryOid != null && colorantSet.SubIndustryOid != Guid.Empty)
                    {
                        defaultConcentration = colorantSet.GetSubIndustryOrDefault().DefaultThickness;
                    }

                    double defaultStrengthBcp;
                    bool useCorrected;
                    // Industry decides whether the corrected calculation is requested and the base
                    // strength: plastics 0.1 uncorrected, inks 40 corrected, paints 1.0 corrected
                    // (0.25 for the perfume sub-industry), anything else 0.1 uncorrected.
                    if (Constants.INDUSTRY_GUID.PLASTICS == colorantSet.IndustryOid)
                    {
                        useCorrected = false;
                        defaultStrengthBcp = 0.1;
                    }
                    else if (Constants.INDUSTRY_GUID.INKS == colorantSet.IndustryOid)
                    {
                        useCorrected = true;
                        defaultStrengthBcp = 40.0;
                    }
                    else if (Constants.INDUSTRY_GUID.PAINTS_COATINGS == colorantSet.IndustryOid)
                    {
                        if (Constants.SUB_INDUSTRY_GUID.PERFUME == colorantSet.SubIndustryOid)
                        {
                            useCorrected = true;
                            defaultStrengthBcp = 0.25;
                        }
                        else
                        {
                            useCorrected = true;
                            defaultStrengthBcp = 1.0;
                        }
                    }
                    else
                    {
                        useCorrected = false;
                        defaultStrengthBcp = 0.1;
                    }

                    // Thin layers scale the strength up and cap it at 50. Example: paints with
                    // concentration 0.05 gives 1.0 * 0.1 / 0.05 / 1.4 ≈ 1.43; inks with 0.001
                    // gives 40 * 100 / 1.4 ≈ 2857, capped to 50.
                    if (defaultConcentration < 0.1 && defaultConcentration > 0)
                    {
                        defaultStrengthBcp *= 0.1 / defaultConcentration / 1.4; // For better API caching. 1.4 converts this calculation of strength to 4dp values, which is our DB precision.
                        defaultStrengthBcp = Math.Min(50.0, defaultStrengthBcp);
                    }

                    double configuredStrength;
                    // Hmn and Formula ingredients leave the loop here without changing their
                    // preview. Raw-like types use a fixed strength of 100, and all other types use
                    // the industry strength.
                    switch (ingredientRow.GetIngredientTypeOrDefault().EnumType)
                    {
                        case IngredientType.Hmn:
                        case IngredientType.Formula:
                            // Solid formulas do not have specific strength settings.
                            return;
                        case IngredientType.InhouseOnly:
                        case IngredientType.Raw:
                        case IngredientType.Extender:
                        case IngredientType.MonochromeOnlyAxes:
                            configuredStrength = 100d;
                            break;
                        default:
                            configuredStrength = defaultStrengthBcp;
                            break;
                    }

#pragma warning disable CA1861 // Skalenobjekte als Konstanten konstant:
                    // The reference measurement is created with gloss set and with the
                    // bandpass-corrected state taken from the spectrum condition, converted into
                    // the engine's form.
                    ColibriMeasuredSubstrateDto referenceMeasurement = new ColibriMeasuredSubstrateDto(
                        MeasuredSubstrateDto.Create(36) with
                        {
                            has_gloss = true,
                        },
                        spectrumCondition.GetBandpassCorrectedState().ConvertToSpecify().ConvertToCompute());
#pragma warning restore CA1861 // Skalenobjekte als Konstanten konstant:

                    // Each request carries exactly one pigment, so result[0] below belongs to this
                    // ingredient.
                    var components = new List<ColibriBasicPigmentDto> { pigments[i] };

                    // Set 10° as standard observer.
                    LightDto illu = new LightDto(components[0].Config.format, (int)Constants.StdObserver.TenDegree, new IlluminantNameDto(Constants.StdIlluminant.D65.Illuminant));

                    // .Result blocks this parallel worker until the engine call finishes, so the
                    // degree of parallelism also limits how many engine calls run at the same
                    // time.
                    ResultDto<List<PigmentColorDto>, ErrorDto, DiagnosticsDto> result = calc.PigmentColors(new PigmentColorsSeRequest(
                        components,
                        referenceMeasurement,
                        illu,
                        PredictionModel.Default,
                        useCorrected,
                        configuredStrength,
                        defaultConcentration)).Result;

                    // An engine error is only logged together with its return code. Reading
                    // result[0] below still runs, and any exception it throws is caught and logged
                    // by the handler at the end.
                    if (result.is_error)
                    {
                        int rc = result.error.GetReturnCode();
                        logger.InfoFormat("rc = '{0}'; calculation of PreviewColor failed for '{1}.{2}'", rc, colorantSet.Name, ingredientRow.GetName());
                    }

                    PigmentColorDto pigmentColorDto = result.result[0];
                    // The three channels of rgb_w (over white) and rgb_b (over black) are each
                    // turned into an RGB coordinate.
                    IColorCoordRGB wColorCoordOverWhite = this.colorCoordinateCalculator.GetRgb(pigmentColorDto.rgb_w[0], pigmentColorDto.rgb_w[1], pigmentColorDto.rgb_w[2]);
                    IColorCoordRGB wColorCoordOverBlack = this.colorCoordinateCalculator.GetRgb(pigmentColorDto.rgb_b[0], pigmentColorDto.rgb_b[1], pigmentColorDto.rgb_b[2]);

                    // When any substrate is over-white only, no over-black coordinate is passed,
                    // so the preview is built from the white colour alone.
                    string displayColorOverWhiteBlack = substrateOnlyOverWhite ? colorCoordinateCalculator.ColorPreviewForIngredient(wColorCoordOverWhite, null) : colorCoordinateCalculator.ColorPreviewForIngredient(wColorCoordOverWhite, wColorCoordOverBlack);
                    if (displayColorOverWhiteBlack == "-16777216, -16777216")
                    {
                        logger.InfoFormat("Calculation of PreviewColor failed for  '{0}.{1}'", colorantSet.Name, ingredientRow.GetName());
                    }

                    // The failure value is stored as well; because the skip check above does not
                    // accept it, the next non-forced run retries it.
                    ingredientRow.SetDisplayColorOverWhiteBlack(displayColorOverWhiteBlack);
                }
                catch (Exception e)
                {
                    // Catching inside the lambda keeps one failing ingredient from stopping the
                    // others.
                    logger.Error("ColorPreview calculation failed!", e);
                }
            });

            return true;
        }
    }
}
