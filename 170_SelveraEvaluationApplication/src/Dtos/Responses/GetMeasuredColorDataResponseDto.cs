/*
 * Wraps a single measured color detail DTO as a response record.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record GetMeasuredColorDataResponseDto(
	MeasuredColorDetailDto ColorDetail);
