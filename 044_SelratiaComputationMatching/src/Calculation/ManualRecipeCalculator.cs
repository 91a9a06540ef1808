/*
 * Turns a manually entered recipe into a predicted recipe by sending the target, substrate,
 * pigments and lights to the scientific engine and converting its answer back into intermediate
 * results. Match copies the colorant set and the recipe results, builds a corrected target and
 * hands over to CalculateManualRecipeUpper. That method derives a sample from the combinatorics
 * parameters, computes solids and new parameter sets, and then calls either the recipe corrector
 * or CalculateManualRecipe. Afterwards it copies fixed flags back, computes batch amounts and
 * rescales volume and weight around the heaviest fixed solid. PredictRecipe goes straight to
 * CalculateManualRecipe in correction mode.
 */
using Substrate = Selratia.Domain.DbEntities.SampleAggregate.Substrate;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Selratia.Computation.Matching.Domain;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Extensions;
using Selratia.Domain;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using Selratia.Domain.DomainMethods.JobAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.ScientificEngine.Abstractions;
using Poco2SeSubstrateWrapper = Selratia.Computation.Matching.Calculation.Poco2SeSubstrateWrapper;
using Poco2SeProbeWrapper = Selratia.Computation.Matching.Calculation.Poco2SeProbeWrapper;
using Poco2SePigmentWrapper = Selratia.Computation.Matching.Calculation.Poco2SePigmentWrapper;
using Poco2SeLightWrapper = Selratia.Computation.Matching.Calculation.Poco2SeLightWrapper;
using ConvertBackFromSe = Selratia.Computation.Matching.Calculation.ConvertBackFromSe;

namespace Selratia.Computation.Matching.Calculation;

/// <summary>
/// Holds no per-call state beyond its injected collaborators, so each call builds its own copies,
/// samples and parameter objects.
/// </summary>
public class ManualRecipeCalculator : IManualRecipeCalculator
{
    private readonly IColibriLoggerSingleton log;
    private readonly ISampleService sampleService;
    private readonly IRecipeCalcHelper recipeCalcHelper;
    private readonly IFormulationService formulationService;
    private readonly ISpectrumConditionHelper spectrumConditionHelper;
    private readonly IFormulationParametersService formulationParametersService;
    private readonly ICombinatoricsParametersFactory combinatoricsParametersFactory;
    private readonly ICalculationParametersFactory calculationParametersFactory;
    private readonly IExpertSystemParametersFactory expertSystemParametersFactory;
    private readonly INonCheckingResultFactory nonCheckingResultFactory;
    private readonly IColorantSetFactory colorantSetFactory;
    private readonly IStandardFactory standardFactory;
    /// <summary>
    /// These five fields and recipeCorrector are assigned with "as" casts in the constructor, so
    /// each is null if the injected instance is not of that concrete class.
    /// </summary>
    private readonly Poco2SeProbeWrapper poco2SeProbeWrapper;
    private readonly Poco2SePigmentWrapper poco2SePigmentWrapper;
    private readonly Poco2SeSubstrateWrapper poco2SeSubstrateWrapper;
    private readonly Poco2SeLightWrapper poco2SeLightWrapper;
    private readonly ConvertBackFromSe convertBackFromSe;
    private readonly RecipeCorrector recipeCorrector;
    private readonly ISelratiaCalc calc;
    private readonly IViscosityService viscosityService;
    private readonly IVolumetricGravimetricService volumetricGravimetricService;
    private readonly ICombiParamIngredientFactory combiParamIngredientFactory;
    private readonly ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory;

    public ManualRecipeCalculator(
            IColibriLoggerSingleton log,
            ISpectrumConditionHelper spectrumConditionHelper,
            IPoco2SeSubstrateWrapper poco2SeSubstrateWrapper,
            IRecipeCalcHelper recipeCalcHelper,
            IPoco2SeProbeWrapper poco2SeProbeWrapper,
            IPoco2SePigmentWrapper poco2SePigmentWrapper,
            ISampleService sampleService,
            IPoco2SeLightWrapper poco2SeLightWrapper,
            IConvertBackFromSe convertBackFromSe,
            IFormulationParametersService formulationParametersService,
            IFormulationService formulationService,
            IRecipeCorrector recipeCorrector,
            ICombinatoricsParametersFactory combinatoricsParametersFactory,
            ICalculationParametersFactory calculationParametersFactory,
            IExpertSystemParametersFactory expertSystemParametersFactory,
            INonCheckingResultFactory nonCheckingResultFactory,
            IStandardFactory standardFactory,
            IColorantSetFactory colorantSetFactory,
            CalcSe.ISelratiaCalc calc,
            IViscosityService viscosityService,
            IVolumetricGravimetricService volumetricGravimetricService,
            ICombiParamIngredientFactory combiParamIngredientFactory,
            ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory
            )

    {
        this.log = log;
        this.spectrumConditionHelper = spectrumConditionHelper;
        this.poco2SeSubstrateWrapper = poco2SeSubstrateWrapper as Poco2SeSubstrateWrapper;
        this.recipeCalcHelper = recipeCalcHelper;
        this.poco2SeProbeWrapper = poco2SeProbeWrapper as Poco2SeProbeWrapper;
        this.poco2SePigmentWrapper = poco2SePigmentWrapper as Poco2SePigmentWrapper;
        this.sampleService = sampleService;
        this.poco2SeLightWrapper = poco2SeLightWrapper as Poco2SeLightWrapper;
        this.convertBackFromSe = convertBackFromSe as ConvertBackFromSe;
        this.formulationParametersService = formulationParametersService;
        this.formulationService = formulationService;
        this.combinatoricsParametersFactory = combinatoricsParametersFactory;
        this.calculationParametersFactory = calculationParametersFactory;
        this.expertSystemParametersFactory = expertSystemParametersFactory;
        this.nonCheckingResultFactory = nonCheckingResultFactory;
        this.standardFactory = standardFactory;
        this.colorantSetFactory = colorantSetFactory;
        this.calc = calc;
        this.viscosityService = viscosityService;
        this.volumetricGravimetricService = volumetricGravimetricService;
        this.combiParamIngredientFactory = combiParamIngredientFactory;
        this.combiParamIngredientGroupFactory = combiParamIngredientGroupFactory;
        this.recipeCorrector = recipeCorrector as RecipeCorrector;
    }

    public List<IntermediateResult> Match(
        Recipe recipeInput,
        SpectrumCondition spectrumCondition,
        ColorantSet colorantSet,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IReadOnlyList<Ingredient_UserGroup_Price> visibilities,
        bool isInputInRelativeUnits,
        bool hasPermissionForBatchCorrectionAbsolute,
        Substrate substrate,
        ColorantSet exposedColorantSet1,
        ColorantSet exposedColorantSet2,
        CancellationToken cancellationToken)
    {
        // All later steps use the set returned by the factory, not the caller's instance;
        // CalculateManualRecipe later calls SetColorantSet and reads ingredients from this object.
        var colorantSetCopy = colorantSetFactory.Copy(colorantSet);

        // The recipe is rebuilt from results made by nonCheckingResultFactory, and later writes
        // such as MaxDeltaE and ManuallyChanged go to these created results rather than the
        // input's.
        var recipeCopy = new Recipe();
        foreach (var result in recipeInput.Results)
        {
            recipeCopy.Results.Add(nonCheckingResultFactory.Create(result));
        }

        var manualRecipeInput = recipeCopy.LastSequenceResult;

        // The target handed on is the corrector's copy of the last result's target sample, made
        // with that result's calculation parameters.
        var targetForCorrection = recipeCorrector.CopyTargetSampleToCorrected(manualRecipeInput.TargetSample, manualRecipeInput.CalculationParameters);

        // A target without solid recipes cannot be matched, so this fails early, before any engine
        // work.
        if (targetForCorrection.SolidRecipes.Count == 0)
        {
            throw new InvalidOperationException("For matching, target needs solid recipes.");
        }
        // Match always runs in plain recipe mode with manual calculation input, so in
        // CalculateManualRecipeUpper isWizard is false and the non-wizard branch runs.
        const MANUAL_RECIPE_CALC_MODE mode = MANUAL_RECIPE_CALC_MODE.RECIPE;
        const MANUAL_RECIPE_INPUT_MODE inputMode = MANUAL_RECIPE_INPUT_MODE.MANUAL_CALCULATION;
        const RECIPE_WIZARD_MODE recipeWizardMode = RECIPE_WIZARD_MODE.RECIPE;
        return CalculateManualRecipeUpper(manualRecipeInput.StandardSample, targetForCorrection, manualRecipeInput.PhysicalSample.Substrate, manualRecipeInput.TargetSample.Substrate, colorantSetCopy, recipeCopy, spectrumCondition, mode, concentrationFactors, visibilities, isInputInRelativeUnits, inputMode, recipeWizardMode, hasPermissionForBatchCorrectionAbsolute, cancellationToken);
    }


    /// <summary>
    /// Prepares a sample and parameter sets from the last sequence result, runs the calculation,
    /// then post-processes response[0]: fixed flags, batch amounts, restored combinatorics
    /// parameters and a scaling of volume, weight and master batch so the heaviest fixed solid
    /// keeps the amount it had in the entered recipe.
    /// </summary>
    private List<IntermediateResult> CalculateManualRecipeUpper(
        Standard standard,
        Standard targetCorrected,
        Substrate physicalSampleBacking,
        Substrate backing,
        ColorantSet colorantSet,
        Recipe recipe,
        SpectrumCondition spectrumCondition,
        MANUAL_RECIPE_CALC_MODE mode,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IReadOnlyList<Ingredient_UserGroup_Price> visibilities,
        bool isInputInRelativeUnits,
        MANUAL_RECIPE_INPUT_MODE manualRecipeMode,
        RECIPE_WIZARD_MODE recipeWizardMode,
        bool hasPermissionForBatchCorrectionAbsolute,
        CancellationToken cancellationToken)
    {
        var manualRecipeInput = recipe.LastSequenceResult;

        // Conflicting flags in the combinatorics parameters are resolved before they are turned
        // into a sample.
        manualRecipeInput.CombinatoricsParameters.SolveFlagsConflicts();

        var toBeCalculated = new Sample();
        // ToSampleBo fills toBeCalculated through the ref parameter, using the formulation
        // parameters, colorant set, volumetric flag and viscosity service; the last argument is
        // passed as null.
        manualRecipeInput.CombinatoricsParameters.ToSampleBo(volumetricGravimetricService, ref toBeCalculated, manualRecipeInput.FormulationParameters, colorantSet, manualRecipeInput.CalculationParameters.Volumetric, viscosityService, null);

        var volumetric = manualRecipeInput.CalculationParameters.Volumetric;
        // Formulation parameters for the calculation come from the service, chosen by the
        // relative-units flag and the mode, not from manualRecipeInput directly.
        var formulationParameters = formulationParametersService.GetFormulationParamsForCorrection(isInputInRelativeUnits, mode, manualRecipeInput.FormulationParameters);

        // The loop picks, among solid recipes with IsFixed or FixFormulationConcentration true
        // (null counts as false), the one with the largest amount; for example fixed weights 40
        // and 60 give binderOrWhiteOfNewRecipe with 60 and highestAmountOfSolidsOfNewSample = 60.
        SolidRecipe binderOrWhiteOfNewRecipe = null;
        double highestAmountOfSolidsOfNewSample = 0.0;
        foreach (var solidRecipe in toBeCalculated.SolidRecipes)
        {
            double amountOfNewSample = 0;
            var solidRecipeOfNewSample = solidRecipe;
            // Solid recipes with neither flag set take no part in the choice.
            if ((!solidRecipeOfNewSample.IsFixed.HasValue || !solidRecipeOfNewSample.IsFixed.Value) &&
                (!solidRecipeOfNewSample.FixFormulationConcentration.HasValue ||
                 !solidRecipeOfNewSample.FixFormulationConcentration.Value))
            {
                continue;
            }

            // Ink sets measure the amount in the unit given by the ink display type, other sets by
            // weight.
            if (manualRecipeInput.ColorantSet.IsInkIndustry())
            {
                var amountType = AmountType.GetAmountTypeFromInkDisplayType(InkDisplayTypeSafe.FromEnumOrDefault(manualRecipeInput.FormulationParameters.InkDisplayType).EnumType);
                amountOfNewSample = solidRecipeOfNewSample.GetAmount(amountType.Enum);
            }
            else if (isInputInRelativeUnits)
            {
                //has to be set to the end individually
                binderOrWhiteOfNewRecipe = null;
            }
            else
            {
                amountOfNewSample = solidRecipeOfNewSample.GetAmount(AmountTypeEnum.Weight);
            }

            // The strict comparison keeps the first of equal amounts and never chooses a solid
            // with amount 0.
            if (amountOfNewSample > highestAmountOfSolidsOfNewSample)
            {
                binderOrWhiteOfNewRecipe = solidRecipeOfNewSample;
                highestAmountOfSolidsOfNewSample = amountOfNewSample;
            }
        }

        // The partial formulation built here is reused after the calculation for the batch
        // computation, so colorant set and coating type must match the sample.
        var partialFormulation = formulationService.CreatePartialFormulation(colorantSet, manualRecipeInput.CalculationParameters.CoatingTypeEnum);

        // Ink sets and absolute input both compute solids through the formulation service;
        // relative input instead scales the existing solid recipe of the sample.
        if (colorantSet.IsInkIndustry())
        {
            formulationService.CalculateSolids(partialFormulation, new[] { toBeCalculated }, manualRecipeInput.FormulationParameters, manualRecipeInput.CalculationParameters.Volumetric);
        }
        else if (isInputInRelativeUnits)
        {
            sampleService.ScaleSolidRecipe(toBeCalculated);
        }
        else
        {
            formulationService.CalculateSolids(partialFormulation, new[] { toBeCalculated }, manualRecipeInput.FormulationParameters, manualRecipeInput.CalculationParameters.Volumetric);
        }

        // This holds the same instance as manualRecipeInput.CombinatoricsParameters, so the
        // ManuallyChanged flag set below is visible through it; it is put back onto the result in
        // manual calculation mode.
        var combinatoricsParametersCopy = manualRecipeInput.CombinatoricsParameters;
        // Fresh combinatorics parameters are built from the copied colorant set and visibilities,
        // filled from the computed sample, and given the ingredient order of the original
        // parameters.
        var newCombinatoricsParameters = combinatoricsParametersFactory.Create(colorantSet, visibilities);
        newCombinatoricsParameters.InitWithRecipe(volumetricGravimetricService, combiParamIngredientFactory, colorantSet.GetIndustryOrDefault(), toBeCalculated, volumetric);
        newCombinatoricsParameters.TakeOverIngredientSequence(manualRecipeInput.CombinatoricsParameters);

        // MaxDeltaE is set on the input parameters before the factory creates
        // calculationParameters from them, so this step must stay ahead of the Create call.
        manualRecipeInput.CalculationParameters.MaxDeltaE = 1000.0;
        var calculationParameters = calculationParametersFactory.Create(manualRecipeInput.CalculationParameters);
        var expertSystemParameters = expertSystemParametersFactory.Create(manualRecipeInput.ExpertSystemParameters);

        // "&&" binds tighter than "||": the result is true for COMPLETE, or for CORRECTION
        // together with the CORRECT_RECIPE wizard mode.
        bool isWizard = mode == MANUAL_RECIPE_CALC_MODE.COMPLETE || mode == MANUAL_RECIPE_CALC_MODE.CORRECTION &&
            recipeWizardMode == RECIPE_WIZARD_MODE.CORRECT_RECIPE;
        var sampleListForCorrection = new List<Sample>();
        if (isWizard)
        {
            // In the wizard path the target's solid recipes are cleared before the physical
            // samples for correction are built from the recipe as an intermediate result.
            targetCorrected.SolidRecipes.ClearIKnowWhatIAmDoing();
            sampleListForCorrection.AddRange(recipeCorrector.CreatePhysicalSampleForCorrection(recipeCalcHelper.ToIntermediateResult(recipe, spectrumCondition), colorantSet, formulationParameters, calculationParameters));
        }

        // Values are copied from the standard into the target first and the offset is applied
        // afterwards, so the offset works on the copied values.
        recipeCalcHelper.CopyValuesToTarget(targetCorrected, standard, manualRecipeInput.CalculationParameters);
        recipeCalcHelper.ApplyOffsetToTarget(targetCorrected, manualRecipeInput.CalculationParameters);

        manualRecipeInput.CombinatoricsParameters.ManuallyChanged = true;

        List<IntermediateResult> response;

        if (isWizard)
        {
            // The correction is calculated from the physical samples, both substrates, standard
            // and corrected target; the boolean says whether this is a CORRECTION.
            response = recipeCorrector.CalculateCorrectionRecipe2(sampleListForCorrection, physicalSampleBacking, standard, targetCorrected, colorantSet, backing, manualRecipeInput, calculationParameters, formulationParameters, newCombinatoricsParameters, expertSystemParameters, mode == MANUAL_RECIPE_CALC_MODE.CORRECTION, hasPermissionForBatchCorrectionAbsolute, cancellationToken);
            // An empty response is returned at once because every step below reads response[0].
            if (response.Count == 0)
            {
                log.Warn("Could not find a correction. We keep the old result.");
                return response;
            }
        }
        else
        {
            // The non-wizard path passes false for isInkMatch, so CalculateManualRecipe always
            // runs the engine here.
            response = CalculateManualRecipe(manualRecipeInput, targetCorrected, backing, standard, calculationParameters, newCombinatoricsParameters, formulationParameters, expertSystemParameters, mode, colorantSet, concentrationFactors, visibilities, false, cancellationToken);
        }

        //take over fixed values
        foreach (var predictedSolidRecipe in response[0].Recipe.PredictedSample.SolidRecipes)
        {
            // Solid recipes are matched by IngredientOid; each predicted solid takes the fixed
            // flags of the matching input solid, and the last match wins if an ingredient appears
            // twice.
            foreach (var sampleDtoSolidRecipeDto in toBeCalculated.SolidRecipes)
            {
                if (sampleDtoSolidRecipeDto.IngredientOid == predictedSolidRecipe.IngredientOid)
                {
                    predictedSolidRecipe.FixFormulationConcentration = sampleDtoSolidRecipeDto.FixFormulationConcentration;
                    predictedSolidRecipe.IsFixed = sampleDtoSolidRecipeDto.IsFixed;
                }
            }
        }

        // Normal results get a full batch; batch corrections get a batch addition relative to
        // sampleListForCorrection, which is filled only in the wizard path, and the formulation
        // amounts are then reset from the predicted sample's binder, white, ink and concentration
        // sums.
        if (response[0].Recipe.FormulationParameters.IsNotABatchCorrection())
        {
            formulationService.CalculateBatch(partialFormulation, new[] { response[0].Recipe.PredictedSample }, response[0].Recipe.FormulationParameters, response[0].Recipe.CalculationParameters.Volumetric);
        }
        else
        {
            formulationService.CalculateBatchAddition(partialFormulation, sampleListForCorrection, response[0].Recipe.PredictedSample, response[0].Recipe.FormulationParameters);
            var sample = response[0].Recipe.PredictedSample;
            response[0].Recipe.FormulationParameters.SetAmountBasedOnSolidRecipe(sample.GetBinderAndWhiteAmount(AmountTypeEnum.Weight), sample.GetBinderAmount(AmountTypeEnum.Weight), sample.GetSumOfFormulationConcentration(), sample.GetInksAmount(AmountTypeEnum.Weight));
        }

        response[0].Recipe.PredictedSample.ManuallyChangedRecipe = response[0].Recipe.FormulationParameters.ManuallyChanged;

        // In manual calculation mode the result keeps the original combinatorics parameters
        // instead of those built for the calculation.
        if (manualRecipeMode == MANUAL_RECIPE_INPUT_MODE.MANUAL_CALCULATION)
        {
            response[0].Recipe.CombinatoricsParameters = combinatoricsParametersCopy;
        }

        // Rescaling runs only when a fixed solid was chosen above and input is in absolute units.
        if (binderOrWhiteOfNewRecipe != null && !isInputInRelativeUnits)
        {
            SolidRecipe predictedSolidRecipe = null;

            // After the loop predictedSolidRecipe is the solid with the chosen IngredientOid, or
            // null when none matches, because the loop resets it after each miss.
            foreach (var sampleDtoSolidRecipeDto in response[0].Recipe.PredictedSample.SolidRecipes)
            {
                predictedSolidRecipe = sampleDtoSolidRecipeDto;
                if (predictedSolidRecipe.IngredientOid == binderOrWhiteOfNewRecipe.IngredientOid)
                {
                    break;
                }
                predictedSolidRecipe = null;
            }

            if (predictedSolidRecipe != null)
            {
                // Nullable flags are restored as plain booleans, with null becoming false.
                predictedSolidRecipe.IsFixed = binderOrWhiteOfNewRecipe.IsFixed.HasValue && binderOrWhiteOfNewRecipe.IsFixed.Value;
                predictedSolidRecipe.FixFormulationConcentration = binderOrWhiteOfNewRecipe.FixFormulationConcentration.HasValue && binderOrWhiteOfNewRecipe.FixFormulationConcentration.Value;

                double amountOfPredictedSample;
                // The amount is read in the same unit used when the solid was chosen, so the ratio
                // compares like with like.
                if (manualRecipeInput.ColorantSet.IsInkIndustry())
                {
                    var amountType = AmountType.GetAmountTypeFromInkDisplayType(InkDisplayTypeSafe.FromEnumOrDefault(response[0].Recipe.FormulationParameters.InkDisplayType).EnumType);
                    amountOfPredictedSample = predictedSolidRecipe.GetAmount(amountType.Enum);
                }
                else
                {
                    amountOfPredictedSample = predictedSolidRecipe.GetAmount(AmountTypeEnum.Weight);
                }

                // The factor makes the fixed solid keep its entered amount: entered 60, predicted
                // 30 gives factor 2, so a volume of 5 becomes 10; a predicted amount of 0 leaves
                // the factor at 1.
                var factor = 1.0;
                if (amountOfPredictedSample > 0)
                {
                    factor = highestAmountOfSolidsOfNewSample / amountOfPredictedSample;
                }

                response[0].Recipe.FormulationParameters.Volume = response[0].Recipe.FormulationParameters.Volume * factor;
                response[0].Recipe.FormulationParameters.Weight = response[0].Recipe.FormulationParameters.Weight * factor;
                response[0].Recipe.FormulationParameters.MasterBatchProduction = response[0].Recipe.FormulationParameters.MasterBatchProduction * factor;
            }
        }

        //copy Formulation Concentration to predicted sample solid recipe
        response[0].Recipe.PredictedSample.CopySomeFieldsToSolidRecipe(colorantSet, concentrationFactors, log);
        // The final flag comes from the new combinatorics parameters and replaces the one taken
        // from the formulation parameters earlier.
        response[0].Recipe.PredictedSample.ManuallyChangedRecipe = newCombinatoricsParameters.ManuallyChanged;
        return response;
    }


    /// <summary>
    /// Predicts a recipe for a single result: the standard is built from its predicted sample, a
    /// target is derived from that standard with the result as template, and the result's own
    /// parameter sets are passed on in CORRECTION mode, which sets precision 0 and so skips the
    /// contrast comparison.
    /// </summary>
    public List<IntermediateResult> PredictRecipe(
    Result manualRecipeInput,
        ColorantSet colorantSet,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IReadOnlyList<Ingredient_UserGroup_Price> visibilities,
        Substrate substrate,
        ColorantSet exposedColorantSet1,
        ColorantSet exposedColorantSet2,
        bool isInkMatch,
        CancellationToken cancellationToken)
    {
        var colorantSetCopy = colorantSetFactory.Copy(colorantSet);

        var standard = standardFactory.Create(manualRecipeInput.PredictedSample);
        var target = recipeCalcHelper.CreateTargetFromStandardAndTemplate(standard, manualRecipeInput, colorantSetCopy);

        return CalculateManualRecipe(manualRecipeInput, target, manualRecipeInput.TargetSample.Substrate, manualRecipeInput.StandardSample, manualRecipeInput.CalculationParameters, manualRecipeInput.CombinatoricsParameters, manualRecipeInput.FormulationParameters, manualRecipeInput.ExpertSystemParameters, MANUAL_RECIPE_CALC_MODE.CORRECTION, colorantSetCopy, concentrationFactors, visibilities, isInkMatch, cancellationToken);
    }

    /// <summary>
    /// Runs one engine calculation: prepares the corrected target, chooses a spectrum condition,
    /// builds substrate, pigment, light and target objects, calls the engine, and for
    /// transmission-over-black measurements compares runs with and without contrast optimization
    /// before converting the result back.
    /// </summary>
    private List<IntermediateResult> CalculateManualRecipe(
        Result manualRecipeInput,
        Standard toBeCalculated,
        Substrate backing,
        Standard standard,
        CalculationParameters calculationParametersRow,
        CombinatoricsParameters combinatoricsParameters,
        FormulationParameters formulationParameters,
        ExpertSystemParameters expertSystemParameters,
        MANUAL_RECIPE_CALC_MODE mode,
        ColorantSet colorantSet,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IReadOnlyList<Ingredient_UserGroup_Price> visibilities,
        bool isInkMatch,
        CancellationToken cancellationToken)
    {
        // Ink matches skip the engine and return the input result wrapped in a single intermediate
        // result.
        if (isInkMatch)
        {
            return new List<IntermediateResult> { new() { Recipe = manualRecipeInput } };
        }

        var target = recipeCalcHelper.GetTargetCorrected(calculationParametersRow, toBeCalculated);

        var scientificEngineModel = calculationParametersRow.ScientificEngineModel;
        var volumetric = calculationParametersRow.Volumetric;

        var textWarning = new KeyValuePairs();

        // The colorant set must be set on the combinatorics parameters before the in-calculation
        // flags are taken from the target, since the flags refer to its ingredients.
        combinatoricsParameters.SetColorantSet(combiParamIngredientFactory, combiParamIngredientGroupFactory, colorantSet, visibilities);
        combinatoricsParameters.InitInCalculationFlagsFromRecipe(target);

        cancellationToken.ThrowIfCancellationRequested();

        // An empty colorant set only logs a warning; the calculation still goes on.
        if (colorantSet.ColorantSetIngredient.Count == 0)
        {
            log.Warn("No Colorants for this recipe calculation!");
        }

        // A null geometry is passed on as an empty string.
        var geometry = calculationParametersRow.Geometry ?? "";

        SpectrumCondition se3SpectrumCondition;
        // If choosing a spectrum condition throws for any reason, the model falls back to TENFLUX
        // in both the local value and the calculation parameters, a warning is stored, and the
        // lookup is retried; an exception from the retry propagates.
        try
        {
            se3SpectrumCondition = spectrumConditionHelper.GetBestSpectrumCondition(target, colorantSet, scientificEngineModel, volumetric, geometry);
        }
        catch (Exception)
        {
            scientificEngineModel = ScientificEngineModel.TENFLUX;
            calculationParametersRow.SetScientificEngineModel(ScientificEngineModel.TENFLUX);
            textWarning.Put("COMBINATORICS_WARNING_1_NO_MULTI_FLUX_OPTICAL_DATA_AVAILABLE", LiteralsResx.WARNING, LiteralsResx.NO_MULTI_FLUX_OPTICAL_DATA_AVAILABLE);
            se3SpectrumCondition = spectrumConditionHelper.GetBestSpectrumCondition(target, colorantSet, scientificEngineModel, volumetric, geometry);
        }

        // The target is converted to the chosen spectrum condition before the substrate and target
        // objects are built from it.
        sampleService.Convert(target, se3SpectrumCondition);

        // Exactly one substrate is sent; measSubs[0] is read later for the measurement type.
        var measSubs = new List<ColibriMeasuredSubstrateDto>
        {
            poco2SeSubstrateWrapper.GetSubstrateDto(backing, se3SpectrumCondition)
        };

        var selratiaPigmentDtoList = poco2SePigmentWrapper.GetPigmentsForCombinatorics(colorantSet, expertSystemParameters, combinatoricsParameters, formulationParameters, scientificEngineModel, volumetric, RECIPE_WIZARD_MODE.RECIPE, se3SpectrumCondition);

        try
        {
            // When a model other than TENFLUX is used, every pigment must carry that model; at the
            // first mismatch the model switches to TENFLUX, pigments are fetched again, and the
            // throw only leads to the catch that stores the warning.
            if (scientificEngineModel != ScientificEngineModel.TENFLUX)
            {
                foreach (var selratiaPigmentDto in selratiaPigmentDtoList)
                {
                    if (selratiaPigmentDto.PigmentDto.config.model != scientificEngineModel.ToPredictionModelDto())
                    {
                        scientificEngineModel = ScientificEngineModel.TENFLUX;
                        calculationParametersRow.SetScientificEngineModel(ScientificEngineModel.TENFLUX);
                        selratiaPigmentDtoList = poco2SePigmentWrapper.GetPigmentsForCombinatorics(colorantSet, expertSystemParameters, combinatoricsParameters, formulationParameters, scientificEngineModel, volumetric, RECIPE_WIZARD_MODE.RECIPE, se3SpectrumCondition);
                        throw new Exception("16 flux data not found!");
                    }
                }
            }
        }
        catch
        {
            textWarning.Put("COMBINATORICS_WARNING_1_NO_MULTI_FLUX_OPTICAL_DATA_AVAILABLE", LiteralsResx.WARNING, LiteralsResx.NO_MULTI_FLUX_OPTICAL_DATA_AVAILABLE);
        }

        var targetForCalc = poco2SeProbeWrapper.GetSampleDtoForCorrection(target, combinatoricsParameters, selratiaPigmentDtoList.ToPigmentOids(), se3SpectrumCondition, formulationParameters, calculationParametersRow, false, colorantSet.GetSubIndustryOrDefault().HasOpticalContact);

        // No measured physical samples are sent for this calculation.
        var measSamples = new List<ColibriPhysicalSampleDto>();
        // Without a value count in the spectrum condition, 31 values are assumed for the light
        // data.
        var spectrum = se3SpectrumCondition.ValuesCount ?? 31;

        var selratiaLights = poco2SeLightWrapper.DomainLight2SeLightDto(calculationParametersRow.Lights.ToList(), spectrum, se3SpectrumCondition.GetBandpassCorrectedState());
        var expertKeys = expertSystemParameters.GetExpertKeys();

        // CORRECTION mode uses precision 0, other modes 20; only a positive precision enables the
        // contrast comparison below.
        var precision = mode == MANUAL_RECIPE_CALC_MODE.CORRECTION ? 0 : 20;

        cancellationToken.ThrowIfCancellationRequested();

        var response = calc.Recipe(new RecipeSeRequest(targetForCalc, measSamples, selratiaPigmentDtoList, measSubs, selratiaLights, scientificEngineModel.ToPredictionModelDto(), expertKeys, precision));
        var result = response.Result;

        // On an engine error the message is replaced when the first pigment has a binder
        // concentration below 1e-6, otherwise the engine's error text is used; either way an
        // ApplicationException ends the calculation.
        if (result.is_error)
        {
            var errorText = string.Empty;
            var pigmentForTestOnBinderRatioZero = selratiaPigmentDtoList.FirstOrDefault();
            if (pigmentForTestOnBinderRatioZero != null && pigmentForTestOnBinderRatioZero.PigmentDto.formulation_parameter.binder_concentration < 1.0e-06)
            {
                errorText = "Binder concentration in first ingredient is 0 but should be positive";
            }
            else
            {
                errorText = "error message:" + result.error.error_message;
            }
            throw new ApplicationException(errorText);
        }
        var calcResult = result.result;

        // The target object is replaced by one updated with the calculation result, and the return
        // code and iteration count are checked by SeRcAnalysis.
        targetForCalc = targetForCalc.GetTargetSampleDto(calcResult);
        var returnCodeText = result.diagnostics.return_code;
        var outerIteration = result.diagnostics.iterations;
        SeRcAnalysis.AnalyzeCalcRecipeRc(returnCodeText, outerIteration);

        // calculate with and without contrast optimization, choose the better. This is only for measurements which include black background. Then the contrast optimization will try to avoid the influence of the black background. But if it doesn't work, we use the one without CO
        if (precision > 0 && measSubs[0].MeasuredSubstrateDto.measurement_type == MeasurementType.MEASURE_TRANS_OVER_BLACK)
        {
            // The second run is made only if contrast optimization was on in the first run.
            if (targetForCalc.TargetSampleDto.is_contrast_optimization_disabled == false)
            {
                // The copy gets optimization switched off, so the first run's target stays
                // unchanged for the comparison.
                var copy = new ColibriTargetSampleDto(targetForCalc);

                // deactivate CO
                copy.TargetSampleDto.is_contrast_optimization_disabled = true;

                // recalc

                response = calc.Recipe(new RecipeSeRequest(copy, measSamples, selratiaPigmentDtoList, measSubs, selratiaLights, scientificEngineModel.ToPredictionModelDto(), expertKeys, precision));
                result = response.Result;
                // An error in the second run also ends the calculation, even though the first run
                // succeeded.
                if (result.is_error)
                {
                    throw new ApplicationException("error message:" + result.error.error_message);
                }

                returnCodeText = result.diagnostics.return_code;
                outerIteration = result.diagnostics.iterations;
                SeRcAnalysis.AnalyzeCalcRecipeRc(returnCodeText, outerIteration);

                var calcResult2 = result.result;

                // Each run is scored as delta_w[3] plus the contrast mismatch divided by 5; the
                // lower score wins and ties keep the optimized run.
                var delta = calcResult2.delta_w[3];
                var penalty = Math.Abs(calcResult2.contrast_fit - copy.TargetSampleDto.contrast) / 5.0;
                var qualityBestCase = delta + penalty;

                delta = calcResult.delta_w[3];
                penalty = Math.Abs(calcResult.contrast_fit - targetForCalc.TargetSampleDto.contrast) / 5.0;
                var quality = delta + penalty;

                // For example, an optimized run with delta 0.9 and contrast mismatch 1.0 scores
                // 1.1, an unoptimized run with delta 0.7 and mismatch 1.5 scores 1.0, so the
                // unoptimized target and result are taken.
                if (qualityBestCase < quality)
                {
                    targetForCalc = copy.GetTargetSampleDto(calcResult2);
                    calcResult = calcResult2;
                }
            }
        }

        // In CORRECTION mode a warning is added when every in-calculation row also has a fixed
        // concentration.
        if (combinatoricsParameters.DoAllInCalculationRowsAlsoHaveFixedConcentrations() && mode == MANUAL_RECIPE_CALC_MODE.CORRECTION)
        {
            textWarning.Put("ALLFIXED_WARNING", LiteralsResx.WARNING, LiteralsResx.ALL_INGREDIENTS_ARE_FIXED);
        }

        // The engine output, target, substrate, pigments, lights and parameters are converted back
        // into intermediate results of matching type Manual.
        var convertBackResult = convertBackFromSe.ConvertToWysiwygRecipeAndFillPocos(se3SpectrumCondition, new List<ColibriTargetSampleDto> { targetForCalc }, new List<PredictedSampleDto>() { calcResult }, measSubs, calculationParametersRow, targetForCalc, null, formulationParameters, selratiaPigmentDtoList, combinatoricsParameters, standard, target, false, selratiaLights, expertKeys, colorantSet, manualRecipeInput, RecipeCorrector.SequentialGroupDummy.Create(), concentrationFactors, MatchingType.Manual);

        // Warnings gathered during the calculation are stored, serialized, only on the first
        // result.
        convertBackResult[0].Recipe.PredictedSample.SeWarning = textWarning.ToSerialString();

        return convertBackResult;
    }
}
