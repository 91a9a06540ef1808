/*
 * Turns scientific-engine predictions back into intermediate matching results, and handles the
 * case where a batch calculation reports binder below its critical content.
 * ConvertToWysiwygRecipeAndFillPocos converts each predicted sample to gravimetric form and wraps
 * it through the matching-result and intermediate-result factories. For partial formulations it
 * then runs a second pass: batch and solids are recalculated, the solid concentrations go into the
 * target DTOs, the engine's recipe call is repeated and the conversion runs again.
 * CheckAndHandleNegativeBinderCase chains the engine's batch, solids and recipe calls on one
 * target and records or clears a binder warning on the sample row. Every engine call is awaited
 * synchronously through Result.
 */
using ColormatchTemplateV2 = Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using System.Diagnostics.CodeAnalysis;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Extensions;
using Selratia.Domain;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.ScientificEngine.Abstractions;
using Factories = Selratia.Computation.Matching.Factories;

namespace Selratia.Computation.Matching.Calculation;

/// <summary>
/// Both public operations share the constructor-injected engine client, services, logger and
/// factories, all held read-only.
/// </summary>
[SuppressMessage("Minor Code Smell", "S107:Methods should not have too many parameters",
    Justification = "constructor injection")]
public class ConvertBackFromSe : IConvertBackFromSe
{
    private readonly Factories::IntermediateResultFactory intermediateResultFactory;
    private readonly IFormulationService formulationService;
    private readonly IVolumetricGravimetricService volumetricGravimetricService;
    private readonly IColibriLoggerSingleton logger;
    /// <summary>
    /// Engine client whose Recipe, Batch and Solids calls return tasks; this class blocks on each
    /// of them through Result.
    /// </summary>
    private readonly CalcSe.ISelratiaCalc calc;
    private readonly Factories::PredictedSampleFactory predictedSampleFactory;
    private readonly Factories::MatchingResultFactory matchingResultFactory;

    /// <summary>
    /// Key for the binder warning in the sample row's serialized SeWarning pairs; every binder
    /// check deletes it and may add it again.
    /// </summary>
    private const string BinderSetToZero = "BINDER_SET_TO_ZERO";

    public ConvertBackFromSe(IFormulationService formulationService,
        IVolumetricGravimetricService volumetricGravimetricService, IColibriLoggerSingleton logger,
        Factories::IntermediateResultFactory intermediateResultFactory, CalcSe.ISelratiaCalc calc,
        Factories::PredictedSampleFactory predictedSampleFactory,
        Factories::MatchingResultFactory matchingResultFactory)
    {
        this.formulationService = formulationService;
        this.volumetricGravimetricService = volumetricGravimetricService;
        this.logger = logger;
        this.intermediateResultFactory = intermediateResultFactory;
        this.calc = calc;
        this.predictedSampleFactory = predictedSampleFactory;
        this.matchingResultFactory = matchingResultFactory;
    }

    /// <summary>
    /// Only backing[0] is used for the result conversion, while the engine's recipe call gets the
    /// whole backing list, so the list must hold at least one substrate. Results are matched to
    /// targetSampleDtos and predictedSampleDtos by index, and for partial formulations both lists
    /// are overwritten in place.
    /// </summary>
    public List<IntermediateResult> ConvertToWysiwygRecipeAndFillPocos(
        SpectrumCondition bestFitSpectrumConditions,
        IList<ColibriTargetSampleDto> targetSampleDtos,
        IList<PredictedSampleDto> predictedSampleDtos,
        List<ColibriMeasuredSubstrateDto> backing,
        CalculationParameters calculationParams,
        ColibriTargetSampleDto targetProbe,
        List<ColibriPhysicalSampleDto>? physicalSampleDtos,
        FormulationParameters formulationParameters,
        List<ColibriPigmentDto> pigments,
        CombinatoricsParameters combinatoricsParameters,
        Standard standard,
        Standard target,
        bool isBatchCalculation,
        List<LightDto> lights,
        List<ExpertKeyDto> expertKeys,
        ColorantSet colorantSet,
        Result? parallelTemplate,
        ColormatchTemplateV2.ISequentialGroupInfo? sequentialGroupInfo,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        Matching.Domain.MatchingType matchingType)
    {
        var result = RecipesToSamplePoco(bestFitSpectrumConditions, predictedSampleDtos,
            backing[0], calculationParams, targetProbe, physicalSampleDtos, formulationParameters,
            pigments, combinatoricsParameters, standard, target, isBatchCalculation, colorantSet,
            parallelTemplate, sequentialGroupInfo, concentrationFactors, matchingType);

        // Any formulation type other than partial formulation returns the first-pass results
        // unchanged.
        if (formulationParameters.FormulationType != FORMULATION_TYPE.PARTIAL_FORMULATION)
            return result;

        var partialFormulation = formulationService.CreatePartialFormulation(colorantSet,
            calculationParams.CoatingTypeEnum);

        // Batch amounts are calculated before solids on the same results, and both use the partial
        // formulation built from the colorant set and coating type.
        formulationService.CalculateBatch(partialFormulation, result,
            formulationParameters, calculationParams.Volumetric);
        formulationService.CalculateSolids(partialFormulation, result,
            formulationParameters, calculationParams.Volumetric);

        for (var i = 0; i < result.Count; i++)
        {
            // Solid recipe j is written to conc[j], so the target's concentration array needs at
            // least as many slots as there are solid recipes.
            var solidRecipes = result[i].Recipe.PredictedSample.SolidRecipes.ToArray();
            for (var j = 0; j < solidRecipes.Length; j++)
            {
                // A missing concentration or volumetric content becomes NaN rather than zero. For
                // example, content 0.25 and concentration 12 write 0.25 when Volumetric is true
                // and 12 when it is false.
                var volumetricAmount = solidRecipes[j].Concentration ?? double.NaN;
                var volumetricContent = solidRecipes[j].VolumetricContent ?? double.NaN;
                targetSampleDtos[i].TargetSampleDto.conc[j] = (calculationParams.Volumetric)
                    ? volumetricContent : volumetricAmount;
            }

            // The engine re-predicts the sample from the updated concentrations. An engine error
            // aborts the whole conversion, and entries at lower indices stay already overwritten.
            var resultDto = calc.Recipe(new RecipeSeRequest(targetSampleDtos[i],
                physicalSampleDtos, pigments, backing, lights,
                calculationParams.ScientificEngineModel.ToPredictionModelDto(), expertKeys, 0)).Result;
            if (resultDto.is_error)
            {
                throw new ApplicationException("error message:" + resultDto.error.error_message);
            }

            // The target DTO is rebuilt from the new prediction, so the second conversion below
            // works on recalculated samples.
            predictedSampleDtos[i] = resultDto.result!;
            targetSampleDtos[i] =
                targetSampleDtos[i].GetTargetSampleDto(predictedSampleDtos[i]);
        }

        return RecipesToSamplePoco(bestFitSpectrumConditions, predictedSampleDtos,
            backing[0], calculationParams, targetProbe, physicalSampleDtos, formulationParameters,
            pigments, combinatoricsParameters, standard, target, isBatchCalculation, colorantSet,
            parallelTemplate, sequentialGroupInfo, concentrationFactors, matchingType);
    }

    private List<IntermediateResult> RecipesToSamplePoco(
        SpectrumCondition bestFitSpectrumCondition,
        IList<PredictedSampleDto> predictedSampleDtos,
        ColibriMeasuredSubstrateDto backing,
        CalculationParameters calculationParams,
        ColibriTargetSampleDto targetProbe,
        List<ColibriPhysicalSampleDto>? physicalSample,
        FormulationParameters formulationParameters,
        List<ColibriPigmentDto> pigments,
        CombinatoricsParameters combinatoricsParameters,
        Standard standard,
        Standard newTarget,
        bool isBatchCalculation,
        ColorantSet colorantSet,
        Result? parallelTemplate,
        ColormatchTemplateV2.ISequentialGroupInfo? sequentialGroupInfo,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        Matching.Domain.MatchingType matchingType)
    {
        // NOTE: The null coalescing operators are added as workaround
        // for migration bug that inserted null in NHibernate mapped columns.
        // These fields are not null-table and just default value should be used if null was
        // inserted.
        // The sideEffect in TFS:71676
        newTarget.Offset_L ??= 0;
        newTarget.Offset_a ??= 0;
        newTarget.Offset_b ??= 0;
        newTarget.Offset_C ??= 0;
        newTarget.Offset_h ??= 0;

        // Holds one intermediate result per predicted sample, in the same order.
        var intermediateResults = new List<IntermediateResult>(predictedSampleDtos.Count);
        // The geometry is checked before any sample is converted, so a multi-angle condition
        // throws before the prediction list is touched.
        ValidateGeometryType(bestFitSpectrumCondition);

        // Every result gets the largest ingredient count across all predictions, not its own
        // sample's count.
        var maxNumberOfSampleIngredients = predictedSampleDtos.Max(s => s.pigs);
        for (var tollwoodResultIndex = 0;
            tollwoodResultIndex < predictedSampleDtos.Count;
            tollwoodResultIndex++)
        {
            // Each prediction is converted to gravimetric form and written back into the caller's
            // list, so the caller sees the converted samples afterwards.
            predictedSampleDtos[tollwoodResultIndex] = ((VolumetricGravimetricService)volumetricGravimetricService).
                GetPredictedSampleDtoInGravimetric(
                    predictedSampleDtos[tollwoodResultIndex], pigments, calculationParams.Volumetric);

            var result = matchingResultFactory.Create(predictedSampleDtos[tollwoodResultIndex],
                targetProbe, backing, pigments,
                physicalSample?.ElementAtOrDefault(tollwoodResultIndex),
                combinatoricsParameters, matchingType);

            intermediateResults.Add(intermediateResultFactory.CreateIntermediateResult(result,
                bestFitSpectrumCondition, calculationParams, formulationParameters, standard,
                newTarget, isBatchCalculation, colorantSet, parallelTemplate, sequentialGroupInfo,
                concentrationFactors, tollwoodResultIndex, maxNumberOfSampleIngredients));
        }

        return intermediateResults;
    }

    /// <summary>
    /// Accepts only geometries with exactly one angle; any other count, such as two angles, throws
    /// ApplicationException.
    /// </summary>
    private static void ValidateGeometryType(SpectrumCondition spectrumCondition)
    {
        var geomType = Selratia.Spectrometer.Abstractions.Constants.GeometryType.GetGeometryType(spectrumCondition.Geometry);
        if (geomType.NumberOfAngles != 1)
        {
            throw new ApplicationException("Multi angle is not supported!");
        }
    }

    /// <summary>
    /// Returns true only when the batch call reports return code 2 or 3. In that case the target's
    /// formulation and concentrations change in place, the warning is stored on sampleRow and the
    /// solid recipe is filled from a fresh prediction. Any other code stores the warning string
    /// with the binder entry removed and returns false.
    /// </summary>
    public bool CheckAndHandleNegativeBinderCase(
        ColibriMeasuredSubstrateDto unterlage,
        ColibriTargetSampleDto targetSampleDto,
        List<ColibriPigmentDto> pigments,
        List<ExpertKeyDto> expertKeys,
        List<LightDto> lights,
        CalculationParameters calculationParameters,
        FormulationParameters formulationParams,
        CombinatoricsParameters combinatoricsParameters,
        ColorantSet colorantSet,
        Sample sampleRow,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        Matching.Domain.MatchingType matchingType)
    {
        var unterlagen = new List<ColibriMeasuredSubstrateDto> { unterlage };
        // The master batch dosage replaces the default of 100 only for batch-from-binder or mixing
        // formulations with a positive value. For example, MIXING with 40 gives 40, while a null,
        // zero or negative dosage keeps 100.
        double dosage = 100;

        if (formulationParams != null &&
            (formulationParams.FormulationType == FORMULATION_TYPE.BATCH_FROM_BINDER_AND_PIGMENTS ||
             formulationParams.FormulationType == FORMULATION_TYPE.MIXING) &&
            formulationParams.MasterBatchDosage is > 0)
        {
            dosage = (double)formulationParams.MasterBatchDosage;
        }

        // The with expression assigns a copy of the formulation carrying the chosen dosage, a
        // batch amount of 100 and weight-based units, and the batch call reads that copy.
        targetSampleDto.TargetSampleDto.formulation = targetSampleDto.TargetSampleDto.formulation with { dosage = dosage, batch_amount = 100, by_volume = false };

        var batchResultDto = calc.Batch(new BatchSeRequest(targetSampleDto.ToBatchInputDto(),
            pigments.ExtractFormulationParameters())).Result;

        if (batchResultDto.is_error)
        {
            throw new ApplicationException("error message:" + batchResultDto.error.error_message);
        }

        var result = batchResultDto.result;
        // Only this return code decides the branch; result is read later for the paste and, in
        // case 3, for the dosage.
        var returnCode = batchResultDto.diagnostics.return_code;

        var physicalSampleDtos = new List<ColibriPhysicalSampleDto>();
        // Only the binder key is deleted below, so other warning entries in the parsed string are
        // kept.
        var serial = KeyValuePairs.FromSerialString(sampleRow.SeWarning);
        // Any earlier binder warning is removed first, so a rerun with no binder issue leaves no
        // stale entry. The removal is saved in every case below.
        serial.Delete(BinderSetToZero);

        // NOTE: These steps have to imitate going from TargetProbeDTO to predicted recipe via recipe call
        switch (returnCode)
        {
            case 2: // Binder below critical binder content > warning
                serial.Put(BinderSetToZero, LiteralsResx.FORMULATION, LiteralsResx.BINDER_SET_TO_ZERO);
                // The dosage stays as chosen above; only the warning category differs from case 3.
                targetSampleDto.TargetSampleDto.formulation = targetSampleDto.TargetSampleDto.formulation with { dosage = dosage };
                break;
            case 3: // Binder below critical binder content and dosage exceeded 100% > warning
                serial.Put(BinderSetToZero, LiteralsResx.WARNING, LiteralsResx.BINDER_SET_TO_ZERO);
                // The dosage reported by the batch call is capped at 100: 120 becomes 100, while
                // 80 stays 80.
                targetSampleDto.TargetSampleDto.formulation = targetSampleDto.TargetSampleDto.formulation with { dosage = Math.Min(result.dosage, 100) };
                break;
            default: // No appropriate error code
                // On this path the target DTO keeps the formulation set before the batch call, and
                // no solids or recipe call is made.
                sampleRow.SeWarning = serial.ToSerialString();
                return false;
        }

        sampleRow.SeWarning = serial.ToSerialString();

        // Solids are computed from the paste returned by the batch call, and their concentrations
        // replace the target's conc array.
        var solidsDto = calc.Solids(new SolidsSeRequest(
            targetSampleDto.ToSolidsInputDto(result.paste),
            pigments.ExtractFormulationParameters())).Result;

        if (solidsDto.is_error)
        {
            throw new ApplicationException("error message:" + solidsDto.error.error_message);
        }

        // Verschneiden von Formulierung, Batch and Sonstiges to a whole formulation
        targetSampleDto.TargetSampleDto.conc = solidsDto.result.concentration;

        // An empty physical-sample list is passed, so no physical sample enters this prediction.
        var predDto = calc.Recipe(
            new RecipeSeRequest(targetSampleDto, physicalSampleDtos, pigments,
                unterlagen, lights, calculationParameters.ScientificEngineModel.ToPredictionModelDto(),
                expertKeys, 0)
        ).Result;

        // An engine error is logged and its return code analysed with -1 iterations; after that
        // the diagnostics return code is analysed as well.
        if (predDto.is_error)
        {
            logger.ErrorFormat("A SE error: {0}", predDto.error.error_message);
            SeRcAnalysis.AnalyzeCalcRecipeRc(predDto.error.GetReturnCode(), -1);
        }

        SeRcAnalysis.AnalyzeCalcRecipeRc(predDto.diagnostics.return_code,
            predDto.diagnostics.iterations);

        // The matching result is built from the gravimetric prediction with no physical sample.
        // Its solid recipe is written to sampleRow, and the matching result itself is not
        // returned.
        var result2 = matchingResultFactory.Create(((VolumetricGravimetricService)volumetricGravimetricService).GetPredictedSampleDtoInGravimetric(predDto.result,
            pigments, calculationParameters.Volumetric), targetSampleDto, unterlage, pigments, null, combinatoricsParameters, matchingType);
        predictedSampleFactory.FillSolidRecipe(result2, formulationParams, colorantSet, sampleRow, concentrationFactors, null);
        return true;
    }
}
