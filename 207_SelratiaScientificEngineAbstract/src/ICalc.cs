/*
 * Declares the engine's calculation operations. Every method returns a ResultDto whose type
 * arguments are its specific payload, ErrorDto and DiagnosticsDto. The older operations take loose
 * parameter lists, such as samples, pigments, substrates, light, prediction model and an iteration
 * cap. The later ones take a single input DTO. Four ink operations share
 * InkOpticalDataCalculationResultDto, so calculating, refining, calibrating and predicting all
 * return the same shape.
 */
using System.Collections.Generic;
using System.Threading;

namespace Selratia.ScientificEngine.Abstractions;

public interface ICalc
{
    /// <summary>
    /// OpticalDataV2 below has the same parameters and return type, so the caller selects between
    /// them only by the method it calls.
    /// </summary>
    ResultDto<List<OpticalDataPigmentResultDto>, ErrorDto, DiagnosticsDto> OpticalData(
        List<CalibrationSampleDto> calibration_samples,
        List<OpticalDataPigmentInputDto> pigments,
        List<MeasuredSubstrateDto> substrates,
        LightDto light_spec,
        PredictionModel model,
        int max_iter);

    ResultDto<List<OpticalDataPigmentResultDto>, ErrorDto, DiagnosticsDto> OpticalDataV2(
        List<CalibrationSampleDto> calibration_samples,
        List<OpticalDataPigmentInputDto> pigments,
        List<MeasuredSubstrateDto> substrates,
        LightDto light_spec,
        PredictionModel model,
        int max_iter);

    /// <summary>
    /// Predict takes the same inputs as OpticalData without max_iter and returns one
    /// CalibrationSamplePredictionResultDto instead of a per-pigment list.
    /// </summary>
    ResultDto<CalibrationSamplePredictionResultDto, ErrorDto, DiagnosticsDto> Predict(
        List<CalibrationSampleDto> calibration_samples,
        List<OpticalDataPigmentInputDto> pigments,
        List<MeasuredSubstrateDto> substrates,
        LightDto light_spec,
        PredictionModel model);

    ResultDto<OpticalDataCalculationResultDto, ErrorDto, DiagnosticsDto> AllOpticalData(
        OpticalDataCalculationInputDto optical_data_calculation_input);

    /// <summary>
    /// Batch, Solids and BatchCorrection all take pigments as PigmentFormulationParameterDto, so
    /// one list of these can be passed to all three.
    /// </summary>
    ResultDto<BatchResultDto, ErrorDto, DiagnosticsDto> Batch(
        BatchInputDto batch_input,
        List<PigmentFormulationParameterDto> pigments);

    ResultDto<SolidsResultDto, ErrorDto, DiagnosticsDto> Solids(
        SolidsInputDto solids_input,
        List<PigmentFormulationParameterDto> pigments);

    /// <summary>
    /// Combinatorics takes one substrate and a list of lights and returns a list of
    /// PredictedSampleDto. Recipe, by contrast, takes lists of both and returns a single
    /// PredictedSampleDto.
    /// </summary>
    ResultDto<List<PredictedSampleDto>, ErrorDto, DiagnosticsDto> Combinatorics(
        TargetSampleDto target,
        List<PigmentDto> pigments,
        MeasuredSubstrateDto substrate,
        List<LightDto> lights,
        PredictionModel model,
        int requested_recipes,
        List<ExpertKeyDto> keys,
        CombiListDto ingredient_combi_list);

    /// <summary>
    /// The substrates parameter here is a single MeasuredSubstrateDto, and conc and thickness are
    /// one pair of values for the whole pigment list.
    /// </summary>
    ResultDto<List<PigmentColorDto>, ErrorDto, DiagnosticsDto> PigmentColors(
        List<BasicPigmentDto> pigments,
        MeasuredSubstrateDto substrates,
        LightDto light_spec,
        PredictionModel model,
        bool has_optical_contact,
        double conc,
        double thickness);

    ResultDto<PredictedSampleDto, ErrorDto, DiagnosticsDto> Recipe(
        TargetSampleDto target_sample,
        List<PhysicalSampleDto> physical_samples,
        List<PigmentDto> pigments,
        List<MeasuredSubstrateDto> substrates,
        List<LightDto> lights,
        PredictionModel model,
        List<ExpertKeyDto> keys,
        int max_iter);

    /// <summary>
    /// optimization_mode is a plain int rather than an enum, so its accepted values are not
    /// constrained by this signature.
    /// </summary>
    ResultDto<BatchCorrectionResultDto, ErrorDto, DiagnosticsDto> BatchCorrection(
        double[] new_concentration,
        BatchInputDto current_batch,
        List<PigmentFormulationParameterDto> pigments,
        int optimization_mode);

    ResultDto<BasicPigmentDto, ErrorDto, DiagnosticsDto> RecyclingCompound(
        RecipeDto recipe,
        List<BasicPigmentDto> pigments);

    ResultDto<CorrectionResultDto, ErrorDto, DiagnosticsDto> CalculateCorrection(
        CorrectionInputDto correction_input);

    /// <summary>
    /// This is the only cancellable operation. The token defaults, so callers can omit it.
    /// </summary>
    ResultDto<CombinatoricsResultDto, ErrorDto, DiagnosticsDto> CalculateCombinatorics(
        CombinatoricsInputDto combinatorics_input, CancellationToken cancellationToken = default);

    ResultDto<RecipeCalculationResultDto, ErrorDto, DiagnosticsDto> CalculateRecipe(
        RecipeCalculationInputDto recipe_calculation_input);

    ResultDto<RecipePredictionResultDto, ErrorDto, DiagnosticsDto> PredictRecipe(
        RecipePredictionInputDto recipe_prediction_input);

    ResultDto<InkOpticalDataCalculationResultDto, ErrorDto, DiagnosticsDto> CalculateInkOpticalData(
        InkOpticalDataCalculationInputDto input);

    ResultDto<InkOpticalDataCalculationResultDto, ErrorDto, DiagnosticsDto> RefineInkOpticalData(
        InkOpticalDataRefinementInputDto input);

    ResultDto<InkOpticalDataCalculationResultDto, ErrorDto, DiagnosticsDto> CalibrateInkThicknessAndSubstrate(
        InkThicknessAndSubstrateCalibrationInputDto input);

    ResultDto<InkOpticalDataCalculationResultDto, ErrorDto, DiagnosticsDto> PredictInkCalibrationSamples(
        InkOpticalDataRefinementInputDto input);

    ResultDto<DeltaDto, ErrorDto, DiagnosticsDto> CalcDeltaE(
        CalcDeltaEInputDto input);
    /// <summary>
    /// The same result type appears in VarnishedSubstrateCalibrationResultDto.predictions.
    /// </summary>
    ResultDto<InkSubstratePredictionResultDto, ErrorDto, DiagnosticsDto> PredictInkSubstrate(
        InkSubstratePredictionInputDto input);

    ResultDto<VarnishedSubstrateCalibrationResultDto, ErrorDto, DiagnosticsDto> CalibrateVarnishedSubstrates(
        VarnishedSubstrateCalibrationInputDto input);
}
