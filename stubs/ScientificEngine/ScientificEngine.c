/*
 * Stand-in for the native scientific engine (libScientificEngine.so), which is the maker's binary and
 * is not here. It exports the same C API that CalcInterop (090) declares, and answers every call
 * through its error callback with an InternalError saying the scientific engine is not present; it
 * never calls the result or diagnostics callbacks. The input structs are passed by value, so each is
 * declared here only by its size (as the managed side lays it out on 64-bit) to keep the calling
 * convention; the stand-in does not read them.
 */
#include <stdint.h>

#if defined(_WIN32)
#define SE_EXPORT __declspec(dllexport)
#else
#define SE_EXPORT __attribute__((visibility("default")))
#endif

/* count-plus-pointer span (CApiSpan<T>; CombiList holds just one) */
typedef struct { uint32_t count; uintptr_t data; } CApiSpan;

/* Error: a short tag, then a union whose every member carries an error_message (LegacyError: rc first). */
enum { LegacyError = 0, InputValidationError = 1, InternalError = 2, FailureError = 3, CriticalError = 4 };
typedef struct { int32_t rc; const char *error_message; } LegacyErrorData;
typedef struct { const char *error_message; } MessageErrorData;
typedef struct {
    int16_t tag;
    union {
        LegacyErrorData LegacyError;
        MessageErrorData InputValidationError;
        MessageErrorData InternalError;
        MessageErrorData FailureError;
        MessageErrorData CriticalError;
    } u;
} ErrorDto;

typedef void (*ErrorCallback)(ErrorDto *error);
typedef void (*Callback)(void *value);

typedef struct { uint64_t bytes[10]; } BatchInput;
typedef struct { uint64_t bytes[15]; } CalcDeltaEInput;
typedef struct { uint64_t bytes[65]; } CombinatoricsInput;
typedef struct { uint64_t bytes[60]; } CorrectionInput;
typedef struct { uint64_t bytes[26]; } InkOpticalDataCalculationInput;
typedef struct { uint64_t bytes[22]; } InkOpticalDataRefinementInput;
typedef struct { uint64_t bytes[6]; } InkSubstratePredictionInput;
typedef struct { uint64_t bytes[26]; } InkThicknessAndSubstrateCalibrationInput;
typedef struct { uint64_t bytes[11]; } Light;
typedef struct { uint64_t bytes[7]; } MeasuredSubstrate;
typedef struct { uint64_t bytes[19]; } OpticalDataCalculationInput;
typedef struct { uint64_t bytes[5]; } Recipe;
typedef struct { uint64_t bytes[57]; } RecipeCalculationInput;
typedef struct { uint64_t bytes[57]; } RecipePredictionInput;
typedef struct { uint64_t bytes[6]; } SolidsInput;
typedef struct { uint64_t bytes[24]; } TargetSample;
typedef struct { uint64_t bytes[3]; } VarnishedSubstrateCalibrationInput;

static const char NotPresent[] = "The scientific engine is not present: this is a stand-in that answers every call with this error.";

static void not_present(ErrorCallback on_error)
{
    ErrorDto error;
    error.tag = InternalError;
    error.u.InternalError.error_message = NotPresent;
    if (on_error)
        on_error(&error);
}

SE_EXPORT void CalcOpticalData(CApiSpan calibration_samples, CApiSpan pigments, CApiSpan substrates, Light light_spec, int16_t model, int32_t max_iter, Callback on_result, ErrorCallback on_error, Callback on_diagnostics)
{
    not_present(on_error);
}

SE_EXPORT void CalcOpticalDataV2(CApiSpan calibration_samples, CApiSpan pigments, CApiSpan substrates, Light light_spec, int16_t model, int32_t max_iter, Callback on_result, ErrorCallback on_error, Callback on_diagnostics)
{
    not_present(on_error);
}

SE_EXPORT void CalcPredict(CApiSpan calibration_samples, CApiSpan pigments, CApiSpan substrates, Light light_spec, int16_t model, Callback on_result, ErrorCallback on_error, Callback on_diagnostics)
{
    not_present(on_error);
}

SE_EXPORT void CalcAllOpticalData(OpticalDataCalculationInput optical_data_calculation_input, Callback on_result, ErrorCallback on_error, Callback on_diagnostics)
{
    not_present(on_error);
}

SE_EXPORT void CalcBatch(BatchInput batch_input, CApiSpan pigments, Callback on_result, ErrorCallback on_error, Callback on_diagnostics)
{
    not_present(on_error);
}

SE_EXPORT void CalcSolids(SolidsInput solids_input, CApiSpan pigments, Callback on_result, ErrorCallback on_error, Callback on_diagnostics)
{
    not_present(on_error);
}

SE_EXPORT void CalcCombinatorics(TargetSample target, CApiSpan pigments, MeasuredSubstrate substrate, CApiSpan lights, int16_t model, int32_t requested_recipes, CApiSpan keys, CApiSpan ingredient_combi_list, Callback on_result, ErrorCallback on_error, Callback on_diagnostics)
{
    not_present(on_error);
}

SE_EXPORT void CalcPigmentColors(CApiSpan pigments, MeasuredSubstrate substrates, Light light_spec, int16_t model, uint32_t has_optical_contact, double conc, double thickness, Callback on_result, ErrorCallback on_error, Callback on_diagnostics)
{
    not_present(on_error);
}

SE_EXPORT void CalcRecipe(TargetSample target_sample, CApiSpan physical_samples, CApiSpan pigments, CApiSpan substrates, CApiSpan lights, int16_t model, CApiSpan keys, int32_t max_iter, Callback on_result, ErrorCallback on_error, Callback on_diagnostics)
{
    not_present(on_error);
}

SE_EXPORT void CalcBatchCorrection(CApiSpan new_concentration, BatchInput current_batch, CApiSpan pigments, int32_t optimization_mode, Callback on_result, ErrorCallback on_error, Callback on_diagnostics)
{
    not_present(on_error);
}

SE_EXPORT void CalcRecyclingCompound(Recipe recipe, CApiSpan pigments, Callback on_result, ErrorCallback on_error, Callback on_diagnostics)
{
    not_present(on_error);
}

SE_EXPORT void CalcCalculateCorrection(CorrectionInput correction_input, Callback on_result, ErrorCallback on_error, Callback on_diagnostics)
{
    not_present(on_error);
}

SE_EXPORT void CalcCalculateCombinatorics(CombinatoricsInput combinatorics_input, uintptr_t cancellation_flag, Callback on_result, ErrorCallback on_error, Callback on_diagnostics)
{
    not_present(on_error);
}

SE_EXPORT void CalcCalculateRecipe(RecipeCalculationInput recipe_calculation_input, Callback on_result, ErrorCallback on_error, Callback on_diagnostics)
{
    not_present(on_error);
}

SE_EXPORT void CalcPredictRecipe(RecipePredictionInput recipe_prediction_input, Callback on_result, ErrorCallback on_error, Callback on_diagnostics)
{
    not_present(on_error);
}

SE_EXPORT void CalcCalculateInkOpticalData(InkOpticalDataCalculationInput input, Callback on_result, ErrorCallback on_error, Callback on_diagnostics)
{
    not_present(on_error);
}

SE_EXPORT void CalcRefineInkOpticalData(InkOpticalDataRefinementInput input, Callback on_result, ErrorCallback on_error, Callback on_diagnostics)
{
    not_present(on_error);
}

SE_EXPORT void CalcCalibrateInkThicknessAndSubstrate(InkThicknessAndSubstrateCalibrationInput input, Callback on_result, ErrorCallback on_error, Callback on_diagnostics)
{
    not_present(on_error);
}

SE_EXPORT void CalcPredictInkCalibrationSamples(InkOpticalDataRefinementInput input, Callback on_result, ErrorCallback on_error, Callback on_diagnostics)
{
    not_present(on_error);
}

SE_EXPORT void CalcCalcDeltaE(CalcDeltaEInput input, Callback on_result, ErrorCallback on_error, Callback on_diagnostics)
{
    not_present(on_error);
}

SE_EXPORT void CalcPredictInkSubstrate(InkSubstratePredictionInput input, Callback on_result, ErrorCallback on_error, Callback on_diagnostics)
{
    not_present(on_error);
}

SE_EXPORT void CalcCalibrateVarnishedSubstrates(VarnishedSubstrateCalibrationInput input, Callback on_result, ErrorCallback on_error, Callback on_diagnostics)
{
    not_present(on_error);
}
