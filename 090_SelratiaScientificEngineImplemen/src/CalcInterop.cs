/*
 * Binds managed declarations to the native engine's exported functions by entry name, all with the
 * Cdecl convention, from the library named by LibraryName. Inputs cross by value, as plain structs
 * or as CApiSpan views over several elements. Outputs come back only through the delegate types
 * declared beside these imports. Every extern returns void, so anything the caller needs must be
 * captured inside the result, error or diagnostics delegate it passes in.
 */
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Implementations.LibraryImport.CApi;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

/// <summary>
/// The native scientific engine's C API as Calc calls it. Every call is synchronous and answers
/// only through its callbacks, each of which receives a pointer to a native struct that is valid
/// only while the callback runs.
/// </summary>
internal static class CalcInterop
{
    /// <summary>
    /// libScientificEngine.so / ScientificEngine.dll; Mono maps it with a dllmap in the program's .config.
    /// </summary>
    public const string LibraryName = "ScientificEngine";

    /// <summary>
    /// Takes spans of calibration samples, pigment inputs and substrates, together with a single
    /// light and a prediction model. max_iter is passed through unchanged. The result arrives as a
    /// span of OpticalDataPigmentResult.
    /// </summary>
    [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CalcOpticalData(CApiSpan<CalibrationSample> calibration_samples, CApiSpan<OpticalDataPigmentInput> pigments, CApiSpan<MeasuredSubstrate> substrates, Light light_spec, PredictionModel model, int max_iter, OpticalDataPigmentResultSpanCallback on_result, ErrorCallback on_error, DiagnosticsCallback on_diagnostics);

    /// <summary>
    /// Has the same parameter and callback types as CalcOpticalData, and only the native entry
    /// point differs. A caller can therefore switch between the two without changing its arguments
    /// or handlers.
    /// </summary>
    [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CalcOpticalDataV2(CApiSpan<CalibrationSample> calibration_samples, CApiSpan<OpticalDataPigmentInput> pigments, CApiSpan<MeasuredSubstrate> substrates, Light light_spec, PredictionModel model, int max_iter, OpticalDataPigmentResultSpanCallback on_result, ErrorCallback on_error, DiagnosticsCallback on_diagnostics);

    /// <summary>
    /// Takes the same inputs as CalcOpticalData without max_iter. It answers with a single
    /// CalibrationSamplePredictionResult pointer rather than a span.
    /// </summary>
    [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CalcPredict(CApiSpan<CalibrationSample> calibration_samples, CApiSpan<OpticalDataPigmentInput> pigments, CApiSpan<MeasuredSubstrate> substrates, Light light_spec, PredictionModel model, CalibrationSamplePredictionResultCallback on_result, ErrorCallback on_error, DiagnosticsCallback on_diagnostics);

    /// <summary>
    /// Gathers all its inputs into one OpticalDataCalculationInput struct instead of separate
    /// spans.
    /// </summary>
    [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CalcAllOpticalData(OpticalDataCalculationInput optical_data_calculation_input, OpticalDataCalculationResultCallback on_result, ErrorCallback on_error, DiagnosticsCallback on_diagnostics);

    /// <summary>
    /// CalcBatch and CalcSolids both take a separate PigmentFormulationParameter span next to their
    /// input struct. CalcBatchCorrection below does the same.
    /// </summary>
    [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CalcBatch(BatchInput batch_input, CApiSpan<PigmentFormulationParameter> pigments, BatchResultCallback on_result, ErrorCallback on_error, DiagnosticsCallback on_diagnostics);

    [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CalcSolids(SolidsInput solids_input, CApiSpan<PigmentFormulationParameter> pigments, SolidsResultCallback on_result, ErrorCallback on_error, DiagnosticsCallback on_diagnostics);

    /// <summary>
    /// Takes several lights as a span, where the optical-data calls take one. requested_recipes is
    /// a plain int passed through. Results come back as a span of PredictedSample, unlike
    /// CalcRecipe's single PredictedSample.
    /// </summary>
    [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CalcCombinatorics(TargetSample target, CApiSpan<Pigment> pigments, MeasuredSubstrate substrate, CApiSpan<Light> lights, PredictionModel model, int requested_recipes, CApiSpan<ExpertKey> keys, CombiList ingredient_combi_list, PredictedSampleSpanCallback on_result, ErrorCallback on_error, DiagnosticsCallback on_diagnostics);

    /// <summary>
    /// has_optical_contact is declared as uint, not bool, so the flag crosses the boundary as a
    /// 32-bit integer. The substrates parameter is a single MeasuredSubstrate despite its plural
    /// name.
    /// </summary>
    [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CalcPigmentColors(CApiSpan<BasicPigment> pigments, MeasuredSubstrate substrates, Light light_spec, PredictionModel model, uint has_optical_contact, double conc, double thickness, PigmentColorSpanCallback on_result, ErrorCallback on_error, DiagnosticsCallback on_diagnostics);

    [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CalcRecipe(TargetSample target_sample, CApiSpan<PhysicalSample> physical_samples, CApiSpan<Pigment> pigments, CApiSpan<MeasuredSubstrate> substrates, CApiSpan<Light> lights, PredictionModel model, CApiSpan<ExpertKey> keys, int max_iter, PredictedSampleCallback on_result, ErrorCallback on_error, DiagnosticsCallback on_diagnostics);

    /// <summary>
    /// optimization_mode is a plain int with no managed enum, so nothing on this side checks which
    /// values it may take.
    /// </summary>
    [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CalcBatchCorrection(CApiSpan<double> new_concentration, BatchInput current_batch, CApiSpan<PigmentFormulationParameter> pigments, int optimization_mode, BatchCorrectionResultCallback on_result, ErrorCallback on_error, DiagnosticsCallback on_diagnostics);

    [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CalcRecyclingCompound(Recipe recipe, CApiSpan<BasicPigment> pigments, BasicPigmentCallback on_result, ErrorCallback on_error, DiagnosticsCallback on_diagnostics);

    [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CalcCalculateCorrection(CorrectionInput correction_input, CorrectionResultCallback on_result, ErrorCallback on_error, DiagnosticsCallback on_diagnostics);

    /// <summary>
    /// The cancellation flag is passed as a pointer-sized unsigned value. NetStandardInterop
    /// supplies nuint.Zero for netstandard2.0 builds, where that member is absent.
    /// </summary>
    [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CalcCalculateCombinatorics(CombinatoricsInput combinatorics_input, nuint cancellation_flag, CombinatoricsResultCallback on_result, ErrorCallback on_error, DiagnosticsCallback on_diagnostics);

    [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CalcCalculateRecipe(RecipeCalculationInput recipe_calculation_input, RecipeCalculationResultCallback on_result, ErrorCallback on_error, DiagnosticsCallback on_diagnostics);

    [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CalcPredictRecipe(RecipePredictionInput recipe_prediction_input, RecipePredictionResultCallback on_result, ErrorCallback on_error, DiagnosticsCallback on_diagnostics);

    /// <summary>
    /// This call, CalcRefineInkOpticalData, CalcCalibrateInkThicknessAndSubstrate and
    /// CalcPredictInkCalibrationSamples all answer through InkOpticalDataCalculationResultCallback,
    /// although their input types differ.
    /// </summary>
    [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CalcCalculateInkOpticalData(InkOpticalDataCalculationInput input, InkOpticalDataCalculationResultCallback on_result, ErrorCallback on_error, DiagnosticsCallback on_diagnostics);

    [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CalcRefineInkOpticalData(InkOpticalDataRefinementInput input, InkOpticalDataCalculationResultCallback on_result, ErrorCallback on_error, DiagnosticsCallback on_diagnostics);

    [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CalcCalibrateInkThicknessAndSubstrate(InkThicknessAndSubstrateCalibrationInput input, InkOpticalDataCalculationResultCallback on_result, ErrorCallback on_error, DiagnosticsCallback on_diagnostics);

    /// <summary>
    /// Takes the same InkOpticalDataRefinementInput as CalcRefineInkOpticalData, and only the entry
    /// point differs.
    /// </summary>
    [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CalcPredictInkCalibrationSamples(InkOpticalDataRefinementInput input, InkOpticalDataCalculationResultCallback on_result, ErrorCallback on_error, DiagnosticsCallback on_diagnostics);

    /// <summary>
    /// Answers with a single Delta struct, through DeltaCallback.
    /// </summary>
    [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CalcCalcDeltaE(CalcDeltaEInput input, DeltaCallback on_result, ErrorCallback on_error, DiagnosticsCallback on_diagnostics);

    [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CalcPredictInkSubstrate(InkSubstratePredictionInput input, InkSubstratePredictionResultCallback on_result, ErrorCallback on_error, DiagnosticsCallback on_diagnostics);

    [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
    public static extern void CalcCalibrateVarnishedSubstrates(VarnishedSubstrateCalibrationInput input, VarnishedSubstrateCalibrationResultCallback on_result, ErrorCallback on_error, DiagnosticsCallback on_diagnostics);
}
