namespace Selvera.Evaluation.Application.Dtos.Responses;

/// <summary>
/// Represents the response containing the color data.
/// </summary>
public record ManualColorDataResponseDto(
    ManualColorDetailDto ColorDetail);
