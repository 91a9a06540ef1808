namespace Selvera.Evaluation.Application.Dtos.Responses;

/// <summary>
/// Represents the response from an import operation.
/// </summary>
public record ImportResponseDto(
    Guid FileId,
    IList<ImportedColorSummaryDto> Colors);
