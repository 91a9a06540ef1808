/*
 * Bundles spectral curve entries and color difference plot entries as two read-only lists.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record RetrieveJobBatchDataResponseDto(
    IReadOnlyList<SpectralCurveDataDto> SpectralCurveData,
    IReadOnlyList<ColorDifferencePlotDataDto> ColorDifferencePlotData);
