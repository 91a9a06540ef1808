/*
 * Response record giving one batch id, its list of color coordinates and batch counters.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record SaveBatchMeasurementResponseDto(
    Guid BatchId,
    IReadOnlyList<ColorCoordinatesDto> ColorCoordinates,
    BatchCountersDto BatchCounters);
