/*
 * Declares the delegate types the native engine calls back through: one per result type, plus one
 * for errors and one for diagnostics. The imports in CalcInterop take them as parameters, so every
 * native call pairs a result delegate with an ErrorCallback and a DiagnosticsCallback. Each one is
 * Cdecl to match the imports' calling convention, takes a single pointer and returns nothing.
 * Results therefore reach managed code only as callback arguments, never as return values.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport.CApi;

// The callbacks of the native C API (CalcInterop): each receives a pointer to a native struct that
// is valid only while the callback runs.

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void BasicPigmentCallback(BasicPigment* result);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void BatchCorrectionResultCallback(BatchCorrectionResult* result);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void BatchResultCallback(BatchResult* result);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void CalibrationSamplePredictionResultCallback(CalibrationSamplePredictionResult* result);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void CombinatoricsResultCallback(CombinatoricsResult* result);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void CorrectionResultCallback(CorrectionResult* result);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void DeltaCallback(Delta* result);

/// <summary>
/// One delegate type serves the four ink calls in CalcInterop (calculate, refine, calibrate
/// thickness and substrate, predict calibration samples), so one handler can answer all of them.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void InkOpticalDataCalculationResultCallback(InkOpticalDataCalculationResult* result);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void InkSubstratePredictionResultCallback(InkSubstratePredictionResult* result);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void OpticalDataCalculationResultCallback(OpticalDataCalculationResult* result);

/// <summary>
/// The span variants receive a pointer to a CApiSpan of results instead of to a single struct.
/// Every element has to be read or copied before the callback returns, because the span is valid no
/// longer than a single result pointer.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void OpticalDataPigmentResultSpanCallback(CApiSpan<OpticalDataPigmentResult>* result);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void PigmentColorSpanCallback(CApiSpan<PigmentColor>* result);

/// <summary>
/// CalcRecipe answers with one PredictedSample through this type. CalcCombinatorics uses the span
/// form below.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void PredictedSampleCallback(PredictedSample* result);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void PredictedSampleSpanCallback(CApiSpan<PredictedSample>* result);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void RecipeCalculationResultCallback(RecipeCalculationResult* result);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void RecipePredictionResultCallback(RecipePredictionResult* result);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void SolidsResultCallback(SolidsResult* result);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void VarnishedSubstrateCalibrationResultCallback(VarnishedSubstrateCalibrationResult* result);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void DiagnosticsCallback(Diagnostics* diagnostics);

/// <summary>
/// Errors arrive as a pointer just as results do, so an error's contents must also be read inside
/// the callback.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void ErrorCallback(Error* error);
