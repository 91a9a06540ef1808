/*
 * Runs optical data calculation and calibration-sample prediction through the ISelratiaCalc
 * engine. The input wrapper turns domain objects into engine DTOs, which are sent as request
 * objects. The engine's result envelope is then unwrapped: when is_error is set, a plain Exception
 * carrying the engine's error message is thrown, and otherwise the payload is returned. The
 * domain-level CalculateAll overload only builds the input and hands it to the DTO overload.
 */
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Domain;
using Selratia.Computation.Matching.Extensions;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.ScientificEngine.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Matching.Calculation;

public class NewOpticalDataCalculator(
    OpticalDataCalculationInputWrapper opticalDataCalculationInputWrapper,
    ISelratiaCalc calc
    )
{
    public SelratiaOpticalDataCalculationResultDto CalculateAll(ColorantSet colorantSet,
        ScientificEngineModel scientificEngineModel,
        bool volumetric,
        SpectrumCondition spectrumCondition)
    {
        ColibriOpticalDataCalculationInputDto input = opticalDataCalculationInputWrapper.GetOpticalDataCalculationInputDto(colorantSet, scientificEngineModel, volumetric, spectrumCondition);
        return CalculateAll(input);
    }

    public SelratiaOpticalDataCalculationResultDto CalculateAll(ColibriOpticalDataCalculationInputDto opticalDataCalculationInputDto)
    {
        // The response carries both the result envelope and the ingredients the engine skipped, so
        // both are read from it.
        AllOpticalDataSeResponse seResponse = calc.AllOpticalData(new AllOpticalDataSeRequest(opticalDataCalculationInputDto));
        ResultDto<OpticalDataCalculationResultDto, ErrorDto, DiagnosticsDto> resultDto = seResponse.Result;
        // The error flag is checked before result is touched, so callers never receive a failed
        // payload.
        if (resultDto.is_error)
        {
            throw new Exception(resultDto.err.error_message);
        }

        // Each skipped ingredient becomes its warning text, and these are returned next to the
        // successful result instead of failing the call.
        return new SelratiaOpticalDataCalculationResultDto(resultDto.result,
            seResponse.SkippedIngredients.Select(i => i.ColibriWarning).ToList());
    }

    public CalibrationSamplePredictionResultDto Predict(OpticalDataIngredientSet ingredientSet)
    {
        // All four engine inputs are derived from the same ingredient set, so pigments,
        // calibration samples, light and substrates describe one consistent case.
        List<ColibriOpticalDataPigmentInputDto> pigmentInputDtos = opticalDataCalculationInputWrapper.GetOpticalDataPigmentInputDtos(ingredientSet);
        List<ColibriCalibrationSampleDto> calibrationSampleDtos =
            opticalDataCalculationInputWrapper.GetCalibrationSampleDtos(ingredientSet);
        // Prediction asks for the light data with BandpassCorrectedState.NotCorrected.
        LightDto lightDto = opticalDataCalculationInputWrapper.GetLightDto(ingredientSet, BandpassCorrectedState.NotCorrected);
        List<ColibriMeasuredSubstrateDto> measuredSubstrateDtos = opticalDataCalculationInputWrapper.GetSubstrateDtos(ingredientSet);

        // The ingredient set's scientific engine model is converted to the prediction model DTO
        // the engine expects.
        PredictSeResponse predictSeResponse = calc.Predict(
            new PredictSeRequest(calibrationSampleDtos,
                pigmentInputDtos,
                measuredSubstrateDtos,
                lightDto,
                ingredientSet.ScientificEngineModel.ToPredictionModelDto()));

        ResultDto<CalibrationSamplePredictionResultDto, ErrorDto, DiagnosticsDto> resultDto = predictSeResponse.Result;
        if (resultDto.is_error)
        {
            throw new Exception(resultDto.err.error_message);
        }

        return resultDto.result;
    }
}
