/*
 * Connects the ICalc interface to native calculation routines. Each public method converts its DTO
 * arguments into interop structs or spans, calls the matching CalcInterop entry point, and turns
 * what that entry point reports through three callbacks back into DTOs. Every call owns one
 * PinManager for its whole duration and hands it to each conversion, so anything those conversions
 * register stays in place until the native call and the result conversion are done. After the call
 * an error outranks a result, diagnostics reach the caller only alongside a result, and having
 * neither throws. CalculateCombinatorics also passes a cancellation flag that a CancellationToken
 * can set.
 */
using Selratia.ScientificEngine.Abstractions;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
namespace Selratia.ScientificEngine.Implementations
{
  /// <summary>
  /// Keeps no per-call state in fields. Every method builds its interop values, result, error and
  /// diagnostics as locals, so one call never sees another call's values through this object. All
  /// methods follow the same four steps: convert, call, collect through callbacks, then select what
  /// to return. They differ only in their conversions, their result shape and their CalcInterop
  /// entry point. Each entry point is named "Calc" followed by the method name, which is why
  /// CalcDeltaE calls CalcCalcDeltaE.
  /// </summary>
  public class Calc : ICalc
  {
    private ILogger<Calc> logger;
    
    /// <summary>
    /// Only stores the logger. No native state is created here, because each method sets up its own
    /// PinManager and interop values at the start of every call and drops them at the end.
    /// </summary>
    public Calc(ILogger<Calc> logger) {
      this.logger = logger;
    }
    
    /// <summary>
    /// Converts the calibration samples, pigments and substrates lists, the light and the model
    /// into interop form, then runs CalcOpticalData. It returns one DTO for each element of the
    /// span the native side reports. max_iter is handed over as an int with no range check. If the
    /// error callback fires, the method returns an error-only ResultDto even when a result was also
    /// reported.
    /// </summary>
    public unsafe ResultDto<List<OpticalDataPigmentResultDto>,ErrorDto,DiagnosticsDto> OpticalData(List<CalibrationSampleDto> calibration_samples, List<OpticalDataPigmentInputDto> pigments, List<MeasuredSubstrateDto> substrates, LightDto light_spec, Selratia.ScientificEngine.Abstractions.PredictionModel model, int max_iter) {
      // The using block covers the conversions, the native call and the conversions inside the
      // callbacks. Anything registered with pinManager therefore stays valid until the returned
      // DTOs are built. Dispose runs on every exit path, including the early error return and the
      // throw at the end.
      using (var pinManager = new global::Selratia.ScientificEngine.Implementations.LibraryImport.PinManager())
      {
        // Each interop value starts at its default and is filled by SetFromDto through ref, so the
        // conversion writes into this local in place and can register what it needs with
        // pinManager. Passing the local by value instead would leave it at its default, and the
        // native side would receive an empty span.
        var c_api_calibration_samples = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.CalibrationSample>);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalibrationSampleConversionExtension.SetFromDto(ref c_api_calibration_samples, calibration_samples, pinManager);
        var c_api_pigments = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.OpticalDataPigmentInput>);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.OpticalDataPigmentInputConversionExtension.SetFromDto(ref c_api_pigments, pigments, pinManager);
        var c_api_substrates = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.MeasuredSubstrate>);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.MeasuredSubstrateConversionExtension.SetFromDto(ref c_api_substrates, substrates, pinManager);
        var c_api_light_spec = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.Light);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.LightConversionExtension.SetFromDto(ref c_api_light_spec, light_spec, pinManager);
        var c_api_model = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.PredictionModel);
        // An explicit cast between two enum types keeps the underlying number, not the member
        // name. The abstraction's PredictionModel and the interop PredictionModel must therefore
        // give matching members the same numbers. A number with no named member in the interop
        // enum is still passed on unchanged.
        c_api_model = (global::Selratia.ScientificEngine.Implementations.LibraryImport.PredictionModel)model;
        var c_api_max_iter = 0;
        // max_iter is copied as is, so zero or a negative count reaches CalcOpticalData unchanged.
        // Any limit on iterations is applied, if at all, on the native side.
        c_api_max_iter = max_iter;
        // These three locals start as null and are set only by the callbacks below. The checks
        // after the call read them, so they depend on the callbacks having run before
        // CalcOpticalData returns.
        List<OpticalDataPigmentResultDto> result = default(List<OpticalDataPigmentResultDto>);
        ErrorDto error = default(ErrorDto);
        DiagnosticsDto diagnostics = default(DiagnosticsDto);
        // The plain arguments come first, followed by three callbacks in a fixed order: result,
        // error, diagnostics. Each callback receives a pointer to native data and converts it to a
        // DTO inside the callback. The data is read when it is reported, and no pointer is kept
        // beyond the callback.
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalcInterop.CalcOpticalData(
          c_api_calibration_samples, 
          c_api_pigments, 
          c_api_substrates, 
          c_api_light_spec, 
          c_api_model, 
          c_api_max_iter, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.OpticalDataPigmentResult>* r) => {
            // Every element of the reported span goes through
            // OpticalDataPigmentResultToDtoExtension.ToDto and is collected with ToList. ToList
            // either returns a list or throws, never null. So an empty span still leaves result as
            // an empty list, which the checks below treat as a success with zero entries.
            result = (*r).ToDto((ref global::Selratia.ScientificEngine.Implementations.LibraryImport.OpticalDataPigmentResult x) => global::Selratia.ScientificEngine.Implementations.LibraryImport.OpticalDataPigmentResultToDtoExtension.ToDto(ref x)).ToList();
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Error* e) => {
            // Dereferences the error pointer and converts it into an ErrorDto. If this callback
            // fires more than once, each call overwrites error, so only the last conversion
            // survives.
            error = global::Selratia.ScientificEngine.Implementations.LibraryImport.ErrorToDtoExtension.ToDto(ref *e);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Diagnostics* e) => {
            // Diagnostics are stored separately from the result and reach the caller only on the
            // success path. When an error is reported, whatever was stored here is dropped.
            diagnostics = global::Selratia.ScientificEngine.Implementations.LibraryImport.DiagnosticsToDtoExtension.ToDto(ref *e);
          }
        );
        // The error is checked first, then the result. Example: if the native call reports both a
        // result and an error, this branch returns the error and the converted list is discarded.
        // If it reports only diagnostics, neither check passes and the method throws.
        if (error != null) 
        {
          return new ResultDto<List<OpticalDataPigmentResultDto>,ErrorDto,DiagnosticsDto>(error);
        }
        else if (result != null) 
        {
          // Diagnostics are optional on success. The two-argument constructor carries them, and
          // the one-argument constructor is used when the diagnostics callback never fired.
          if (diagnostics != null) 
          {
            return new ResultDto<List<OpticalDataPigmentResultDto>,ErrorDto,DiagnosticsDto>(result, diagnostics);
          }
          else 
          {
            return new ResultDto<List<OpticalDataPigmentResultDto>,ErrorDto,DiagnosticsDto>(result);
          }
        }
        else  
        {
          // Reached when neither the result callback nor the error callback fired. A plain
          // Exception propagates instead of a returned ResultDto, and pinManager is still disposed
          // by the enclosing using.
          throw new Exception("Call produced no result");
        }
      }
    }
    
    /// <summary>
    /// Takes the same arguments as OpticalData and converts them the same way, but calls
    /// CalcOpticalDataV2. The argument order here has to match CalcOpticalDataV2's signature.
    /// Result conversion and the choice between error, result and diagnostics work as in
    /// OpticalData.
    /// </summary>
    public unsafe ResultDto<List<OpticalDataPigmentResultDto>,ErrorDto,DiagnosticsDto> OpticalDataV2(List<CalibrationSampleDto> calibration_samples, List<OpticalDataPigmentInputDto> pigments, List<MeasuredSubstrateDto> substrates, LightDto light_spec, Selratia.ScientificEngine.Abstractions.PredictionModel model, int max_iter) {
      using (var pinManager = new global::Selratia.ScientificEngine.Implementations.LibraryImport.PinManager())
      {
        var c_api_calibration_samples = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.CalibrationSample>);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalibrationSampleConversionExtension.SetFromDto(ref c_api_calibration_samples, calibration_samples, pinManager);
        var c_api_pigments = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.OpticalDataPigmentInput>);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.OpticalDataPigmentInputConversionExtension.SetFromDto(ref c_api_pigments, pigments, pinManager);
        var c_api_substrates = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.MeasuredSubstrate>);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.MeasuredSubstrateConversionExtension.SetFromDto(ref c_api_substrates, substrates, pinManager);
        var c_api_light_spec = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.Light);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.LightConversionExtension.SetFromDto(ref c_api_light_spec, light_spec, pinManager);
        var c_api_model = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.PredictionModel);
        // The same numeric enum cast as in OpticalData. A model added to one PredictionModel enum
        // and not the other is still sent to CalcOpticalDataV2 as its raw number.
        c_api_model = (global::Selratia.ScientificEngine.Implementations.LibraryImport.PredictionModel)model;
        var c_api_max_iter = 0;
        // max_iter passes through unchanged, so a caller asking for 0 iterations sends 0 to the
        // native side.
        c_api_max_iter = max_iter;
        List<OpticalDataPigmentResultDto> result = default(List<OpticalDataPigmentResultDto>);
        ErrorDto error = default(ErrorDto);
        DiagnosticsDto diagnostics = default(DiagnosticsDto);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalcInterop.CalcOpticalDataV2(
          c_api_calibration_samples, 
          c_api_pigments, 
          c_api_substrates, 
          c_api_light_spec, 
          c_api_model, 
          c_api_max_iter, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.OpticalDataPigmentResult>* r) => {
            // Elements go through OpticalDataPigmentResultToDtoExtension.ToDto one at a time and
            // are gathered into a new list. That list, not the native span, is what the caller
            // receives.
            result = (*r).ToDto((ref global::Selratia.ScientificEngine.Implementations.LibraryImport.OpticalDataPigmentResult x) => global::Selratia.ScientificEngine.Implementations.LibraryImport.OpticalDataPigmentResultToDtoExtension.ToDto(ref x)).ToList();
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Error* e) => {
            error = global::Selratia.ScientificEngine.Implementations.LibraryImport.ErrorToDtoExtension.ToDto(ref *e);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Diagnostics* e) => {
            diagnostics = global::Selratia.ScientificEngine.Implementations.LibraryImport.DiagnosticsToDtoExtension.ToDto(ref *e);
          }
        );
        // As in OpticalData, a reported error wins over a reported result, and the diagnostics are
        // then not returned.
        if (error != null) 
        {
          return new ResultDto<List<OpticalDataPigmentResultDto>,ErrorDto,DiagnosticsDto>(error);
        }
        else if (result != null) 
        {
          if (diagnostics != null) 
          {
            return new ResultDto<List<OpticalDataPigmentResultDto>,ErrorDto,DiagnosticsDto>(result, diagnostics);
          }
          else 
          {
            return new ResultDto<List<OpticalDataPigmentResultDto>,ErrorDto,DiagnosticsDto>(result);
          }
        }
        else  
        {
          // Both the result and error locals are still null here, meaning CalcOpticalDataV2
          // invoked neither callback.
          throw new Exception("Call produced no result");
        }
      }
    }
    
    /// <summary>
    /// Uses the same inputs as OpticalData minus max_iter. It gets back one
    /// CalibrationSamplePredictionResult instead of a span, so the result callback converts a
    /// single struct rather than building a list.
    /// </summary>
    public unsafe ResultDto<CalibrationSamplePredictionResultDto,ErrorDto,DiagnosticsDto> Predict(List<CalibrationSampleDto> calibration_samples, List<OpticalDataPigmentInputDto> pigments, List<MeasuredSubstrateDto> substrates, LightDto light_spec, Selratia.ScientificEngine.Abstractions.PredictionModel model) {
      using (var pinManager = new global::Selratia.ScientificEngine.Implementations.LibraryImport.PinManager())
      {
        var c_api_calibration_samples = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.CalibrationSample>);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalibrationSampleConversionExtension.SetFromDto(ref c_api_calibration_samples, calibration_samples, pinManager);
        var c_api_pigments = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.OpticalDataPigmentInput>);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.OpticalDataPigmentInputConversionExtension.SetFromDto(ref c_api_pigments, pigments, pinManager);
        var c_api_substrates = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.MeasuredSubstrate>);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.MeasuredSubstrateConversionExtension.SetFromDto(ref c_api_substrates, substrates, pinManager);
        var c_api_light_spec = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.Light);
        // The light is a single Light struct, not a span, even though the calibration samples,
        // pigments and substrates beside it are lists.
        global::Selratia.ScientificEngine.Implementations.LibraryImport.LightConversionExtension.SetFromDto(ref c_api_light_spec, light_spec, pinManager);
        var c_api_model = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.PredictionModel);
        c_api_model = (global::Selratia.ScientificEngine.Implementations.LibraryImport.PredictionModel)model;
        // Unlike the list-returning methods, this result has no empty form. It stays null unless
        // the result callback fires and CalibrationSamplePredictionResultToDtoExtension.ToDto
        // returns a non-null DTO.
        CalibrationSamplePredictionResultDto result = default(CalibrationSamplePredictionResultDto);
        ErrorDto error = default(ErrorDto);
        DiagnosticsDto diagnostics = default(DiagnosticsDto);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalcInterop.CalcPredict(
          c_api_calibration_samples, 
          c_api_pigments, 
          c_api_substrates, 
          c_api_light_spec, 
          c_api_model, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.CalibrationSamplePredictionResult* r) => {
            // The converted DTO is stored as returned. If ToDto gave back null and no error was
            // reported, the method would end in the no-result exception even though the callback
            // ran.
            result = global::Selratia.ScientificEngine.Implementations.LibraryImport.CalibrationSamplePredictionResultToDtoExtension.ToDto(ref *r);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Error* e) => {
            error = global::Selratia.ScientificEngine.Implementations.LibraryImport.ErrorToDtoExtension.ToDto(ref *e);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Diagnostics* e) => {
            diagnostics = global::Selratia.ScientificEngine.Implementations.LibraryImport.DiagnosticsToDtoExtension.ToDto(ref *e);
          }
        );
        // Example: CalcPredict reports a result and diagnostics but no error. This check fails,
        // the next one passes, and the caller receives the prediction together with those
        // diagnostics.
        if (error != null) 
        {
          return new ResultDto<CalibrationSamplePredictionResultDto,ErrorDto,DiagnosticsDto>(error);
        }
        else if (result != null) 
        {
          if (diagnostics != null) 
          {
            return new ResultDto<CalibrationSamplePredictionResultDto,ErrorDto,DiagnosticsDto>(result, diagnostics);
          }
          else 
          {
            return new ResultDto<CalibrationSamplePredictionResultDto,ErrorDto,DiagnosticsDto>(result);
          }
        }
        else  
        {
          // Thrown when CalcPredict reported nothing usable. Diagnostics received on the way are
          // discarded with the exception.
          throw new Exception("Call produced no result");
        }
      }
    }
    
    /// <summary>
    /// Sends one aggregate OpticalDataCalculationInput instead of separate lists and gets back one
    /// OpticalDataCalculationResult. All parts of the input are converted by a single SetFromDto
    /// call.
    /// </summary>
    public unsafe ResultDto<OpticalDataCalculationResultDto,ErrorDto,DiagnosticsDto> AllOpticalData(OpticalDataCalculationInputDto optical_data_calculation_input) {
      using (var pinManager = new global::Selratia.ScientificEngine.Implementations.LibraryImport.PinManager())
      {
        var c_api_optical_data_calculation_input = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.OpticalDataCalculationInput);
        // The whole input DTO is converted in one step with the shared pinManager. Anything that
        // conversion registers there lives until this method returns.
        global::Selratia.ScientificEngine.Implementations.LibraryImport.OpticalDataCalculationInputConversionExtension.SetFromDto(ref c_api_optical_data_calculation_input, optical_data_calculation_input, pinManager);
        OpticalDataCalculationResultDto result = default(OpticalDataCalculationResultDto);
        ErrorDto error = default(ErrorDto);
        DiagnosticsDto diagnostics = default(DiagnosticsDto);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalcInterop.CalcAllOpticalData(
          c_api_optical_data_calculation_input, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.OpticalDataCalculationResult* r) => {
            // A single struct is converted, so result stays null unless this callback runs.
            // Compare OpticalData, where an empty span still yields a list.
            result = global::Selratia.ScientificEngine.Implementations.LibraryImport.OpticalDataCalculationResultToDtoExtension.ToDto(ref *r);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Error* e) => {
            error = global::Selratia.ScientificEngine.Implementations.LibraryImport.ErrorToDtoExtension.ToDto(ref *e);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Diagnostics* e) => {
            diagnostics = global::Selratia.ScientificEngine.Implementations.LibraryImport.DiagnosticsToDtoExtension.ToDto(ref *e);
          }
        );
        // The same precedence holds: an error returns at once, a result returns with or without
        // diagnostics, and nothing at all throws.
        if (error != null) 
        {
          return new ResultDto<OpticalDataCalculationResultDto,ErrorDto,DiagnosticsDto>(error);
        }
        else if (result != null) 
        {
          if (diagnostics != null) 
          {
            return new ResultDto<OpticalDataCalculationResultDto,ErrorDto,DiagnosticsDto>(result, diagnostics);
          }
          else 
          {
            return new ResultDto<OpticalDataCalculationResultDto,ErrorDto,DiagnosticsDto>(result);
          }
        }
        else  
        {
          throw new Exception("Call produced no result");
        }
      }
    }
    
    /// <summary>
    /// Converts a batch input and a list of pigment formulation parameters, then calls CalcBatch
    /// with those two values ahead of the three callbacks. The result is a single BatchResult.
    /// </summary>
    public unsafe ResultDto<BatchResultDto,ErrorDto,DiagnosticsDto> Batch(BatchInputDto batch_input, List<PigmentFormulationParameterDto> pigments) {
      using (var pinManager = new global::Selratia.ScientificEngine.Implementations.LibraryImport.PinManager())
      {
        var c_api_batch_input = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.BatchInput);
        // batch_input becomes one BatchInput struct filled in place. BatchCorrection converts its
        // current_batch argument through this same extension.
        global::Selratia.ScientificEngine.Implementations.LibraryImport.BatchInputConversionExtension.SetFromDto(ref c_api_batch_input, batch_input, pinManager);
        var c_api_pigments = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.PigmentFormulationParameter>);
        // The pigments list becomes a span of PigmentFormulationParameter. Solids and
        // BatchCorrection build their pigment spans with the same conversion, so a change to it
        // affects all three calls.
        global::Selratia.ScientificEngine.Implementations.LibraryImport.PigmentFormulationParameterConversionExtension.SetFromDto(ref c_api_pigments, pigments, pinManager);
        BatchResultDto result = default(BatchResultDto);
        ErrorDto error = default(ErrorDto);
        DiagnosticsDto diagnostics = default(DiagnosticsDto);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalcInterop.CalcBatch(
          c_api_batch_input, 
          c_api_pigments, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.BatchResult* r) => {
            // Converts the reported BatchResult into a BatchResultDto while the callback is
            // running. After the call only this DTO remains.
            result = global::Selratia.ScientificEngine.Implementations.LibraryImport.BatchResultToDtoExtension.ToDto(ref *r);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Error* e) => {
            error = global::Selratia.ScientificEngine.Implementations.LibraryImport.ErrorToDtoExtension.ToDto(ref *e);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Diagnostics* e) => {
            diagnostics = global::Selratia.ScientificEngine.Implementations.LibraryImport.DiagnosticsToDtoExtension.ToDto(ref *e);
          }
        );
        // If CalcBatch both reports an error and delivers a batch result, only the error reaches
        // the caller.
        if (error != null) 
        {
          return new ResultDto<BatchResultDto,ErrorDto,DiagnosticsDto>(error);
        }
        else if (result != null) 
        {
          if (diagnostics != null) 
          {
            return new ResultDto<BatchResultDto,ErrorDto,DiagnosticsDto>(result, diagnostics);
          }
          else 
          {
            return new ResultDto<BatchResultDto,ErrorDto,DiagnosticsDto>(result);
          }
        }
        else  
        {
          // Reached only when CalcBatch invoked neither the result callback nor the error
          // callback.
          throw new Exception("Call produced no result");
        }
      }
    }
    
    /// <summary>
    /// Works like Batch but starts from a SolidsInput and calls CalcSolids. The pigment formulation
    /// parameters are converted exactly as in Batch, and the result is a single SolidsResult.
    /// </summary>
    public unsafe ResultDto<SolidsResultDto,ErrorDto,DiagnosticsDto> Solids(SolidsInputDto solids_input, List<PigmentFormulationParameterDto> pigments) {
      using (var pinManager = new global::Selratia.ScientificEngine.Implementations.LibraryImport.PinManager())
      {
        var c_api_solids_input = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.SolidsInput);
        // solids_input is converted into one SolidsInput struct. Its conversion registers with the
        // same pinManager as the pigments span that follows.
        global::Selratia.ScientificEngine.Implementations.LibraryImport.SolidsInputConversionExtension.SetFromDto(ref c_api_solids_input, solids_input, pinManager);
        var c_api_pigments = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.PigmentFormulationParameter>);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.PigmentFormulationParameterConversionExtension.SetFromDto(ref c_api_pigments, pigments, pinManager);
        SolidsResultDto result = default(SolidsResultDto);
        ErrorDto error = default(ErrorDto);
        DiagnosticsDto diagnostics = default(DiagnosticsDto);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalcInterop.CalcSolids(
          c_api_solids_input, 
          c_api_pigments, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.SolidsResult* r) => {
            // One SolidsResult becomes one SolidsResultDto. With no call to this callback, result
            // stays null.
            result = global::Selratia.ScientificEngine.Implementations.LibraryImport.SolidsResultToDtoExtension.ToDto(ref *r);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Error* e) => {
            error = global::Selratia.ScientificEngine.Implementations.LibraryImport.ErrorToDtoExtension.ToDto(ref *e);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Diagnostics* e) => {
            diagnostics = global::Selratia.ScientificEngine.Implementations.LibraryImport.DiagnosticsToDtoExtension.ToDto(ref *e);
          }
        );
        // The error check comes first, so diagnostics attached to a failed solids calculation are
        // not returned.
        if (error != null) 
        {
          return new ResultDto<SolidsResultDto,ErrorDto,DiagnosticsDto>(error);
        }
        else if (result != null) 
        {
          if (diagnostics != null) 
          {
            return new ResultDto<SolidsResultDto,ErrorDto,DiagnosticsDto>(result, diagnostics);
          }
          else 
          {
            return new ResultDto<SolidsResultDto,ErrorDto,DiagnosticsDto>(result);
          }
        }
        else  
        {
          throw new Exception("Call produced no result");
        }
      }
    }
    
    /// <summary>
    /// Takes one target and one substrate, lists of pigments, lights and keys, the model, a
    /// requested recipe count and a combination list. CalcCombinatorics reports a span of
    /// PredictedSample, which becomes a list of PredictedSampleDto.
    /// </summary>
    public unsafe ResultDto<List<PredictedSampleDto>,ErrorDto,DiagnosticsDto> Combinatorics(TargetSampleDto target, List<PigmentDto> pigments, MeasuredSubstrateDto substrate, List<LightDto> lights, Selratia.ScientificEngine.Abstractions.PredictionModel model, int requested_recipes, List<ExpertKeyDto> keys, CombiListDto ingredient_combi_list) {
      using (var pinManager = new global::Selratia.ScientificEngine.Implementations.LibraryImport.PinManager())
      {
        var c_api_target = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.TargetSample);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.TargetSampleConversionExtension.SetFromDto(ref c_api_target, target, pinManager);
        var c_api_pigments = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.Pigment>);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.PigmentConversionExtension.SetFromDto(ref c_api_pigments, pigments, pinManager);
        var c_api_substrate = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.MeasuredSubstrate);
        // Here the substrate is a single MeasuredSubstrate struct, while OpticalData and Recipe
        // pass their substrates as a span. The same conversion extension serves both forms.
        global::Selratia.ScientificEngine.Implementations.LibraryImport.MeasuredSubstrateConversionExtension.SetFromDto(ref c_api_substrate, substrate, pinManager);
        var c_api_lights = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.Light>);
        // lights is a list, so it becomes a span of Light. The methods that take one light_spec
        // convert it into a single Light instead.
        global::Selratia.ScientificEngine.Implementations.LibraryImport.LightConversionExtension.SetFromDto(ref c_api_lights, lights, pinManager);
        var c_api_model = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.PredictionModel);
        c_api_model = (global::Selratia.ScientificEngine.Implementations.LibraryImport.PredictionModel)model;
        var c_api_requested_recipes = 0;
        // requested_recipes is copied with no bound check. The code here never compares it with
        // the length of the list that comes back.
        c_api_requested_recipes = requested_recipes;
        var c_api_keys = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.ExpertKey>);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.ExpertKeyConversionExtension.SetFromDto(ref c_api_keys, keys, pinManager);
        var c_api_ingredient_combi_list = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CombiList);
        // ingredient_combi_list is converted into a single CombiList struct, not a span, so it is
        // the last plain argument handed to CalcCombinatorics.
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CombiListConversionExtension.SetFromDto(ref c_api_ingredient_combi_list, ingredient_combi_list, pinManager);
        List<PredictedSampleDto> result = default(List<PredictedSampleDto>);
        ErrorDto error = default(ErrorDto);
        DiagnosticsDto diagnostics = default(DiagnosticsDto);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalcInterop.CalcCombinatorics(
          c_api_target, 
          c_api_pigments, 
          c_api_substrate, 
          c_api_lights, 
          c_api_model, 
          c_api_requested_recipes, 
          c_api_keys, 
          c_api_ingredient_combi_list, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.PredictedSample>* r) => {
            // An empty set of predicted samples still arrives as an empty list and takes the
            // success path. Only a result callback that never runs leads to the exception.
            result = (*r).ToDto((ref global::Selratia.ScientificEngine.Implementations.LibraryImport.PredictedSample x) => global::Selratia.ScientificEngine.Implementations.LibraryImport.PredictedSampleToDtoExtension.ToDto(ref x)).ToList();
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Error* e) => {
            error = global::Selratia.ScientificEngine.Implementations.LibraryImport.ErrorToDtoExtension.ToDto(ref *e);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Diagnostics* e) => {
            diagnostics = global::Selratia.ScientificEngine.Implementations.LibraryImport.DiagnosticsToDtoExtension.ToDto(ref *e);
          }
        );
        // Example: CalcCombinatorics reports zero samples and no error. The list is empty but not
        // null, so the caller receives a success holding an empty list.
        if (error != null) 
        {
          return new ResultDto<List<PredictedSampleDto>,ErrorDto,DiagnosticsDto>(error);
        }
        else if (result != null) 
        {
          if (diagnostics != null) 
          {
            return new ResultDto<List<PredictedSampleDto>,ErrorDto,DiagnosticsDto>(result, diagnostics);
          }
          else 
          {
            return new ResultDto<List<PredictedSampleDto>,ErrorDto,DiagnosticsDto>(result);
          }
        }
        else  
        {
          throw new Exception("Call produced no result");
        }
      }
    }
    
    /// <summary>
    /// Computes a list of pigment colours for one substrate and one light under one model.
    /// has_optical_contact, conc and thickness are passed to CalcPigmentColors as plain values,
    /// after the model and before the callbacks.
    /// </summary>
    public unsafe ResultDto<List<PigmentColorDto>,ErrorDto,DiagnosticsDto> PigmentColors(List<BasicPigmentDto> pigments, MeasuredSubstrateDto substrates, LightDto light_spec, Selratia.ScientificEngine.Abstractions.PredictionModel model, bool has_optical_contact, double conc, double thickness) {
      using (var pinManager = new global::Selratia.ScientificEngine.Implementations.LibraryImport.PinManager())
      {
        var c_api_pigments = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.BasicPigment>);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.BasicPigmentConversionExtension.SetFromDto(ref c_api_pigments, pigments, pinManager);
        var c_api_substrates = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.MeasuredSubstrate);
        // substrates is a single MeasuredSubstrateDto despite its plural name, so it becomes one
        // MeasuredSubstrate struct rather than a span.
        global::Selratia.ScientificEngine.Implementations.LibraryImport.MeasuredSubstrateConversionExtension.SetFromDto(ref c_api_substrates, substrates, pinManager);
        var c_api_light_spec = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.Light);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.LightConversionExtension.SetFromDto(ref c_api_light_spec, light_spec, pinManager);
        var c_api_model = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.PredictionModel);
        c_api_model = (global::Selratia.ScientificEngine.Implementations.LibraryImport.PredictionModel)model;
        var c_api_has_optical_contact = 0u;
        // The native side takes the flag as an unsigned 32-bit integer: true becomes 1 and false
        // becomes 0. No other value is ever sent for this flag.
        c_api_has_optical_contact = has_optical_contact ? 1U : 0U;
        var c_api_conc = 0d;
        // conc and thickness are passed as doubles unchanged. Zero, negatives, NaN and infinities
        // are not filtered here.
        c_api_conc = conc;
        var c_api_thickness = 0d;
        c_api_thickness = thickness;
        List<PigmentColorDto> result = default(List<PigmentColorDto>);
        ErrorDto error = default(ErrorDto);
        DiagnosticsDto diagnostics = default(DiagnosticsDto);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalcInterop.CalcPigmentColors(
          c_api_pigments, 
          c_api_substrates, 
          c_api_light_spec, 
          c_api_model, 
          c_api_has_optical_contact, 
          c_api_conc, 
          c_api_thickness, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.PigmentColor>* r) => {
            // Each PigmentColor in the reported span becomes one PigmentColorDto in a new list. An
            // empty span gives an empty list, not null.
            result = (*r).ToDto((ref global::Selratia.ScientificEngine.Implementations.LibraryImport.PigmentColor x) => global::Selratia.ScientificEngine.Implementations.LibraryImport.PigmentColorToDtoExtension.ToDto(ref x)).ToList();
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Error* e) => {
            error = global::Selratia.ScientificEngine.Implementations.LibraryImport.ErrorToDtoExtension.ToDto(ref *e);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Diagnostics* e) => {
            diagnostics = global::Selratia.ScientificEngine.Implementations.LibraryImport.DiagnosticsToDtoExtension.ToDto(ref *e);
          }
        );
        // The same selection as elsewhere: error, then result with or without diagnostics, else
        // throw.
        if (error != null) 
        {
          return new ResultDto<List<PigmentColorDto>,ErrorDto,DiagnosticsDto>(error);
        }
        else if (result != null) 
        {
          if (diagnostics != null) 
          {
            return new ResultDto<List<PigmentColorDto>,ErrorDto,DiagnosticsDto>(result, diagnostics);
          }
          else 
          {
            return new ResultDto<List<PigmentColorDto>,ErrorDto,DiagnosticsDto>(result);
          }
        }
        else  
        {
          throw new Exception("Call produced no result");
        }
      }
    }
    
    /// <summary>
    /// Takes eight arguments: a target sample, lists of physical samples, pigments, substrates,
    /// lights and keys, the model and max_iter. CalcRecipe reports one PredictedSample, which is
    /// returned as a single DTO.
    /// </summary>
    public unsafe ResultDto<PredictedSampleDto,ErrorDto,DiagnosticsDto> Recipe(TargetSampleDto target_sample, List<PhysicalSampleDto> physical_samples, List<PigmentDto> pigments, List<MeasuredSubstrateDto> substrates, List<LightDto> lights, Selratia.ScientificEngine.Abstractions.PredictionModel model, List<ExpertKeyDto> keys, int max_iter) {
      using (var pinManager = new global::Selratia.ScientificEngine.Implementations.LibraryImport.PinManager())
      {
        var c_api_target_sample = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.TargetSample);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.TargetSampleConversionExtension.SetFromDto(ref c_api_target_sample, target_sample, pinManager);
        var c_api_physical_samples = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.PhysicalSample>);
        // Physical samples become a span of PhysicalSample. No other method converts this type.
        global::Selratia.ScientificEngine.Implementations.LibraryImport.PhysicalSampleConversionExtension.SetFromDto(ref c_api_physical_samples, physical_samples, pinManager);
        var c_api_pigments = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.Pigment>);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.PigmentConversionExtension.SetFromDto(ref c_api_pigments, pigments, pinManager);
        var c_api_substrates = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.MeasuredSubstrate>);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.MeasuredSubstrateConversionExtension.SetFromDto(ref c_api_substrates, substrates, pinManager);
        var c_api_lights = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.Light>);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.LightConversionExtension.SetFromDto(ref c_api_lights, lights, pinManager);
        var c_api_model = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.PredictionModel);
        c_api_model = (global::Selratia.ScientificEngine.Implementations.LibraryImport.PredictionModel)model;
        var c_api_keys = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.ExpertKey>);
        // The expert keys are converted into a span of ExpertKey, as in Combinatorics.
        global::Selratia.ScientificEngine.Implementations.LibraryImport.ExpertKeyConversionExtension.SetFromDto(ref c_api_keys, keys, pinManager);
        var c_api_max_iter = 0;
        // max_iter is the last plain argument and is passed unchanged, like the one in
        // OpticalData.
        c_api_max_iter = max_iter;
        PredictedSampleDto result = default(PredictedSampleDto);
        ErrorDto error = default(ErrorDto);
        DiagnosticsDto diagnostics = default(DiagnosticsDto);
        // The argument order must match CalcRecipe's signature. Every list above is passed as its
        // span, the target as one struct, and the model and max_iter as plain values.
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalcInterop.CalcRecipe(
          c_api_target_sample, 
          c_api_physical_samples, 
          c_api_pigments, 
          c_api_substrates, 
          c_api_lights, 
          c_api_model, 
          c_api_keys, 
          c_api_max_iter, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.PredictedSample* r) => {
            // PredictedSampleToDtoExtension.ToDto is the same converter Combinatorics applies to
            // each list element. Here it runs once on the single reported sample.
            result = global::Selratia.ScientificEngine.Implementations.LibraryImport.PredictedSampleToDtoExtension.ToDto(ref *r);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Error* e) => {
            error = global::Selratia.ScientificEngine.Implementations.LibraryImport.ErrorToDtoExtension.ToDto(ref *e);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Diagnostics* e) => {
            diagnostics = global::Selratia.ScientificEngine.Implementations.LibraryImport.DiagnosticsToDtoExtension.ToDto(ref *e);
          }
        );
        // A reported error is returned on its own, even if CalcRecipe also reported a recipe.
        if (error != null) 
        {
          return new ResultDto<PredictedSampleDto,ErrorDto,DiagnosticsDto>(error);
        }
        else if (result != null) 
        {
          if (diagnostics != null) 
          {
            return new ResultDto<PredictedSampleDto,ErrorDto,DiagnosticsDto>(result, diagnostics);
          }
          else 
          {
            return new ResultDto<PredictedSampleDto,ErrorDto,DiagnosticsDto>(result);
          }
        }
        else  
        {
          throw new Exception("Call produced no result");
        }
      }
    }
    
    /// <summary>
    /// Takes a plain double array of new concentrations, the current batch, the pigment formulation
    /// parameters and an integer optimization mode. CalcBatchCorrection reports a single
    /// BatchCorrectionResult.
    /// </summary>
    public unsafe ResultDto<BatchCorrectionResultDto,ErrorDto,DiagnosticsDto> BatchCorrection(double[] new_concentration, BatchInputDto current_batch, List<PigmentFormulationParameterDto> pigments, int optimization_mode) {
      using (var pinManager = new global::Selratia.ScientificEngine.Implementations.LibraryImport.PinManager())
      {
        var c_api_new_concentration = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<double>);
        // The double array goes through CApiSpanPrimitiveExtensions rather than a struct-specific
        // conversion. Whatever it sets up for the array lasts until the using block ends, and the
        // values are neither checked nor scaled.
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpanPrimitiveExtensions.SetFromDto(ref c_api_new_concentration, new_concentration, pinManager);
        var c_api_current_batch = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.BatchInput);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.BatchInputConversionExtension.SetFromDto(ref c_api_current_batch, current_batch, pinManager);
        var c_api_pigments = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.PigmentFormulationParameter>);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.PigmentFormulationParameterConversionExtension.SetFromDto(ref c_api_pigments, pigments, pinManager);
        var c_api_optimization_mode = 0;
        // optimization_mode is an int passed unchanged. Which numbers are accepted, and what each
        // one selects, is decided by CalcBatchCorrection.
        c_api_optimization_mode = optimization_mode;
        BatchCorrectionResultDto result = default(BatchCorrectionResultDto);
        ErrorDto error = default(ErrorDto);
        DiagnosticsDto diagnostics = default(DiagnosticsDto);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalcInterop.CalcBatchCorrection(
          c_api_new_concentration, 
          c_api_current_batch, 
          c_api_pigments, 
          c_api_optimization_mode, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.BatchCorrectionResult* r) => {
            // One BatchCorrectionResult is converted into a BatchCorrectionResultDto, and that DTO
            // is what the success path returns.
            result = global::Selratia.ScientificEngine.Implementations.LibraryImport.BatchCorrectionResultToDtoExtension.ToDto(ref *r);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Error* e) => {
            error = global::Selratia.ScientificEngine.Implementations.LibraryImport.ErrorToDtoExtension.ToDto(ref *e);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Diagnostics* e) => {
            diagnostics = global::Selratia.ScientificEngine.Implementations.LibraryImport.DiagnosticsToDtoExtension.ToDto(ref *e);
          }
        );
        // Example: CalcBatchCorrection rejects the optimization mode through the error callback
        // and never calls the result callback. This branch then returns the converted ErrorDto.
        if (error != null) 
        {
          return new ResultDto<BatchCorrectionResultDto,ErrorDto,DiagnosticsDto>(error);
        }
        else if (result != null) 
        {
          if (diagnostics != null) 
          {
            return new ResultDto<BatchCorrectionResultDto,ErrorDto,DiagnosticsDto>(result, diagnostics);
          }
          else 
          {
            return new ResultDto<BatchCorrectionResultDto,ErrorDto,DiagnosticsDto>(result);
          }
        }
        else  
        {
          throw new Exception("Call produced no result");
        }
      }
    }
    
    /// <summary>
    /// Combines a recipe with a list of basic pigments and gets back one BasicPigment. The same
    /// interop type appears on both sides: it goes in as a span and comes back as a single struct.
    /// </summary>
    public unsafe ResultDto<BasicPigmentDto,ErrorDto,DiagnosticsDto> RecyclingCompound(RecipeDto recipe, List<BasicPigmentDto> pigments) {
      using (var pinManager = new global::Selratia.ScientificEngine.Implementations.LibraryImport.PinManager())
      {
        var c_api_recipe = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.Recipe);
        // The recipe DTO becomes one Recipe struct, filled in place and registered with the shared
        // pinManager.
        global::Selratia.ScientificEngine.Implementations.LibraryImport.RecipeConversionExtension.SetFromDto(ref c_api_recipe, recipe, pinManager);
        var c_api_pigments = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CApiSpan<global::Selratia.ScientificEngine.Implementations.LibraryImport.BasicPigment>);
        // This uses the same BasicPigment span conversion as PigmentColors.
        global::Selratia.ScientificEngine.Implementations.LibraryImport.BasicPigmentConversionExtension.SetFromDto(ref c_api_pigments, pigments, pinManager);
        BasicPigmentDto result = default(BasicPigmentDto);
        ErrorDto error = default(ErrorDto);
        DiagnosticsDto diagnostics = default(DiagnosticsDto);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalcInterop.CalcRecyclingCompound(
          c_api_recipe, 
          c_api_pigments, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.BasicPigment* r) => {
            // The reported BasicPigment is converted back through BasicPigmentToDtoExtension, so
            // the result has the same DTO type as the items in the pigments argument.
            result = global::Selratia.ScientificEngine.Implementations.LibraryImport.BasicPigmentToDtoExtension.ToDto(ref *r);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Error* e) => {
            error = global::Selratia.ScientificEngine.Implementations.LibraryImport.ErrorToDtoExtension.ToDto(ref *e);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Diagnostics* e) => {
            diagnostics = global::Selratia.ScientificEngine.Implementations.LibraryImport.DiagnosticsToDtoExtension.ToDto(ref *e);
          }
        );
        // An error takes precedence here too, so a reported pigment is discarded when an error is
        // also reported.
        if (error != null) 
        {
          return new ResultDto<BasicPigmentDto,ErrorDto,DiagnosticsDto>(error);
        }
        else if (result != null) 
        {
          if (diagnostics != null) 
          {
            return new ResultDto<BasicPigmentDto,ErrorDto,DiagnosticsDto>(result, diagnostics);
          }
          else 
          {
            return new ResultDto<BasicPigmentDto,ErrorDto,DiagnosticsDto>(result);
          }
        }
        else  
        {
          throw new Exception("Call produced no result");
        }
      }
    }
    
    /// <summary>
    /// Sends one CorrectionInput, built from correction_input in a single conversion, to
    /// CalcCalculateCorrection. It returns one CorrectionResult converted into its DTO.
    /// </summary>
    public unsafe ResultDto<CorrectionResultDto,ErrorDto,DiagnosticsDto> CalculateCorrection(CorrectionInputDto correction_input) {
      using (var pinManager = new global::Selratia.ScientificEngine.Implementations.LibraryImport.PinManager())
      {
        var c_api_correction_input = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CorrectionInput);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CorrectionInputConversionExtension.SetFromDto(ref c_api_correction_input, correction_input, pinManager);
        CorrectionResultDto result = default(CorrectionResultDto);
        ErrorDto error = default(ErrorDto);
        DiagnosticsDto diagnostics = default(DiagnosticsDto);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalcInterop.CalcCalculateCorrection(
          c_api_correction_input, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.CorrectionResult* r) => {
            // One CorrectionResult becomes one CorrectionResultDto. If this callback is not
            // invoked, result stays null.
            result = global::Selratia.ScientificEngine.Implementations.LibraryImport.CorrectionResultToDtoExtension.ToDto(ref *r);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Error* e) => {
            error = global::Selratia.ScientificEngine.Implementations.LibraryImport.ErrorToDtoExtension.ToDto(ref *e);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Diagnostics* e) => {
            diagnostics = global::Selratia.ScientificEngine.Implementations.LibraryImport.DiagnosticsToDtoExtension.ToDto(ref *e);
          }
        );
        // The same selection as elsewhere: error first, then result with or without diagnostics,
        // else throw.
        if (error != null) 
        {
          return new ResultDto<CorrectionResultDto,ErrorDto,DiagnosticsDto>(error);
        }
        else if (result != null) 
        {
          if (diagnostics != null) 
          {
            return new ResultDto<CorrectionResultDto,ErrorDto,DiagnosticsDto>(result, diagnostics);
          }
          else 
          {
            return new ResultDto<CorrectionResultDto,ErrorDto,DiagnosticsDto>(result);
          }
        }
        else  
        {
          throw new Exception("Call produced no result");
        }
      }
    }
    
    /// <summary>
    /// The only method here that accepts a CancellationToken. It adds a flag that the token can set
    /// and that is passed to CalcCalculateCombinatorics. After the call it throws
    /// OperationCanceledException if cancellation was requested, before looking at any error or
    /// result.
    /// </summary>
    public unsafe ResultDto<CombinatoricsResultDto,ErrorDto,DiagnosticsDto> CalculateCombinatorics(CombinatoricsInputDto combinatorics_input, CancellationToken cancellationToken = default) {
      using (var pinManager = new global::Selratia.ScientificEngine.Implementations.LibraryImport.PinManager())
      {
        var c_api_combinatorics_input = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CombinatoricsInput);
        // combinatorics_input is converted into one CombinatoricsInput before the flag is set up.
        // Both end up registered with the same pinManager.
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CombinatoricsInputConversionExtension.SetFromDto(ref c_api_combinatorics_input, combinatorics_input, pinManager);
        // Set up cancellation flag
        var cancellationToken_flag = new int[1];
        // A one-element array gives the flag a heap location that can be handed to PinArray. The
        // value PinArray returns is what the native call receives. The registration below writes
        // into element 0 of the same array, so the two must share storage for the write to be
        // seen.
        var cancellationToken_II_cancellationToken_flag = pinManager.PinArray(cancellationToken_flag);
        // If the token is already cancelled, Register runs the callback at once, so the flag is 1
        // before the native call starts. With the default token the callback never runs and the
        // flag stays 0. Volatile.Write publishes the store to other threads as an ordered write.
        // The registration is disposed when this block ends, after the result has been chosen.
        using (var cancellationRegistration = cancellationToken.Register(() => Volatile.Write(ref cancellationToken_flag[0], 1)))
        {
          CombinatoricsResultDto result = default(CombinatoricsResultDto);
          ErrorDto error = default(ErrorDto);
          DiagnosticsDto diagnostics = default(DiagnosticsDto);
          // Setting the flag only changes what it holds. Nothing here interrupts the call from
          // managed code, so control returns only when CalcCalculateCombinatorics does.
          global::Selratia.ScientificEngine.Implementations.LibraryImport.CalcInterop.CalcCalculateCombinatorics(
            c_api_combinatorics_input, 
            cancellationToken_II_cancellationToken_flag, 
            (global::Selratia.ScientificEngine.Implementations.LibraryImport.CombinatoricsResult* r) => {
              // The result is converted when it is reported, even if cancellation has already been
              // requested. Whether it is kept is decided by the check after the call.
              result = global::Selratia.ScientificEngine.Implementations.LibraryImport.CombinatoricsResultToDtoExtension.ToDto(ref *r);
            }, 
            (global::Selratia.ScientificEngine.Implementations.LibraryImport.Error* e) => {
              error = global::Selratia.ScientificEngine.Implementations.LibraryImport.ErrorToDtoExtension.ToDto(ref *e);
            }, 
            (global::Selratia.ScientificEngine.Implementations.LibraryImport.Diagnostics* e) => {
              diagnostics = global::Selratia.ScientificEngine.Implementations.LibraryImport.DiagnosticsToDtoExtension.ToDto(ref *e);
            }
          );
          // Checked before the error and the result, so cancellation outranks both. Example: the
          // token is cancelled during the call and the native side still reports a full result;
          // this line throws and the result is discarded. If the call finishes before cancellation
          // is requested, the result stands.
          cancellationToken.ThrowIfCancellationRequested();
          if (error != null) 
          {
            return new ResultDto<CombinatoricsResultDto,ErrorDto,DiagnosticsDto>(error);
          }
          else if (result != null) 
          {
            if (diagnostics != null) 
            {
              return new ResultDto<CombinatoricsResultDto,ErrorDto,DiagnosticsDto>(result, diagnostics);
            }
            else 
            {
              return new ResultDto<CombinatoricsResultDto,ErrorDto,DiagnosticsDto>(result);
            }
          }
          else  
          {
            // Reached only when the token was not cancelled and neither the result callback nor
            // the error callback fired.
            throw new Exception("Call produced no result");
          }
        }
      }
    }
    
    /// <summary>
    /// Sends one RecipeCalculationInput to CalcCalculateRecipe and returns one
    /// RecipeCalculationResult. Unlike Recipe, all inputs travel inside the single aggregate
    /// struct.
    /// </summary>
    public unsafe ResultDto<RecipeCalculationResultDto,ErrorDto,DiagnosticsDto> CalculateRecipe(RecipeCalculationInputDto recipe_calculation_input) {
      using (var pinManager = new global::Selratia.ScientificEngine.Implementations.LibraryImport.PinManager())
      {
        var c_api_recipe_calculation_input = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.RecipeCalculationInput);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.RecipeCalculationInputConversionExtension.SetFromDto(ref c_api_recipe_calculation_input, recipe_calculation_input, pinManager);
        RecipeCalculationResultDto result = default(RecipeCalculationResultDto);
        ErrorDto error = default(ErrorDto);
        DiagnosticsDto diagnostics = default(DiagnosticsDto);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalcInterop.CalcCalculateRecipe(
          c_api_recipe_calculation_input, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.RecipeCalculationResult* r) => {
            // One RecipeCalculationResult becomes one RecipeCalculationResultDto, and that DTO is
            // what the success path returns.
            result = global::Selratia.ScientificEngine.Implementations.LibraryImport.RecipeCalculationResultToDtoExtension.ToDto(ref *r);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Error* e) => {
            error = global::Selratia.ScientificEngine.Implementations.LibraryImport.ErrorToDtoExtension.ToDto(ref *e);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Diagnostics* e) => {
            diagnostics = global::Selratia.ScientificEngine.Implementations.LibraryImport.DiagnosticsToDtoExtension.ToDto(ref *e);
          }
        );
        // The same selection as elsewhere: a reported error is returned by itself, and any
        // diagnostics are dropped.
        if (error != null) 
        {
          return new ResultDto<RecipeCalculationResultDto,ErrorDto,DiagnosticsDto>(error);
        }
        else if (result != null) 
        {
          if (diagnostics != null) 
          {
            return new ResultDto<RecipeCalculationResultDto,ErrorDto,DiagnosticsDto>(result, diagnostics);
          }
          else 
          {
            return new ResultDto<RecipeCalculationResultDto,ErrorDto,DiagnosticsDto>(result);
          }
        }
        else  
        {
          throw new Exception("Call produced no result");
        }
      }
    }
    
    /// <summary>
    /// Sends one RecipePredictionInput to CalcPredictRecipe and returns one RecipePredictionResult.
    /// The flow is the same as CalculateRecipe, with different types at both ends.
    /// </summary>
    public unsafe ResultDto<RecipePredictionResultDto,ErrorDto,DiagnosticsDto> PredictRecipe(RecipePredictionInputDto recipe_prediction_input) {
      using (var pinManager = new global::Selratia.ScientificEngine.Implementations.LibraryImport.PinManager())
      {
        var c_api_recipe_prediction_input = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.RecipePredictionInput);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.RecipePredictionInputConversionExtension.SetFromDto(ref c_api_recipe_prediction_input, recipe_prediction_input, pinManager);
        RecipePredictionResultDto result = default(RecipePredictionResultDto);
        ErrorDto error = default(ErrorDto);
        DiagnosticsDto diagnostics = default(DiagnosticsDto);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalcInterop.CalcPredictRecipe(
          c_api_recipe_prediction_input, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.RecipePredictionResult* r) => {
            // One RecipePredictionResult becomes one RecipePredictionResultDto. Without this
            // callback, result stays null.
            result = global::Selratia.ScientificEngine.Implementations.LibraryImport.RecipePredictionResultToDtoExtension.ToDto(ref *r);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Error* e) => {
            error = global::Selratia.ScientificEngine.Implementations.LibraryImport.ErrorToDtoExtension.ToDto(ref *e);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Diagnostics* e) => {
            diagnostics = global::Selratia.ScientificEngine.Implementations.LibraryImport.DiagnosticsToDtoExtension.ToDto(ref *e);
          }
        );
        // An error wins over a result, and having neither ends in the exception below.
        if (error != null) 
        {
          return new ResultDto<RecipePredictionResultDto,ErrorDto,DiagnosticsDto>(error);
        }
        else if (result != null) 
        {
          if (diagnostics != null) 
          {
            return new ResultDto<RecipePredictionResultDto,ErrorDto,DiagnosticsDto>(result, diagnostics);
          }
          else 
          {
            return new ResultDto<RecipePredictionResultDto,ErrorDto,DiagnosticsDto>(result);
          }
        }
        else  
        {
          throw new Exception("Call produced no result");
        }
      }
    }
    
    /// <summary>
    /// Sends one InkOpticalDataCalculationInput to CalcCalculateInkOpticalData. The result type,
    /// InkOpticalDataCalculationResult, is shared by the three ink methods that follow, so a change
    /// to its conversion affects all four.
    /// </summary>
    public unsafe ResultDto<InkOpticalDataCalculationResultDto,ErrorDto,DiagnosticsDto> CalculateInkOpticalData(InkOpticalDataCalculationInputDto input) {
      using (var pinManager = new global::Selratia.ScientificEngine.Implementations.LibraryImport.PinManager())
      {
        var c_api_input = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.InkOpticalDataCalculationInput);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.InkOpticalDataCalculationInputConversionExtension.SetFromDto(ref c_api_input, input, pinManager);
        InkOpticalDataCalculationResultDto result = default(InkOpticalDataCalculationResultDto);
        ErrorDto error = default(ErrorDto);
        DiagnosticsDto diagnostics = default(DiagnosticsDto);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalcInterop.CalcCalculateInkOpticalData(
          c_api_input, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.InkOpticalDataCalculationResult* r) => {
            // InkOpticalDataCalculationResultToDtoExtension is the same converter used by
            // RefineInkOpticalData, CalibrateInkThicknessAndSubstrate and
            // PredictInkCalibrationSamples.
            result = global::Selratia.ScientificEngine.Implementations.LibraryImport.InkOpticalDataCalculationResultToDtoExtension.ToDto(ref *r);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Error* e) => {
            error = global::Selratia.ScientificEngine.Implementations.LibraryImport.ErrorToDtoExtension.ToDto(ref *e);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Diagnostics* e) => {
            diagnostics = global::Selratia.ScientificEngine.Implementations.LibraryImport.DiagnosticsToDtoExtension.ToDto(ref *e);
          }
        );
        // A reported error is returned alone, even if ink optical data was also reported.
        if (error != null) 
        {
          return new ResultDto<InkOpticalDataCalculationResultDto,ErrorDto,DiagnosticsDto>(error);
        }
        else if (result != null) 
        {
          if (diagnostics != null) 
          {
            return new ResultDto<InkOpticalDataCalculationResultDto,ErrorDto,DiagnosticsDto>(result, diagnostics);
          }
          else 
          {
            return new ResultDto<InkOpticalDataCalculationResultDto,ErrorDto,DiagnosticsDto>(result);
          }
        }
        else  
        {
          throw new Exception("Call produced no result");
        }
      }
    }
    
    /// <summary>
    /// Takes an InkOpticalDataRefinementInput and calls CalcRefineInkOpticalData, returning the
    /// same result type as CalculateInkOpticalData. PredictInkCalibrationSamples takes this same
    /// input type but calls a different entry point.
    /// </summary>
    public unsafe ResultDto<InkOpticalDataCalculationResultDto,ErrorDto,DiagnosticsDto> RefineInkOpticalData(InkOpticalDataRefinementInputDto input) {
      using (var pinManager = new global::Selratia.ScientificEngine.Implementations.LibraryImport.PinManager())
      {
        var c_api_input = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.InkOpticalDataRefinementInput);
        // The refinement input is converted exactly as in PredictInkCalibrationSamples. A change
        // to this conversion changes what both native entry points receive.
        global::Selratia.ScientificEngine.Implementations.LibraryImport.InkOpticalDataRefinementInputConversionExtension.SetFromDto(ref c_api_input, input, pinManager);
        InkOpticalDataCalculationResultDto result = default(InkOpticalDataCalculationResultDto);
        ErrorDto error = default(ErrorDto);
        DiagnosticsDto diagnostics = default(DiagnosticsDto);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalcInterop.CalcRefineInkOpticalData(
          c_api_input, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.InkOpticalDataCalculationResult* r) => {
            // The converted DTO has the same type that CalculateInkOpticalData returns, so callers
            // can handle refined and freshly calculated data the same way.
            result = global::Selratia.ScientificEngine.Implementations.LibraryImport.InkOpticalDataCalculationResultToDtoExtension.ToDto(ref *r);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Error* e) => {
            error = global::Selratia.ScientificEngine.Implementations.LibraryImport.ErrorToDtoExtension.ToDto(ref *e);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Diagnostics* e) => {
            diagnostics = global::Selratia.ScientificEngine.Implementations.LibraryImport.DiagnosticsToDtoExtension.ToDto(ref *e);
          }
        );
        // The same selection as elsewhere: error first, then result with or without diagnostics,
        // else throw.
        if (error != null) 
        {
          return new ResultDto<InkOpticalDataCalculationResultDto,ErrorDto,DiagnosticsDto>(error);
        }
        else if (result != null) 
        {
          if (diagnostics != null) 
          {
            return new ResultDto<InkOpticalDataCalculationResultDto,ErrorDto,DiagnosticsDto>(result, diagnostics);
          }
          else 
          {
            return new ResultDto<InkOpticalDataCalculationResultDto,ErrorDto,DiagnosticsDto>(result);
          }
        }
        else  
        {
          throw new Exception("Call produced no result");
        }
      }
    }
    
    /// <summary>
    /// Sends one InkThicknessAndSubstrateCalibrationInput to CalcCalibrateInkThicknessAndSubstrate.
    /// The outcome comes back as InkOpticalDataCalculationResult, like the other ink optical data
    /// methods.
    /// </summary>
    public unsafe ResultDto<InkOpticalDataCalculationResultDto,ErrorDto,DiagnosticsDto> CalibrateInkThicknessAndSubstrate(InkThicknessAndSubstrateCalibrationInputDto input) {
      using (var pinManager = new global::Selratia.ScientificEngine.Implementations.LibraryImport.PinManager())
      {
        var c_api_input = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.InkThicknessAndSubstrateCalibrationInput);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.InkThicknessAndSubstrateCalibrationInputConversionExtension.SetFromDto(ref c_api_input, input, pinManager);
        InkOpticalDataCalculationResultDto result = default(InkOpticalDataCalculationResultDto);
        ErrorDto error = default(ErrorDto);
        DiagnosticsDto diagnostics = default(DiagnosticsDto);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalcInterop.CalcCalibrateInkThicknessAndSubstrate(
          c_api_input, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.InkOpticalDataCalculationResult* r) => {
            // One InkOpticalDataCalculationResult becomes its DTO, through the same converter as
            // the other ink methods.
            result = global::Selratia.ScientificEngine.Implementations.LibraryImport.InkOpticalDataCalculationResultToDtoExtension.ToDto(ref *r);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Error* e) => {
            error = global::Selratia.ScientificEngine.Implementations.LibraryImport.ErrorToDtoExtension.ToDto(ref *e);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Diagnostics* e) => {
            diagnostics = global::Selratia.ScientificEngine.Implementations.LibraryImport.DiagnosticsToDtoExtension.ToDto(ref *e);
          }
        );
        // A reported error is returned by itself, and the calibration result, if any, is
        // discarded.
        if (error != null) 
        {
          return new ResultDto<InkOpticalDataCalculationResultDto,ErrorDto,DiagnosticsDto>(error);
        }
        else if (result != null) 
        {
          if (diagnostics != null) 
          {
            return new ResultDto<InkOpticalDataCalculationResultDto,ErrorDto,DiagnosticsDto>(result, diagnostics);
          }
          else 
          {
            return new ResultDto<InkOpticalDataCalculationResultDto,ErrorDto,DiagnosticsDto>(result);
          }
        }
        else  
        {
          throw new Exception("Call produced no result");
        }
      }
    }
    
    /// <summary>
    /// Uses the same InkOpticalDataRefinementInput and the same result type as
    /// RefineInkOpticalData, but calls CalcPredictInkCalibrationSamples. The entry point is the
    /// only difference between the two methods.
    /// </summary>
    public unsafe ResultDto<InkOpticalDataCalculationResultDto,ErrorDto,DiagnosticsDto> PredictInkCalibrationSamples(InkOpticalDataRefinementInputDto input) {
      using (var pinManager = new global::Selratia.ScientificEngine.Implementations.LibraryImport.PinManager())
      {
        var c_api_input = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.InkOpticalDataRefinementInput);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.InkOpticalDataRefinementInputConversionExtension.SetFromDto(ref c_api_input, input, pinManager);
        InkOpticalDataCalculationResultDto result = default(InkOpticalDataCalculationResultDto);
        ErrorDto error = default(ErrorDto);
        DiagnosticsDto diagnostics = default(DiagnosticsDto);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalcInterop.CalcPredictInkCalibrationSamples(
          c_api_input, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.InkOpticalDataCalculationResult* r) => {
            // The result is converted exactly as in RefineInkOpticalData, so the two methods
            // return the same DTO type.
            result = global::Selratia.ScientificEngine.Implementations.LibraryImport.InkOpticalDataCalculationResultToDtoExtension.ToDto(ref *r);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Error* e) => {
            error = global::Selratia.ScientificEngine.Implementations.LibraryImport.ErrorToDtoExtension.ToDto(ref *e);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Diagnostics* e) => {
            diagnostics = global::Selratia.ScientificEngine.Implementations.LibraryImport.DiagnosticsToDtoExtension.ToDto(ref *e);
          }
        );
        // The same selection as elsewhere: error first, then result with or without diagnostics,
        // else throw.
        if (error != null) 
        {
          return new ResultDto<InkOpticalDataCalculationResultDto,ErrorDto,DiagnosticsDto>(error);
        }
        else if (result != null) 
        {
          if (diagnostics != null) 
          {
            return new ResultDto<InkOpticalDataCalculationResultDto,ErrorDto,DiagnosticsDto>(result, diagnostics);
          }
          else 
          {
            return new ResultDto<InkOpticalDataCalculationResultDto,ErrorDto,DiagnosticsDto>(result);
          }
        }
        else  
        {
          throw new Exception("Call produced no result");
        }
      }
    }
    
    /// <summary>
    /// Sends one CalcDeltaEInput to CalcCalcDeltaE and returns one Delta. The method name already
    /// begins with Calc, so the entry point's name carries the prefix twice.
    /// </summary>
    public unsafe ResultDto<DeltaDto,ErrorDto,DiagnosticsDto> CalcDeltaE(CalcDeltaEInputDto input) {
      using (var pinManager = new global::Selratia.ScientificEngine.Implementations.LibraryImport.PinManager())
      {
        var c_api_input = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.CalcDeltaEInput);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalcDeltaEInputConversionExtension.SetFromDto(ref c_api_input, input, pinManager);
        DeltaDto result = default(DeltaDto);
        ErrorDto error = default(ErrorDto);
        DiagnosticsDto diagnostics = default(DiagnosticsDto);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalcInterop.CalcCalcDeltaE(
          c_api_input, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Delta* r) => {
            // One Delta becomes one DeltaDto. If CalcCalcDeltaE reports no Delta and no error, the
            // method throws below.
            result = global::Selratia.ScientificEngine.Implementations.LibraryImport.DeltaToDtoExtension.ToDto(ref *r);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Error* e) => {
            error = global::Selratia.ScientificEngine.Implementations.LibraryImport.ErrorToDtoExtension.ToDto(ref *e);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Diagnostics* e) => {
            diagnostics = global::Selratia.ScientificEngine.Implementations.LibraryImport.DiagnosticsToDtoExtension.ToDto(ref *e);
          }
        );
        // A reported error is returned alone, and diagnostics are kept only on success.
        if (error != null) 
        {
          return new ResultDto<DeltaDto,ErrorDto,DiagnosticsDto>(error);
        }
        else if (result != null) 
        {
          if (diagnostics != null) 
          {
            return new ResultDto<DeltaDto,ErrorDto,DiagnosticsDto>(result, diagnostics);
          }
          else 
          {
            return new ResultDto<DeltaDto,ErrorDto,DiagnosticsDto>(result);
          }
        }
        else  
        {
          throw new Exception("Call produced no result");
        }
      }
    }
    
    /// <summary>
    /// Sends one InkSubstratePredictionInput to CalcPredictInkSubstrate and returns one
    /// InkSubstratePredictionResult, converted to its DTO.
    /// </summary>
    public unsafe ResultDto<InkSubstratePredictionResultDto,ErrorDto,DiagnosticsDto> PredictInkSubstrate(InkSubstratePredictionInputDto input) {
      using (var pinManager = new global::Selratia.ScientificEngine.Implementations.LibraryImport.PinManager())
      {
        var c_api_input = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.InkSubstratePredictionInput);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.InkSubstratePredictionInputConversionExtension.SetFromDto(ref c_api_input, input, pinManager);
        InkSubstratePredictionResultDto result = default(InkSubstratePredictionResultDto);
        ErrorDto error = default(ErrorDto);
        DiagnosticsDto diagnostics = default(DiagnosticsDto);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalcInterop.CalcPredictInkSubstrate(
          c_api_input, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.InkSubstratePredictionResult* r) => {
            // One InkSubstratePredictionResult becomes one InkSubstratePredictionResultDto.
            // Without this callback, result stays null.
            result = global::Selratia.ScientificEngine.Implementations.LibraryImport.InkSubstratePredictionResultToDtoExtension.ToDto(ref *r);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Error* e) => {
            error = global::Selratia.ScientificEngine.Implementations.LibraryImport.ErrorToDtoExtension.ToDto(ref *e);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Diagnostics* e) => {
            diagnostics = global::Selratia.ScientificEngine.Implementations.LibraryImport.DiagnosticsToDtoExtension.ToDto(ref *e);
          }
        );
        // The same selection as elsewhere: error first, then result with or without diagnostics,
        // else throw.
        if (error != null) 
        {
          return new ResultDto<InkSubstratePredictionResultDto,ErrorDto,DiagnosticsDto>(error);
        }
        else if (result != null) 
        {
          if (diagnostics != null) 
          {
            return new ResultDto<InkSubstratePredictionResultDto,ErrorDto,DiagnosticsDto>(result, diagnostics);
          }
          else 
          {
            return new ResultDto<InkSubstratePredictionResultDto,ErrorDto,DiagnosticsDto>(result);
          }
        }
        else  
        {
          throw new Exception("Call produced no result");
        }
      }
    }
    
    /// <summary>
    /// Sends one VarnishedSubstrateCalibrationInput to CalcCalibrateVarnishedSubstrates and returns
    /// one VarnishedSubstrateCalibrationResult. The convert, call and select steps are the same as
    /// in every other method here.
    /// </summary>
    public unsafe ResultDto<VarnishedSubstrateCalibrationResultDto,ErrorDto,DiagnosticsDto> CalibrateVarnishedSubstrates(VarnishedSubstrateCalibrationInputDto input) {
      using (var pinManager = new global::Selratia.ScientificEngine.Implementations.LibraryImport.PinManager())
      {
        var c_api_input = default(global::Selratia.ScientificEngine.Implementations.LibraryImport.VarnishedSubstrateCalibrationInput);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.VarnishedSubstrateCalibrationInputConversionExtension.SetFromDto(ref c_api_input, input, pinManager);
        VarnishedSubstrateCalibrationResultDto result = default(VarnishedSubstrateCalibrationResultDto);
        ErrorDto error = default(ErrorDto);
        DiagnosticsDto diagnostics = default(DiagnosticsDto);
        global::Selratia.ScientificEngine.Implementations.LibraryImport.CalcInterop.CalcCalibrateVarnishedSubstrates(
          c_api_input, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.VarnishedSubstrateCalibrationResult* r) => {
            // One VarnishedSubstrateCalibrationResult becomes its DTO while the callback runs.
            // Only the DTO outlives the call.
            result = global::Selratia.ScientificEngine.Implementations.LibraryImport.VarnishedSubstrateCalibrationResultToDtoExtension.ToDto(ref *r);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Error* e) => {
            error = global::Selratia.ScientificEngine.Implementations.LibraryImport.ErrorToDtoExtension.ToDto(ref *e);
          }, 
          (global::Selratia.ScientificEngine.Implementations.LibraryImport.Diagnostics* e) => {
            diagnostics = global::Selratia.ScientificEngine.Implementations.LibraryImport.DiagnosticsToDtoExtension.ToDto(ref *e);
          }
        );
        // A reported error is returned alone, and a calibration result reported in the same call
        // is discarded.
        if (error != null) 
        {
          return new ResultDto<VarnishedSubstrateCalibrationResultDto,ErrorDto,DiagnosticsDto>(error);
        }
        else if (result != null) 
        {
          if (diagnostics != null) 
          {
            return new ResultDto<VarnishedSubstrateCalibrationResultDto,ErrorDto,DiagnosticsDto>(result, diagnostics);
          }
          else 
          {
            return new ResultDto<VarnishedSubstrateCalibrationResultDto,ErrorDto,DiagnosticsDto>(result);
          }
        }
        else  
        {
          // Reached when CalcCalibrateVarnishedSubstrates invoked neither the result callback nor
          // the error callback. pinManager is still disposed as the exception leaves the using
          // block.
          throw new Exception("Call produced no result");
        }
      }
    }
  }
}
