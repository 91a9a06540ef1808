/*
 * Positional records define request and response shapes; each response wraps one ResultDto whose
 * first type argument is the payload, alongside ErrorDto and DiagnosticsDto.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record RecipeSeResponse(ResultDto<PredictedSampleDto, ErrorDto, DiagnosticsDto> Result);

/// <summary>
/// Pigments is a List, so record equality compares it by reference: two requests with identical
/// pigment contents in separate lists are not equal.
/// </summary>
public record SolidsSeRequest(
        SolidsInputDto SolidsInput,
        List<PigmentFormulationParameterDto> Pigments
    );

public record SolidsSeResponse(ResultDto<SolidsResultDto, ErrorDto, DiagnosticsDto> Result);

public record RecyclingCompoundSeRequest(
        RecipeDto Recipe,
        List<ColibriBasicPigmentDto> Pigments
    );

public record RecyclingCompoundSeResponse(ResultDto<BasicPigmentDto, ErrorDto, DiagnosticsDto> Result);

public record RefineInkOpticalDataSeRequest(
        ColibriInkOpticalDataRefinementInputDto Input
    );

public record RefineInkOpticalDataSeResponse(ResultDto<InkOpticalDataCalculationResultDto, ErrorDto, DiagnosticsDto> Result);
