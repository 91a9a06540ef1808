/*
 * Passes each calculation request to the injected ICalc engine and wraps the result in a matching
 * response type. Before the call, measured spectral inputs (calibration samples, substrates,
 * targets, physical samples) are run through one of two adjusters. table5ToTable6Adjuster is
 * chosen only when every request pigment or ingredient-set component reports
 * BandpassCorrectedState.Corrected. Otherwise, and in methods without that check,
 * table6ToTable5Adjuster is used. Each adjuster returns the data together with a flag; flags that
 * disagree between inputs of one call are only logged, and the calculation still proceeds. Dump
 * writes requests, intermediate values and responses to the debug log when debug logging is on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Interfaces.Services;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

/// <summary>
/// Holds no state beyond the four injected readonly dependencies, so nothing is cached or carried
/// from one call to the next.
/// </summary>
public class SelratiaCalc : ISelratiaCalc
{
    /// <summary>
    /// Engine that does all the numeric work; every public method here only prepares its arguments
    /// and wraps what it returns.
    /// </summary>
    private readonly ICalc calc;
    /// <summary>
    /// Used for the bandpass mismatch messages, for Dump output, and for errors raised while
    /// serializing; its IsDebugEnabled switch decides whether Dump does anything.
    /// </summary>
    private readonly IColibriLoggerSingleton logger;
    /// <summary>
    /// ConvertIfRequired returns a tuple of the possibly converted data and a bandpass flag; this
    /// adjuster is the default direction in every method.
    /// </summary>
    private readonly ITable6ToTable5Adjuster table6ToTable5Adjuster;
    /// <summary>
    /// Used only when a method has first found that all of its pigments or components are in the
    /// Corrected state.
    /// </summary>
    private readonly ITable5ToTable6Adjuster table5ToTable6Adjuster;

    /// <summary>
    /// Stores the dependencies without null checks, so a missing one only shows up when a method
    /// first uses it.
    /// </summary>
    public SelratiaCalc(
        ICalc calc,
        IColibriLoggerSingleton logger,
        ITable6ToTable5Adjuster table6ToTable5Adjuster,
        ITable5ToTable6Adjuster table5ToTable6Adjuster)
    {
        this.calc = calc;
        this.logger = logger;
        this.table6ToTable5Adjuster = table6ToTable5Adjuster;
        this.table5ToTable6Adjuster = table5ToTable6Adjuster;
    }

    /// <summary>
    /// Calibration samples and substrates always go through table6ToTable5Adjuster here. The
    /// pigments are passed through unconverted, reduced to their OpticalDataPigmentInputDto.
    /// </summary>
    public OpticalDataSeResponse OpticalData(OpticalDataSeRequest opticalDataSeRequest)
    {
        Dump(opticalDataSeRequest);
        var (calibrationSamples, isBandpassCorrected) = table6ToTable5Adjuster.ConvertIfRequired(opticalDataSeRequest.CalibrationSamples);
        Dump(calibrationSamples, isBandpassCorrected);
        var (substrates, isSubstratesBandpassCorrected) = table6ToTable5Adjuster.ConvertIfRequired(opticalDataSeRequest.Substrates);
        Dump(substrates, isSubstratesBandpassCorrected);
        // The two flags are compared only to log a warning; the engine still receives the inputs
        // in whatever state the adjuster returned.
        if (isBandpassCorrected != isSubstratesBandpassCorrected)
        {
            logger.Warn("Invalid bandpass correction state for OpticalData.");
        }

        // The raw engine result is dumped before it is wrapped, unlike OpticalDataV2, which dumps
        // the wrapped response.
        var seRessponse = calc.OpticalData(
            calibrationSamples,
            opticalDataSeRequest.Pigments.Select(i => i.OpticalDataPigmentInputDto).ToList(),
            substrates,
            opticalDataSeRequest.LightSpec,
            opticalDataSeRequest.Model,
            opticalDataSeRequest.MaxIter);
        Dump(seRessponse);
        return new OpticalDataSeResponse(seRessponse);
    }

    /// <summary>
    /// Same preparation as OpticalData, but it calls the engine's OpticalDataV2 and wraps the
    /// result before dumping it.
    /// </summary>
    public OpticalDataV2SeResponse OpticalDataV2(OpticalDataV2SeRequest opticalDataV2SeRequest)
    {
        Dump(opticalDataV2SeRequest);
        var (calibrationSamples, isBandpassCorrected) = table6ToTable5Adjuster.ConvertIfRequired(opticalDataV2SeRequest.CalibrationSamples);
        Dump(calibrationSamples, isBandpassCorrected);
        var (substrates, isSubstratesBandpassCorrected) = table6ToTable5Adjuster.ConvertIfRequired(opticalDataV2SeRequest.Substrates);
        Dump(substrates, isSubstratesBandpassCorrected);
        if (isBandpassCorrected != isSubstratesBandpassCorrected)
        {
            logger.Warn("Invalid bandpass correction state for OpticalDataV2.");
        }

        var seRessponse = new OpticalDataV2SeResponse(calc.OpticalDataV2(
            calibrationSamples,
            opticalDataV2SeRequest.Pigments.Select(i => i.OpticalDataPigmentInputDto).ToList(),
            substrates,
            opticalDataV2SeRequest.LightSpec,
            opticalDataV2SeRequest.Model, 
            opticalDataV2SeRequest.MaxIter));
        Dump(seRessponse);
        return seRessponse;
    }

    /// <summary>
    /// The pigments decide the conversion direction for calibration samples and substrates. With
    /// three pigments where two are Corrected and one is not, All returns false, so both inputs go
    /// through table6ToTable5Adjuster.
    /// </summary>
    public PredictSeResponse Predict(PredictSeRequest predictSeRequest)
    {
        Dump(predictSeRequest);
        var pigments = predictSeRequest.Pigments.Select(i => i.OpticalDataPigmentInputDto).ToList();
        // All returns true for an empty sequence, so a request with no pigments takes the
        // table5ToTable6Adjuster branch.
        var isInputInTable5 = predictSeRequest.Pigments.All(i => i.BandpassCorrected == BandpassCorrectedState.Corrected);
        var (calibrationSamples, isBandpassCorrected) = isInputInTable5
            ? table5ToTable6Adjuster.ConvertIfRequired(predictSeRequest.CalibrationSamples)
            : table6ToTable5Adjuster.ConvertIfRequired(predictSeRequest.CalibrationSamples);
        var (substrates, isSubstratesBandpassCorrected) = isInputInTable5
            ? table5ToTable6Adjuster.ConvertIfRequired(predictSeRequest.Substrates)
            : table6ToTable5Adjuster.ConvertIfRequired(predictSeRequest.Substrates);
        if (isBandpassCorrected != isSubstratesBandpassCorrected)
        {
            logger.Warn("Invalid bandpass correction state for Predict.");
        }

        // Dumped after conversion so the log shows exactly what the engine receives; the bandpass
        // flags are not included here.
        Dump(calibrationSamples, pigments, substrates, predictSeRequest.LightSpec, predictSeRequest.Model);
        var seResponse = new PredictSeResponse(
            calc.Predict(
                calibrationSamples,
                pigments,
                substrates,
                predictSeRequest.LightSpec,
                predictSeRequest.Model));
        Dump(seResponse);
        return seResponse;
    }

    /// <summary>
    /// Uses only table6ToTable5Adjuster. It rebuilds the calculation input with the converted
    /// samples and substrates while passing Config, Components and Light through unchanged.
    /// </summary>
    public AllOpticalDataSeResponse AllOpticalData(AllOpticalDataSeRequest allOpticalDataSeRequest)
    {
        Dump(allOpticalDataSeRequest);
        var (allOpticalDataCalibrationSamples, isAllOpticalDataCalculationInputSamplesBandpassCorrected) = table6ToTable5Adjuster.ConvertIfRequired(allOpticalDataSeRequest.OpticalDataCalculationInput.CalibrationSamples);
        var (allOpticalDataSubstrates, isAllOpticalDataCalculationInputSubstratesBandpassCorrected) = table6ToTable5Adjuster.ConvertIfRequired(allOpticalDataSeRequest.OpticalDataCalculationInput.Substrates);
        if (isAllOpticalDataCalculationInputSamplesBandpassCorrected != isAllOpticalDataCalculationInputSubstratesBandpassCorrected)
        {
            // A mismatch is logged at Info level here, whereas the other methods use Warn.
            logger.Info("Different bandpass correction state for AllOpticalData.");
        }
        // A new DTO is needed because the converted samples and substrates must replace the
        // request's originals.
        var allOpticalDataDto = new OpticalDataCalculationInputDto(
            allOpticalDataSeRequest.OpticalDataCalculationInput.Config,
            allOpticalDataCalibrationSamples,
            allOpticalDataSeRequest.OpticalDataCalculationInput.Components,
            allOpticalDataSubstrates,
            allOpticalDataSeRequest.OpticalDataCalculationInput.Light);
        // SkippedIngredients is not sent to the engine; it is copied from the request straight
        // into the response.
        var seResponse =
            new AllOpticalDataSeResponse(
                calc.AllOpticalData(allOpticalDataDto),
                allOpticalDataSeRequest.OpticalDataCalculationInput.SkippedIngredients);
        Dump(seResponse);
        return seResponse;
    }

    /// <summary>
    /// No spectral conversion takes place; the batch input and pigments go to the engine exactly as
    /// received.
    /// </summary>
    public BatchSeResponse Batch(BatchSeRequest batchSeRequest)
    {
        Dump(batchSeRequest);
        var seRessponse = new BatchSeResponse(calc.Batch(batchSeRequest.BatchInput, batchSeRequest.Pigments));
        Dump(seRessponse);
        return seRessponse;
    }

    /// <summary>
    /// Like Batch, forwards the solids input and pigments without any bandpass handling.
    /// </summary>
    public SolidsSeResponse Solids(SolidsSeRequest solidsSeRequest)
    {
        Dump(solidsSeRequest);
        var seRessponse = new SolidsSeResponse(calc.Solids(solidsSeRequest.SolidsInput, solidsSeRequest.Pigments));
        Dump(seRessponse);
        return seRessponse;
    }

    /// <summary>
    /// The pigment list is projected to PigmentDto, and its Corrected states choose the adjuster
    /// for both the target and the substrate.
    /// </summary>
    public CombinatoricsSeResponse Combinatorics(CombinatoricsSeRequest combinatoricsSeRequest)
    {
        Dump(combinatoricsSeRequest);
        var pigments = combinatoricsSeRequest.Pigments.Select(i => i.PigmentDto).ToList();
        var isInputInTable5 = combinatoricsSeRequest.Pigments.All(i => i.BandpassCorrected == BandpassCorrectedState.Corrected);
        Dump(pigments, isInputInTable5);
        var (target, isTargetBandpassCorrected) = isInputInTable5
            ? table5ToTable6Adjuster.ConvertIfRequired(combinatoricsSeRequest.Target)
            : table6ToTable5Adjuster.ConvertIfRequired(combinatoricsSeRequest.Target);
        var (combinatoricsSeRequestSubstrate, isSubstrateBandpassCorrected) = isInputInTable5
            ? table5ToTable6Adjuster.ConvertIfRequired(combinatoricsSeRequest.Substrate)
            : table6ToTable5Adjuster.ConvertIfRequired(combinatoricsSeRequest.Substrate);
        if (isTargetBandpassCorrected != isSubstrateBandpassCorrected)
        {
            logger.Warn("Different bandpass correction state for Combinatorics.");
        }
        
        // Lights, Model, RequestedRecipes, Keys and IngredientCombiList are forwarded unchanged;
        // only the target and substrate may have been converted.
        var seRessponse = new CombinatoricsSeResponse(calc.Combinatorics(
            target,
            pigments,
            combinatoricsSeRequestSubstrate,
            combinatoricsSeRequest.Lights,
            combinatoricsSeRequest.Model,
            combinatoricsSeRequest.RequestedRecipes,
            combinatoricsSeRequest.Keys,
            combinatoricsSeRequest.IngredientCombiList));
        Dump(seRessponse);
        return seRessponse;
    }

    /// <summary>
    /// The pigments themselves always go through table6ToTable5Adjuster, and their returned flag is
    /// not compared with anything. The substrate direction is chosen from the pigments as they
    /// arrived in the request.
    /// </summary>
    public PigmentColorsSeResponse PigmentColors(PigmentColorsSeRequest pigmentColorsSeRequest)
    {
        Dump(pigmentColorsSeRequest);
        var (pigments, arePigmentsBandpassCorrected) = table6ToTable5Adjuster.ConvertIfRequired(pigmentColorsSeRequest.Pigments);
        // Reads OpticalData.BandpassCorrected from the request's original pigments, not from the
        // converted list returned above.
        var isInputInTable5 = pigmentColorsSeRequest.Pigments.All(i => i.OpticalData.BandpassCorrected == BandpassCorrectedState.Corrected);
        var (substrate, isSubstratesBandpassCorrected) = isInputInTable5
            ? table5ToTable6Adjuster.ConvertIfRequired(pigmentColorsSeRequest.Substrates)
            : table6ToTable5Adjuster.ConvertIfRequired(pigmentColorsSeRequest.Substrates);
        Dump(pigments, isInputInTable5, substrate, isSubstratesBandpassCorrected, pigmentColorsSeRequest.LightSpec, pigmentColorsSeRequest.Model, pigmentColorsSeRequest.HasOpticalContact, pigmentColorsSeRequest.Conc, pigmentColorsSeRequest.Thickness);
        var seRessponse = new PigmentColorsSeResponse(
            calc.PigmentColors(
                pigments,
                substrate,
                pigmentColorsSeRequest.LightSpec,
                pigmentColorsSeRequest.Model,
                pigmentColorsSeRequest.HasOpticalContact,
                pigmentColorsSeRequest.Conc,
                pigmentColorsSeRequest.Thickness));
        Dump(seRessponse);
        return seRessponse;
    }

    /// <summary>
    /// The target, physical samples and substrates are each converted in the direction chosen from
    /// the pigments, and all three flags are checked for agreement.
    /// </summary>
    public RecipeSeResponse Recipe(RecipeSeRequest recipeSeRequest)
    {
        Dump(recipeSeRequest);
        var pigments = recipeSeRequest.Pigments.Select(i => i.PigmentDto).ToList();
        var isInputInTable5 = recipeSeRequest.Pigments.All(i => i.BandpassCorrected == BandpassCorrectedState.Corrected);
        var (targetSample, isTargetSampleBandpassCorrected) = isInputInTable5
            ? table5ToTable6Adjuster.ConvertIfRequired(recipeSeRequest.TargetSample)
            : table6ToTable5Adjuster.ConvertIfRequired(recipeSeRequest.TargetSample);
        var (listPhysicalSamples, isListPhysicalSamplesBandpassCorrected) = isInputInTable5
            ? table5ToTable6Adjuster.ConvertIfRequired(recipeSeRequest.PhysicalSamples)
            : table6ToTable5Adjuster.ConvertIfRequired(recipeSeRequest.PhysicalSamples);
        var (measuredSubstrate, isMeasuredSubstrateBandpassCorrected) = isInputInTable5
            ? table5ToTable6Adjuster.ConvertIfRequired(recipeSeRequest.Substrates)
            : table6ToTable5Adjuster.ConvertIfRequired(recipeSeRequest.Substrates);
        
        // Two comparisons cover all three flags. For example, target true, physical true,
        // substrate false passes the first test, fails the second, and logs the warning.
        if (isTargetSampleBandpassCorrected != isListPhysicalSamplesBandpassCorrected || isListPhysicalSamplesBandpassCorrected != isMeasuredSubstrateBandpassCorrected)
        {
            logger.Warn("Different bandpass correction state for Recipe.");
        }

        // A null physical-sample list from the adjuster is replaced by an empty list, so both the
        // log and the engine see an empty collection rather than null.
        Dump(
            targetSample, isTargetSampleBandpassCorrected,
            listPhysicalSamples ?? [], isListPhysicalSamplesBandpassCorrected,
            pigments, 
            measuredSubstrate ,isMeasuredSubstrateBandpassCorrected,
            recipeSeRequest.Lights,
            recipeSeRequest.Model,
            recipeSeRequest.Keys,
            recipeSeRequest.MaxIter);
        
        // The same empty-list substitution is repeated here, so the engine never receives a null
        // for the physical samples.
        var seResponse = new RecipeSeResponse(
            calc.Recipe(
                targetSample,
                listPhysicalSamples ?? [],
                pigments,
                measuredSubstrate,
                recipeSeRequest.Lights,
                recipeSeRequest.Model,
                recipeSeRequest.Keys,
                recipeSeRequest.MaxIter));
        Dump(seResponse);
        return seResponse;
    }

    /// <summary>
    /// Forwards the new concentration, current batch, pigments and optimization mode without any
    /// spectral conversion.
    /// </summary>
    public BatchCorrectionSeResponse BatchCorrection(BatchCorrectionSeRequest batchCorrectionSeRequest)
    {
        Dump(batchCorrectionSeRequest);
        var seResponse = new BatchCorrectionSeResponse(
            calc.BatchCorrection(
                batchCorrectionSeRequest.NewConcentration, 
                batchCorrectionSeRequest.CurrentBatch, 
                batchCorrectionSeRequest.Pigments, 
                batchCorrectionSeRequest.OptimizationMode));
        Dump(seResponse);
        return seResponse;
    }

    /// <summary>
    /// The pigments always go through table6ToTable5Adjuster. The Corrected check on the original
    /// pigments only feeds the debug dump, and the recipe is passed unchanged.
    /// </summary>
    public RecyclingCompoundSeResponse RecyclingCompound(RecyclingCompoundSeRequest recyclingCompoundSeRequest)
    {
        Dump(recyclingCompoundSeRequest);
        var (pigmentDtos, arePigmentsBandpassCorrected) = table6ToTable5Adjuster.ConvertIfRequired(recyclingCompoundSeRequest.Pigments);
        var isInputInTable5 = recyclingCompoundSeRequest.Pigments.All(i => i.OpticalData.BandpassCorrected == BandpassCorrectedState.Corrected);
        Dump(recyclingCompoundSeRequest.Recipe, pigmentDtos, isInputInTable5);
        var seResponse = new RecyclingCompoundSeResponse(calc.RecyclingCompound(recyclingCompoundSeRequest.Recipe, pigmentDtos));
        Dump(seResponse);
        return seResponse;
    }
    
    /// <summary>
    /// The ingredient-set components choose the direction for the target and physical samples. The
    /// flags are only dumped, with no mismatch warning.
    /// </summary>
    public CalculateCorrectionSeResponse CalculateCorrection(CalculateCorrectionSeRequest calculateCorrectionSeRequest)
    {
        Dump(calculateCorrectionSeRequest);
        var isInputInTable5 = calculateCorrectionSeRequest.CorrectionInput.IngredientSet.Components
            .All(i => i.OpticalData.BandpassCorrected == BandpassCorrectedState.Corrected);
        // ConvertToDto keeps each component's inner PigmentOpticalDataDto as is, so the component
        // optical data is not passed through either adjuster.
        var ingredientSetDto = ConvertToDto(calculateCorrectionSeRequest.CorrectionInput.IngredientSet);
        var (target, isTargetBandpassCorrected) = isInputInTable5
            ? table5ToTable6Adjuster.ConvertIfRequired(calculateCorrectionSeRequest.CorrectionInput.Target)
            : table6ToTable5Adjuster.ConvertIfRequired(calculateCorrectionSeRequest.CorrectionInput.Target);
        var (sePhysicalSampleDto, isSePhysicalSamplesBandpassCorrected) = isInputInTable5
            ? table5ToTable6Adjuster.ConvertIfRequired(calculateCorrectionSeRequest.CorrectionInput.PhysicalSamples)
            : table6ToTable5Adjuster.ConvertIfRequired(calculateCorrectionSeRequest.CorrectionInput.PhysicalSamples);
        Dump(ingredientSetDto, isInputInTable5, target, isTargetBandpassCorrected, sePhysicalSampleDto, isSePhysicalSamplesBandpassCorrected);
        // CorrectionMode and RecipeConstraints come straight from the request; only the target,
        // physical samples and ingredient set were rebuilt.
        var seResponse = new CalculateCorrectionSeResponse(calc.CalculateCorrection(new CorrectionInputDto(
            target,
            calculateCorrectionSeRequest.CorrectionInput.CorrectionMode,
            sePhysicalSampleDto,
            ingredientSetDto,
            calculateCorrectionSeRequest.CorrectionInput.RecipeConstraints)));
        Dump(seResponse);
        return seResponse;
    }

    /// <summary>
    /// Copies every ingredient-set field as is except Components, which is rewritten by the list
    /// overload below.
    /// </summary>
    private IngredientSetDto ConvertToDto(ColibriIngredientSetDto selratiaIngredientSetDto)
    {
        return new IngredientSetDto(
            selratiaIngredientSetDto.Model,
            selratiaIngredientSetDto.Format,
            ConvertToDto(selratiaIngredientSetDto.Components),
            selratiaIngredientSetDto.ComponentUnit,
            selratiaIngredientSetDto.IngredientUnit, 
            selratiaIngredientSetDto.Densities, 
            selratiaIngredientSetDto.Ingredients);
    }

    /// <summary>
    /// Maps each component in order to a ComponentDto holding its Config and inner
    /// PigmentOpticalDataDto, which drops the BandpassCorrected wrapper. A null list makes LINQ
    /// Select throw an ArgumentNullException.
    /// </summary>
    private List<ComponentDto> ConvertToDto(List<ColibriComponentDto> components)
    {
        // Convert the components to the Dto format again
        return components.Select(c => new ComponentDto(
            c.Config,
            c.OpticalData.PigmentOpticalDataDto
        )).ToList();
    }

    /// <summary>
    /// Follows the CalculateCorrection pattern, but only the target is converted; Config,
    /// TargetIngredientAmount and RecipeConstraints are forwarded unchanged.
    /// </summary>
    public CalculateCombinatoricsSeResponse CalculateCombinatorics(CalculateCombinatoricsSeRequest calculateCombinatoricsSeRequest)
    {
        Dump(calculateCombinatoricsSeRequest);
        var isInputInTable5 = calculateCombinatoricsSeRequest.CombinatoricsInput.IngredientSet.Components
            .All(i => i.OpticalData.BandpassCorrected == BandpassCorrectedState.Corrected);
        var ingredientSetDto = ConvertToDto(calculateCombinatoricsSeRequest.CombinatoricsInput.IngredientSet);
        var (target, isTargetBandpassCorrected) = isInputInTable5
            ? table5ToTable6Adjuster.ConvertIfRequired(calculateCombinatoricsSeRequest.CombinatoricsInput.Target)
            : table6ToTable5Adjuster.ConvertIfRequired(calculateCombinatoricsSeRequest.CombinatoricsInput.Target); 
        Dump(ingredientSetDto, isInputInTable5, target, isTargetBandpassCorrected);
        var seResponse = new CalculateCombinatoricsSeResponse(calc.CalculateCombinatorics(new CombinatoricsInputDto(
            calculateCombinatoricsSeRequest.CombinatoricsInput.Config, 
            target, 
            calculateCombinatoricsSeRequest.CombinatoricsInput.TargetIngredientAmount, 
            ingredientSetDto, 
            calculateCombinatoricsSeRequest.CombinatoricsInput.RecipeConstraints)));
        Dump(seResponse);
        return seResponse;
    }

    /// <summary>
    /// Same pattern again: the components decide the direction for the target, and
    /// IngredientCombinations, TargetIngredientAmount and RecipeConstraints are passed through.
    /// </summary>
    public CalculateRecipeSeResponse CalculateRecipe(CalculateRecipeSeRequest calculateRecipeSeRequest)
    {
        Dump(calculateRecipeSeRequest);
        var isInputInTable5 = calculateRecipeSeRequest.RecipeCalculationInput.IngredientSet.Components
            .All(i => i.OpticalData.BandpassCorrected == BandpassCorrectedState.Corrected);
        var ingredientSetDto = ConvertToDto(calculateRecipeSeRequest.RecipeCalculationInput.IngredientSet);
        var (target, isTargetBandpassCorrected) = isInputInTable5
            ? table5ToTable6Adjuster.ConvertIfRequired(calculateRecipeSeRequest.RecipeCalculationInput.Target)
            : table6ToTable5Adjuster.ConvertIfRequired(calculateRecipeSeRequest.RecipeCalculationInput.Target);
        Dump(ingredientSetDto, isInputInTable5, target, isTargetBandpassCorrected);
        var seResponse = new CalculateRecipeSeResponse(calc.CalculateRecipe(new RecipeCalculationInputDto(
            calculateRecipeSeRequest.RecipeCalculationInput.IngredientCombinations, 
            target, 
            calculateRecipeSeRequest.RecipeCalculationInput.TargetIngredientAmount, 
            ingredientSetDto, 
            calculateRecipeSeRequest.RecipeCalculationInput.RecipeConstraints)));
        Dump(seResponse);
        return seResponse;
    }

    /// <summary>
    /// Only the target is converted. The RecipePredictionInputDto constructor takes
    /// ingredientSetDto before TargetIngredientAmount, which is a different order from the
    /// combinatorics and recipe input DTOs.
    /// </summary>
    public PredictRecipeSeResponse PredictRecipe(PredictRecipeSeRequest predictRecipeSeRequest)
    {
        Dump(predictRecipeSeRequest);
        var isInputInTable5 = predictRecipeSeRequest.RecipePredictionInput.IngredientSet.Components
            .All(i => i.OpticalData.BandpassCorrected == BandpassCorrectedState.Corrected);
        var ingredientSetDto = ConvertToDto(predictRecipeSeRequest.RecipePredictionInput.IngredientSet);
        var (target, isTargetBandpassCorrected) = isInputInTable5
            ? table5ToTable6Adjuster.ConvertIfRequired(predictRecipeSeRequest.RecipePredictionInput.Target)
            : table6ToTable5Adjuster.ConvertIfRequired(predictRecipeSeRequest.RecipePredictionInput.Target);
        Dump(ingredientSetDto, isInputInTable5, target, isTargetBandpassCorrected);
        var seResponse = new PredictRecipeSeResponse(calc.PredictRecipe(new RecipePredictionInputDto(
            predictRecipeSeRequest.RecipePredictionInput.Recipes, 
            target, 
            ingredientSetDto, 
            predictRecipeSeRequest.RecipePredictionInput.TargetIngredientAmount, 
            predictRecipeSeRequest.RecipePredictionInput.RecipeCconstraints)));
        Dump(seResponse);
        return seResponse;
    }

    /// <summary>
    /// Only the calibration samples are converted, always with table6ToTable5Adjuster. The two
    /// empty collections and BoundsProfileKind.ExtendedIngredientSupport are set by this method,
    /// whatever the request contains.
    /// </summary>
    public CalculateInkOpticalDataSeResponse CalculateInkOpticalData(CalculateInkOpticalDataSeRequest calculateInkOpticalDataSeRequest)
    {
        Dump(calculateInkOpticalDataSeRequest);
        var (calibrationSamples, isBandpassCorrected) = table6ToTable5Adjuster.ConvertIfRequired(calculateInkOpticalDataSeRequest.Input.CalibrationSamples);
        Dump(calibrationSamples, isBandpassCorrected);
        // Some of the input can still be uninitialized, because the model is not trained yet, so that there is no optical data, etc. 
        var inkOpticalDataCalculationInputDto = new InkOpticalDataCalculationInputDto(
            calculateInkOpticalDataSeRequest.Input.Geometry,
            calibrationSamples,
            calculateInkOpticalDataSeRequest.Input.Components,
            calculateInkOpticalDataSeRequest.Input.SubstrateConfigs,
            calculateInkOpticalDataSeRequest.Input.ThicknessDefinitions,
            calculateInkOpticalDataSeRequest.Input.DefaultThickness,
            calculateInkOpticalDataSeRequest.Input.Light,
            [],
            [],
            BoundsProfileKind.ExtendedIngredientSupport);
        Dump(inkOpticalDataCalculationInputDto);
        var response = new CalculateInkOpticalDataSeResponse(calc.CalculateInkOpticalData(inkOpticalDataCalculationInputDto));
        Dump(response);
        return response;
    }

    /// <summary>
    /// Like CalculateInkOpticalData, but it passes Substrates instead of SubstrateConfigs and has
    /// no empty collections in the refinement input.
    /// </summary>
    public RefineInkOpticalDataSeResponse RefineInkOpticalData(RefineInkOpticalDataSeRequest refineInkOpticalDataSeRequest)
    {
        Dump(refineInkOpticalDataSeRequest);
        var (calibrationSamples, isBandpassCorrected) = table6ToTable5Adjuster.ConvertIfRequired(refineInkOpticalDataSeRequest.Input.CalibrationSamples);
        Dump(calibrationSamples, isBandpassCorrected);
        // Some of the input can still be uninitialized, because the model is not trained yet, so that there is no optical data, etc. 
        var inkOpticalDataRefinementInputDto = new InkOpticalDataRefinementInputDto(
            refineInkOpticalDataSeRequest.Input.Geometry,
            calibrationSamples,
            refineInkOpticalDataSeRequest.Input.Components,
            refineInkOpticalDataSeRequest.Input.Substrates,
            refineInkOpticalDataSeRequest.Input.ThicknessDefinitions,
            refineInkOpticalDataSeRequest.Input.DefaultThickness,
            refineInkOpticalDataSeRequest.Input.Light,
            BoundsProfileKind.ExtendedIngredientSupport);
        Dump(inkOpticalDataRefinementInputDto);
        var response = new RefineInkOpticalDataSeResponse(calc.RefineInkOpticalData(inkOpticalDataRefinementInputDto));
        Dump(response);
        return response;
    }

    /// <summary>
    /// Builds its input like CalculateInkOpticalData, but passes ThicknessDefinitionIds where the
    /// other ink methods pass ThicknessDefinitions.
    /// </summary>
    public CalibrateInkThicknessAndSubstrateSeResponse CalibrateInkThicknessAndSubstrate(CalibrateInkThicknessAndSubstrateSeRequest calibrateInkThicknessAndSubstrateSeRequest)
    {
        Dump(calibrateInkThicknessAndSubstrateSeRequest);
        var (calibrationSamples, isBandpassCorrected) = table6ToTable5Adjuster.ConvertIfRequired(calibrateInkThicknessAndSubstrateSeRequest.Input.CalibrationSamples);
        Dump(calibrationSamples, isBandpassCorrected);
        // Some of the input can still be uninitialized, because the model is not trained yet, so that there is no optical data, etc. 
        var inkThicknessAndSubstrateCalibrationInputDto = new InkThicknessAndSubstrateCalibrationInputDto(
            calibrateInkThicknessAndSubstrateSeRequest.Input.Geometry,
            calibrationSamples,
            calibrateInkThicknessAndSubstrateSeRequest.Input.Components,
            calibrateInkThicknessAndSubstrateSeRequest.Input.SubstrateConfigs,
            calibrateInkThicknessAndSubstrateSeRequest.Input.ThicknessDefinitionIds,
            calibrateInkThicknessAndSubstrateSeRequest.Input.DefaultThickness,
            calibrateInkThicknessAndSubstrateSeRequest.Input.Light,
            [],
            [],
            BoundsProfileKind.ExtendedIngredientSupport);
        Dump(inkThicknessAndSubstrateCalibrationInputDto);
        var response = new CalibrateInkThicknessAndSubstrateSeResponse(calc.CalibrateInkThicknessAndSubstrate(inkThicknessAndSubstrateCalibrationInputDto));
        Dump(response);
        return response;
    }

    /// <summary>
    /// Reuses InkOpticalDataRefinementInputDto with the same fields as RefineInkOpticalData, but
    /// builds it inline, so the DTO itself is not dumped.
    /// </summary>
    public PredictInkCalibrationSamplesSeResponse PredictInkCalibrationSamples(PredictInkCalibrationSamplesSeRequest predictInkCalibrationSamplesSeRequest)
    {
        Dump(predictInkCalibrationSamplesSeRequest);
        var (calibrationSamples, isBandpassCorrected) = table6ToTable5Adjuster.ConvertIfRequired(predictInkCalibrationSamplesSeRequest.Input.CalibrationSamples);
        Dump(calibrationSamples, isBandpassCorrected);
        var response = new PredictInkCalibrationSamplesSeResponse(calc.PredictInkCalibrationSamples(new InkOpticalDataRefinementInputDto(
            predictInkCalibrationSamplesSeRequest.Input.Geometry,
            calibrationSamples,
            predictInkCalibrationSamplesSeRequest.Input.Components,
            predictInkCalibrationSamplesSeRequest.Input.Substrates,
            predictInkCalibrationSamplesSeRequest.Input.ThicknessDefinitions,
            predictInkCalibrationSamplesSeRequest.Input.DefaultThickness,
            predictInkCalibrationSamplesSeRequest.Input.Light,
            BoundsProfileKind.ExtendedIngredientSupport)));
        Dump(response);
        return response;
    }

    /// <summary>
    /// The whole delta-E input is given to table6ToTable5Adjuster, and the converted result is what
    /// the engine receives.
    /// </summary>
    public CalcDeltaESeResponse CalcDeltaE(CalcDeltaESeRequest calcDeltaESeRequest)
    {
        Dump(calcDeltaESeRequest);
        var (input, isBandpassCorrected) = table6ToTable5Adjuster.ConvertIfRequired(calcDeltaESeRequest.Input);
        Dump(input, isBandpassCorrected);
        var response = new CalcDeltaESeResponse(calc.CalcDeltaE(input));
        Dump(response);
        return response;
    }

    /// <summary>
    /// A plain pass-through to the engine, with no dumping.
    /// </summary>
    public string GetCalcImplementationInfo()
    {
        return calc.GetCalcImplementationInfo();
    }

    /// <summary>
    /// Protected and virtual so a subclass can change or suppress the diagnostic output; every
    /// public calculation method funnels its logging through here.
    /// </summary>
    protected virtual void Dump(params object[] entities)
    {
        // Returning early when debug is off skips all JSON serialization work on the normal path.
        if (!logger.IsDebugEnabled)
            return;
        try
        {
            var sb = new StringBuilder();
            // Each entity is serialized to its own JSON line. AllowNamedFloatingPointLiterals lets
            // NaN and Infinity be written as named literals, where System.Text.Json would
            // otherwise throw.
            foreach (var entity in entities)
            {
                // For JsonSerializationOptions
                // https://stackoverflow.com/questions/58260540/avoid-json-serialize-infinity-as-null-and-to-preserve-existing-nulls
                sb.AppendLine(JsonSerializer.Serialize(entity, new JsonSerializerOptions
                {
                    NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
                }));
            }
            // All entities of one call go out as a single Debug message.
            logger.Debug(sb.ToString());
        }
        catch (Exception ex)
        {
            // Serialization failures are logged and swallowed, so diagnostics cannot abort the
            // calculation that called Dump.
            logger.Error(ex);
        }
    }
}
