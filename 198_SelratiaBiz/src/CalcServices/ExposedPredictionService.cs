/*
 * Builds a predicted recipe for an exposed colorant set and reports its colour differences against
 * a target spectrum and against a given unexposed spectrum. Predict maps each solid recipe line
 * onto the exposed set's ingredients and builds a placeholder sample, standard and recipe sequence
 * around them. It then lets formulation work out the batch and asks a recipe predictor for the
 * predicted spectrum. That spectrum and the two input spectra become LabCh coordinates under the
 * first light of the calculation parameters. CalculateValues then yields a grey-scale rating and
 * delta values for each comparison, using the formula that GetAttributeType derives from the
 * configured delta type. An unmatched ingredient or no predictor result gives
 * ExposedPrediction.Empty(), while null arguments, a missing light or an unsupported delta type
 * throw.
 */
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.Converters;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Framework.DependencyInjection;
using Selratia.Permissions;
using Selratia.Auth.Infrastructure.Extensions;
using ISampleFactory = Selratia.Domain.Interfaces.Factory.ISampleFactory;
using IDeltaECmcCalculator = Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces.IDeltaECmcCalculator;
using IDeltaE94Calculator = Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces.IDeltaE94Calculator;

namespace Selratia.Biz.CalcServices;

/// <summary>
/// Service for exposed predictions.
/// </summary>
public class ExposedPredictionService : IExposedPredictionService
{
    /// <summary>
    /// Collaborators supplied through the constructor and held for the service's lifetime; Predict
    /// and its helpers only read them, so an instance keeps no per-call state in its fields.
    /// </summary>
    readonly ISampleFactory sampleFactory;
    readonly IColormatchTemplateFactory colormatchTemplateFactory;
    readonly ISpectrumConditionFactory spectrumConditionFactory;
    readonly IRecipeSequenceFactory recipeFactory;
    readonly IStandardFactory standardFactory;
    readonly IIfrxImporterMeasurementFactory measurementFactory;
    readonly ISolidRecipeFactory solidRecipeFactory;
    readonly IColorCoordinateCalculator colorCoordinateCalculator;
    readonly IColorDifferenceCalculator colorDifferenceCalculator;
    readonly IColibriLoggerSingleton logger;
    readonly IGreyScaleIso105A05Calculator greyScaleIso105A05Calculator;
    readonly ICalculationParametersFactory calculationParametersFactory;
    readonly IFormulationParametersFactory formulationParametersFactory;
    readonly IFormulationService formulationService;
    readonly IStdIlluminantObserverMapper stdIlluminantObserverMapper;
    readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
    readonly IDeltaECmcCalculator deltaECmcCalculator;
    readonly IDeltaE2000Calculator deltaE2000Calculator;
    readonly IDeltaE94Calculator deltaE94Calculator;
    readonly IObjectFactory objectFactory;
    readonly IDeltaFmc2Calculator deltaFmc2Calculator;
    readonly IHunterCoordinateCalculator hunterCoordinateCalculator;
    readonly IDeltaECalculator deltaECalculator;

    /// <summary>
    /// Initializes a new instance of the <see cref="ExposedPredictionService"/> class.
    /// </summary>
    /// <param name="sampleFactory">The sample factory.</param>
    /// <param name="colormatchTemplateFactory">The colormatch template factory.</param>
    /// <param name="spectrumConditionFactory">The spectrum condition factory.</param>
    /// <param name="recipeFactory">The recipe factory.</param>
    /// <param name="standardFactory">The standard factory.</param>
    /// <param name="colorCoordinateCalculator">The color coordinate calculator.</param>
    /// <param name="colorDifferenceCalculator">The color difference calculator.</param>
    /// <param name="greyScaleIso105A05Calculator">The grey scale 10 5 A 05 calculator.</param>
    /// <param name="measurementFactory">The measurement factory.</param>
    /// <param name="solidRecipeFactory">The solid recipe factory.</param>
    /// <param name="logger">The logger.</param>
    /// <param name="calculationParametersFactory">The calculation parameters factory.</param>
    /// <param name="formulationParametersFactory">The formulation parameters factory.</param>
    /// <param name="formulationService">The formulation service.</param>
    /// <param name="stdIlluminantObserverMapper">The illuminant observer mapper.</param>
    /// <param name="colibriClaimsPrincipalProvider">The colibri claims principal provider.</param>
    /// <param name="deltaECmcCalculator">The delta EC mc calculator.</param>
    /// <param name="deltaE2000Calculator">The delta E 2000 calculator.</param>
    /// <param name="deltaE94Calculator">The delta E 94 calculator.</param>
    /// <param name="objectFactory">The object factory.</param>
    /// <param name="deltaFmc2Calculator">The delta fmc 2 calculator.</param>
    /// <param name="hunterCoordinateCalculator">The hunter calculator.</param>
    /// <param name="deltaECalculator">The delta Ecalculator.</param>
    public ExposedPredictionService(
        ISampleFactory sampleFactory,
        IColormatchTemplateFactory colormatchTemplateFactory,
        ISpectrumConditionFactory spectrumConditionFactory,
        IRecipeSequenceFactory recipeFactory,
        IStandardFactory standardFactory,
        IColorCoordinateCalculator colorCoordinateCalculator,
        IColorDifferenceCalculator colorDifferenceCalculator,
        IGreyScaleIso105A05Calculator greyScaleIso105A05Calculator,
        IIfrxImporterMeasurementFactory measurementFactory,
        ISolidRecipeFactory solidRecipeFactory,
        IColibriLoggerSingleton logger,
        ICalculationParametersFactory calculationParametersFactory,
        IFormulationParametersFactory formulationParametersFactory,
        IFormulationService formulationService,
        IStdIlluminantObserverMapper stdIlluminantObserverMapper,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider,
        IDeltaECmcCalculator deltaECmcCalculator,
        IDeltaE2000Calculator deltaE2000Calculator,
        IDeltaE94Calculator deltaE94Calculator,
        IObjectFactory objectFactory,
        IDeltaFmc2Calculator deltaFmc2Calculator,
        IHunterCoordinateCalculator hunterCoordinateCalculator,
        IDeltaECalculator deltaECalculator)
    {
        this.sampleFactory = sampleFactory;
        this.colormatchTemplateFactory = colormatchTemplateFactory;
        this.spectrumConditionFactory = spectrumConditionFactory;
        this.recipeFactory = recipeFactory;
        this.standardFactory = standardFactory;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.colorDifferenceCalculator = colorDifferenceCalculator;
        this.greyScaleIso105A05Calculator = greyScaleIso105A05Calculator;
        this.measurementFactory = measurementFactory;
        this.solidRecipeFactory = solidRecipeFactory;
        this.logger = logger;
        this.calculationParametersFactory = calculationParametersFactory;
        this.formulationParametersFactory = formulationParametersFactory;
        this.formulationService = formulationService;
        this.stdIlluminantObserverMapper = stdIlluminantObserverMapper;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        this.deltaECmcCalculator = deltaECmcCalculator;
        this.deltaE2000Calculator = deltaE2000Calculator;
        this.deltaE94Calculator = deltaE94Calculator;
        this.objectFactory = objectFactory;
        this.deltaFmc2Calculator = deltaFmc2Calculator;
        this.hunterCoordinateCalculator = hunterCoordinateCalculator;
        this.deltaECalculator = deltaECalculator;
    }

    /// <inheritdoc />
    public ExposedPrediction Predict(
        ColorantSet exposedColorantSet,
        double[] targetSpectrum,
        Substrate substrate,
        IReadonlyCommonSpectrumCondition spectrumConditionPoco,
        ISamplePoco recipeToPredict,
        double[] predictedUnexposedSpectrumOverWhite,
        IReadOnlyCalculationParameters calculationParameters,
        IReadOnlyFormulationParameters formulationParameters,
        CancellationToken ct = default)
    {
        // Every reference argument is checked before any factory or predictor runs, so a null
        // fails fast; the cancellation token is only passed on to the predictor.
        ArgumentNullException.ThrowIfNull(exposedColorantSet);
        ArgumentNullException.ThrowIfNull(substrate);
        ArgumentNullException.ThrowIfNull(targetSpectrum);
        ArgumentNullException.ThrowIfNull(recipeToPredict);
        ArgumentNullException.ThrowIfNull(spectrumConditionPoco);
        ArgumentNullException.ThrowIfNull(predictedUnexposedSpectrumOverWhite);
        ArgumentNullException.ThrowIfNull(calculationParameters);
        ArgumentNullException.ThrowIfNull(formulationParameters);

        // Only the first light is used; its illuminant and observer drive every LabCh conversion
        // and delta calculation below, so further lights have no effect on the result.
        var light = calculationParameters.GetLights().FirstOrDefault();
        if (light == null)
        {
            throw new InvalidOperationException("No illuminant/observer defined!");
        }

        var stdIlluminantObserver = light.GetStdIlluminantObserver();

        // The colormatch template is seeded from the exposed set and gets calculation and
        // formulation parameters built by the factories from the read-only inputs; later steps
        // read these from the template rather than from the arguments, and the template itself
        // goes into the recipe sequence.
        var result = colormatchTemplateFactory.Create(exposedColorantSet);
        result.CalculationParameters = calculationParametersFactory.Create(calculationParameters);
        result.FormulationParameters = formulationParametersFactory.Create(formulationParameters);

        // The template's target sample takes thickness, topcoat, titer, contrast, contact and
        // metallic from the recipe being predicted, so it describes the same application
        // conditions.
        result.TargetSample.Thickness = recipeToPredict.SampleThickness;
        result.TargetSample.Topcoat = recipeToPredict.GetTopcoat();
        result.TargetSample.Titer = recipeToPredict.GetTiter();
        result.TargetSample.Contrast = recipeToPredict.GetContrast();
        result.TargetSample.Contact = recipeToPredict.GetContact();
        result.TargetSample.Metallic = recipeToPredict.GetMetallic();

        // The cloned condition is shared by the placeholder measurement, the predictor call and
        // the bandpass-corrected state used for colour coordinates.
        var spectrumCondition = spectrumConditionFactory.Clone(spectrumConditionPoco);
        var solidRecipes = new List<SolidRecipe>();
        // Positions are 1-based and follow the recipe's own order, so three solid lines become
        // positions 1, 2 and 3.
        var position = 1;
        foreach (var orderedSolidRecipe in recipeToPredict.GetOrderedSolidRecipes())
        {
            // Resolves the ingredient in four tiers, first hit wins: same IngredientOid, then same
            // ProductCode, then IngredientName against Ingredient.Name, then IngredientName
            // against Ingredient.TradeName. The blank-value filters drop ingredients whose field
            // is empty, so a blank code or name on the recipe line cannot match them; when several
            // ingredients share a key, the first in set order is taken.
            var ingredient = exposedColorantSet.ColorantSetIngredient
                                 .FirstOrDefault(i => i.IngredientOid == orderedSolidRecipe.IngredientOid)?.Ingredient
                             ?? exposedColorantSet.ColorantSetIngredient.Where(i => !string.IsNullOrWhiteSpace(i.Ingredient.ProductCode))
                                 .FirstOrDefault(i => i.Ingredient.ProductCode == orderedSolidRecipe.ProductCode)?.Ingredient
                             ?? exposedColorantSet.ColorantSetIngredient.Where(i => !string.IsNullOrWhiteSpace(i.Ingredient.Name))
                                 .FirstOrDefault(i => i.Ingredient.Name == orderedSolidRecipe.IngredientName)?.Ingredient
                             ?? exposedColorantSet.ColorantSetIngredient.Where(i => !string.IsNullOrWhiteSpace(i.Ingredient.TradeName))
                                 .FirstOrDefault(i => i.Ingredient.TradeName == orderedSolidRecipe.IngredientName)?.Ingredient;

            // One unmatched line abandons the whole prediction; the message is logged at debug
            // level only and the caller receives an empty result, not an exception.
            if (ingredient == null)
            {
                logger.DebugFormat(
                    "Could not find ingredient '{0}' ({1}) in colorant set '{2}'.",
                    orderedSolidRecipe.IngredientName,
                    orderedSolidRecipe.ProductCode,
                    exposedColorantSet.Oid);
                return ExposedPrediction.Empty();
            }

            // Concentration and formulation concentration come from the recipe line's amounts by
            // type; the remaining optional settings are passed as null.
            var solidRecipe = solidRecipeFactory.Create(
                position,
                ingredient,
                result.FormulationParameters,
                concentration: orderedSolidRecipe.GetAmount(AmountTypeEnum.Concentration),
                formulationConcentration: orderedSolidRecipe.GetAmount(AmountTypeEnum.Formulation),
                formulationConcentration1: null, isFixed: null, comment: null, fixFormulationConcentration: null);
            solidRecipes.Add(solidRecipe);
            position++;
        }

        // The measurement carries one zero-filled 31-value array in each of its two lists, stamped
        // with the current UTC time; the coordinates computed below come from the predictor's
        // spectrum and the input spectra, not from these arrays.
        var importedDataResult = measurementFactory.Create(
            spectrumCondition,
            new List<double[]> { new double[31] },
            new List<double[]> { new double[31] },
            DateTime.UtcNow);

        // Builds a placeholder sample of type ExposedPrediction with fixed id and name texts, the
        // substrate, the resolved solid lines and the placeholder measurement; its other settings
        // are read from the recipe to predict, and it is marked as a correction formulation.
        var exposedPredictionSample = sampleFactory.Create(
            SAMPLE_TYPE.ExposedPrediction,
            "exposedPredictionId",
            "exposed prediction",
            "exposed prediction",
            DateTime.UtcNow,
            DateTime.UtcNow,
            SampleLifeCycleStatus.Development,
            new List<Measurement> { importedDataResult },
            substrate,
            COLORIMETRY_SAMPLE_TYPE.Unknown,
            solidRecipes,
            breakdowns: null,
            thickness: recipeToPredict.SampleThickness,
            viscosity: recipeToPredict.GetViscosity(),
            topcoat: recipeToPredict.GetTopcoat(),
            titer: recipeToPredict.GetTiter(),
            contact: recipeToPredict.GetContact(),
            selectedCalibration: recipeToPredict.GetSelectedCalibration(),
            batchAmount: recipeToPredict.GetBatchAmount(),
            metallic: recipeToPredict.GetMetallic(),
            concentration: recipeToPredict.GetConcentration(),
            renderCorrection: recipeToPredict.GetRenderCorrection(),
            formulationType: FORMULATION_TYPE.Correction,
            manuallyChanged: recipeToPredict.GetManuallyChanged(),
            samplingAmount: recipeToPredict.GetSamplingAmount(),
            contrast: recipeToPredict.GetContrast(),
            blobSample: null,
            customProperties: null);

        // A partial formulation for the exposed set and the template's coating type lets
        // CalculateBatchForSingleSample work out the batch for the placeholder sample with the
        // template's formulation parameters and volumetric flag; the standard and recipe sequence
        // built next receive the sample after this call.
        var partialFormulation = formulationService.CreatePartialFormulation(
            exposedColorantSet,
            result.CalculationParameters.CoatingTypeEnum);

        formulationService.CalculateBatchForSingleSample(
            partialFormulation,
            exposedPredictionSample,
            result.FormulationParameters,
            result.CalculationParameters.Volumetric);

        // The same placeholder sample becomes the standard and is passed twice more into the first
        // recipe sequence, together with the template, the exposed set, the current user's id and
        // the recipe's thickness.
        var standard = standardFactory.Create(exposedPredictionSample);
        var recipe = new Recipe(
            recipeFactory.CreateFirstSequenceWithNewCombinatoricsParametersFromColorantSet(
                "test",
                "test",
                DateTime.Now,
                result,
                exposedColorantSet,
                colibriClaimsPrincipalProvider.ClaimsPrincipal.UserId(),
                recipeToPredict.SampleThickness,
                substrate,
                standard,
                exposedPredictionSample,
                RESULT_LIFECYCLE_STATUS.Unknown,
                RECIPE_TYPE.UpdatedRecipe,
                exposedPredictionSample));

        // A fresh predictor is obtained from the object factory on each call; it gets no
        // ingredient prices (two empty arrays), the current user's BatchCorrectionAbsolute
        // permission and false for its last flag, and only its first returned result is used.
        var predictedRecipeResult = objectFactory.Create<IRecipePredictor>().UpdatePredictedRecipe(
            recipe,
            spectrumCondition,
            exposedColorantSet,
            Array.Empty<Ingredient_UserGroup_Price>(),
            Array.Empty<Ingredient_UserGroup_Price>(),
            colibriClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(Permission.BatchCorrectionAbsolute),
            false,
            ct).FirstOrDefault();

        // An empty predictor result ends the prediction with an empty result, logged at info level
        // rather than thrown.
        if (predictedRecipeResult == null)
        {
            logger.Info("No prediction possible - not exposed prediction.");
            return ExposedPrediction.Empty();
        }

        // Default spectrum of the predicted sample returned by the predictor; its coordinates are
        // the sample side of both comparisons below.
        var predictedUnexposedSpectrum = predictedRecipeResult.Recipe.PredictedSample.DefaultSpectrum();

        // All three spectra are converted with the same illuminant, observer and
        // bandpass-corrected state, so their coordinates can be compared with each other.
        var bandpassCorrectedState = spectrumCondition.GetBandpassCorrectedState();
        var targetCoordinates = this.colorCoordinateCalculator.LabChFromSpectrum(
            targetSpectrum,
            stdIlluminantObserver.Illuminant,
            stdIlluminantObserver.Observer,
            bandpassCorrectedState);

        // The caller's unexposed spectrum over white becomes the reference of the second
        // comparison.
        var unexposedCoordinates = this.colorCoordinateCalculator.LabChFromSpectrum(
            predictedUnexposedSpectrumOverWhite,
            stdIlluminantObserver.Illuminant,
            stdIlluminantObserver.Observer,
            bandpassCorrectedState);

        var unexposedCoordinatesOverBlack = this.colorCoordinateCalculator.LabChFromSpectrum(
            predictedUnexposedSpectrum,
            stdIlluminantObserver.Illuminant,
            stdIlluminantObserver.Observer,
            bandpassCorrectedState);

        // The domain illuminant/observer is mapped once to the compute-side type that the
        // grey-scale and delta calculators take.
        var illObs = stdIlluminantObserverMapper.ToCompute(stdIlluminantObserver);
        // Exposed values compare the target (reference) with the predicted spectrum (sample); the
        // unexposed values below compare the caller's unexposed spectrum with that same predicted
        // spectrum, so both results share one sample side.
        var exposedPredictionValues = this.CalculateValues(
            targetCoordinates,
            unexposedCoordinatesOverBlack,
            calculationParameters,
            illObs);

        var unexposedPredictionValues = this.CalculateValues(
            unexposedCoordinates,
            unexposedCoordinatesOverBlack,
            calculationParameters,
            illObs);

        return new ExposedPrediction(
            exposedPredictionValues,
            unexposedPredictionValues);
    }

    /// <summary>
    /// Bundles one comparison: the rounded grey-scale rating plus the delta values and attribute
    /// type chosen by GetSpecificDeltaValues, with reference always passed first and sample second.
    /// </summary>
    ExposedPredictionDeltaCoordinates CalculateValues(
        IColorCoordLabCh reference,
        IColorCoordLabCh sample,
        IReadOnlyCalculationParameters calculationParameters,
        IlluminantObserver illObs)
    {
        // The grey-scale rounding uses GetNoDigitsColorimetry, while GetSpecificDeltaValues rounds
        // with GetNumDigitsColorimetry; each value follows its own getter.
        var greyScale = this.GetGreyScaleRatingRounded(
            reference,
            sample,
            illObs,
            calculationParameters.GetNoDigitsColorimetry());

        var calculatedDeltaNumbers = GetSpecificDeltaValues(reference, sample, calculationParameters, illObs);
        var (deltaE, deltaL, deltaA, deltaB, deltaC, deltaH, attrType) = calculatedDeltaNumbers;
        return new ExposedPredictionDeltaCoordinates(deltaE, deltaL, deltaA, deltaB, deltaC, deltaH, greyScale, attrType);
    }

    /// <summary>
    /// Computes the grey-scale value from the two LabCh points, turns it into a rating and rounds
    /// it. A missing rating becomes NaN, which Math.Round leaves as NaN, so callers see NaN rather
    /// than null; a rating of 3.456 with 2 digits gives 3.46.
    /// </summary>
    double GetGreyScaleRatingRounded(
        IColorCoordLabCh reference,
        IColorCoordLabCh sample,
        IlluminantObserver illObs,
        int numDigitsColorimetry)
    {
        var greyScaleValue = this.greyScaleIso105A05Calculator.CalculateValue(
            reference.ToLabChDto(illObs),
            sample.ToLabChDto(illObs));
        return Math.Round(this.greyScaleIso105A05Calculator.CalculateRating(greyScaleValue) ?? double.NaN, numDigitsColorimetry);
    }

    (double deltaE, double deltaL, double deltaA, double deltaB, double deltaC, double deltaH, AttributeType attrType) GetSpecificDeltaValues(
        IColorCoordLabCh reference,
        IColorCoordLabCh sample,
        IReadOnlyCalculationParameters calculationParameters,
        IlluminantObserver illObs)
    {
        // Digit count and delta type are read from the calculation parameters on each call; the
        // local Round helper applies that digit count to the five component deltas returned at the
        // end.
        var numDigitsColorimetry = calculationParameters.GetNumDigitsColorimetry();
        var deltaAttributeType = DeltaAttributeType.FromEnum(calculationParameters.GetDeltaType());
        var attributeType = GetAttributeType(deltaAttributeType);

        double Round(double input) => Math.Round(input, numDigitsColorimetry);

        // The plain Lab/LCh differences are computed once and supply dL, da, db, dC and dH
        // whatever formula is chosen; only the delta-E value depends on the branch below. With 2
        // digits, a raw dL of -0.8349 is returned as -0.83.
        var deltaNumbers = this.colorDifferenceCalculator.DeltaLabCH(reference, sample);
        double deltaEValue;
        // AttributeType.DeltaE reuses the plain difference's delta E; each other branch computes
        // delta E with its own calculator.
        if (attributeType == AttributeType.DeltaE)
        {
            deltaEValue = Round(deltaNumbers.DeltaE);
        }
        else if (attributeType == AttributeType.DeltaECmc)
        {
            // CMC takes its two weighting factors from K1 and K2 of the calculation parameters.
            deltaEValue = Round(
                this.deltaECmcCalculator.Calculate(
                    reference.ToLabChDto(illObs),
                    sample.ToLabChDto(illObs),
                    calculationParameters.GetK1(),
                    calculationParameters.GetK2()).DeltaE);
        }
        else if (attributeType == AttributeType.DeltaE2000DeltaE)
        {
            // Delta E 2000 takes K1, K2 and K3 from the calculation parameters, as the delta E 94
            // branch below also does.
            deltaEValue = Round(
                this.deltaE2000Calculator.Calculate(
                    reference.ToLabChDto(illObs),
                    sample.ToLabChDto(illObs),
                    calculationParameters.GetK1(),
                    calculationParameters.GetK2(),
                    calculationParameters.GetK3()).DeltaE2000);
        }
        else if (attributeType == AttributeType.DeltaE94DeltaE)
        {
            deltaEValue = Round(
                this.deltaE94Calculator.Calculate(
                    reference.ToLabChDto(illObs),
                    sample.ToLabChDto(illObs),
                    calculationParameters.GetK1(),
                    calculationParameters.GetK2(),
                    calculationParameters.GetK3()).DeltaE94);
        }
        else if (attributeType == AttributeType.DeltaEFmc2)
        {
            // FMC-II works on XYZ, so both LabCh points are converted back to XYZ against the
            // white point of the same illuminant/observer.
            var whitePoint = this.colorCoordinateCalculator.GetWhitePoint(illObs);
            var xyz1 = this.colorCoordinateCalculator.XYZxyFromLabCh(reference, whitePoint);
            var xyz2 = this.colorCoordinateCalculator.XYZxyFromLabCh(sample, whitePoint);
            deltaEValue = this.deltaFmc2Calculator.Calculate(
                xyz1.ToXyzDto(illObs),
                xyz2.ToXyzDto(illObs));
        }
        else if (attributeType == AttributeType.DeltaEHunterDeltaE)
        {
            // SelreRel is derived from XYZ, and the same white point is used both for the
            // Lab-to-XYZ step and for the Hunter conversion.
            var whitePoint = this.colorCoordinateCalculator.GetWhitePoint(illObs);
            var xyz1 = this.colorCoordinateCalculator.XYZxyFromLabCh(reference, whitePoint);
            var xyz2 = this.colorCoordinateCalculator.XYZxyFromLabCh(sample, whitePoint);
            var hunterCoord1 = this.hunterCoordinateCalculator.SelreRelChFromXYZxy(xyz1.ToXyzDto(illObs), whitePoint.ToXyzDto(illObs));
            var hunterCoord2 = this.hunterCoordinateCalculator.SelreRelChFromXYZxy(xyz2.ToXyzDto(illObs), whitePoint.ToXyzDto(illObs));
            // The two Hunter coordinates are compared with the general delta-E calculator and the
            // result is rounded to the configured digits.
            deltaEValue = Round(this.deltaECalculator.Calculate(hunterCoord1, hunterCoord2).DeltaE);
        }
        else
        {
            // Any attribute type not handled above stops the calculation with a general Exception,
            // so Predict throws instead of returning an empty result.
            throw new Exception($"Unsupported DeltaE type '{attributeType}'");
        }

        // Tuple order is deltaE, dL, da, db, dC, dH, attribute type; CalculateValues deconstructs
        // it by position, so this order must stay aligned with the
        // ExposedPredictionDeltaCoordinates constructor.
        return (
            deltaEValue,
            Round(deltaNumbers.DeltaL),
            Round(deltaNumbers.DeltaA),
            Round(deltaNumbers.DeltaB),
            Round(deltaNumbers.DeltaC),
            Round(deltaNumbers.DeltaH),
            attributeType);
    }

    /// <summary>
    /// Maps the configured delta type to the single attribute whose formula GetSpecificDeltaValues
    /// applies.
    /// </summary>
    AttributeType GetAttributeType(DeltaAttributeType deltaAttributeType)
    {
        // DeltaLab and DeltaLch both fall back to plain delta E.
        var singleAttribute = deltaAttributeType == DeltaAttributeType.DeltaLab
                              || deltaAttributeType == DeltaAttributeType.DeltaLch;
        if (singleAttribute)
        {
            return AttributeType.DeltaE;
        }

        // Every other delta type must carry exactly one attribute type; Single throws
        // InvalidOperationException when it has none or several.
        return deltaAttributeType.GetAttributeTypes().Single();
    }
}
