/*
 * Wraps one ImportedColorDetailDto in an immutable positional record with value equality.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record GetColorDetailResponseDto(ImportedColorDetailDto ColorDetail);
