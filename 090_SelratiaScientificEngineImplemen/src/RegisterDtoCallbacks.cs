/*
 * Cdecl delegate types for callbacks invoked from native code, each taking a pointer to a result
 * struct. Most receive a single struct, while the list variants receive a pointer to a CApiSpan of
 * structs. The pointer parameters make every delegate unsafe. The calling convention must equal
 * the native callback declaration, or on 32-bit x86 the stack is left unbalanced.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

/// <summary>
/// A delegate instance turned into a function pointer must stay referenced while native code may
/// still call it, or the garbage collector can reclaim it.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void RegisterBasicPigmentDtoCallback(BasicPigment* x);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void RegisterBatchCorrectionResultDtoCallback(BatchCorrectionResult* x);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void RegisterBatchResultDtoCallback(BatchResult* x);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void RegisterCalibrationSamplePredictionResultDtoCallback(CalibrationSamplePredictionResult* x);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void RegisterCombinatoricsResultDtoCallback(CombinatoricsResult* x);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void RegisterCorrectionResultDtoCallback(CorrectionResult* x);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void RegisterDeltaDtoCallback(Delta* x);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void RegisterDiagnosticsDtoCallback(Diagnostics* x);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void RegisterErrorDtoCallback(Error* x);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void RegisterInkOpticalDataCalculationResultDtoCallback(InkOpticalDataCalculationResult* x);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void RegisterInkSubstratePredictionResultDtoCallback(InkSubstratePredictionResult* x);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void RegisterOpticalDataCalculationResultDtoCallback(OpticalDataCalculationResult* x);

/// <summary>
/// Receives a pointer to the span itself, not to its elements; dereference it to reach the
/// OpticalDataPigmentResult items.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void RegisterOpticalDataPigmentResultDtoListCallback(CApiSpan<OpticalDataPigmentResult>* x);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void RegisterPigmentColorDtoListCallback(CApiSpan<PigmentColor>* x);

/// <summary>
/// PredictedSample has both this single-struct callback and the list callback below. Registering
/// one where the other is expected makes the pointer be read as the wrong type.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void RegisterPredictedSampleDtoCallback(PredictedSample* x);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void RegisterPredictedSampleDtoListCallback(CApiSpan<PredictedSample>* x);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void RegisterRecipeCalculationResultDtoCallback(RecipeCalculationResult* x);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void RegisterRecipePredictionResultDtoCallback(RecipePredictionResult* x);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void RegisterSolidsResultDtoCallback(SolidsResult* x);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void RegisterVarnishedSubstrateCalibrationResultDtoCallback(VarnishedSubstrateCalibrationResult* x);
