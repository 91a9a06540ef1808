namespace Selvera.Evaluation.Application.Dtos.Responses;

/// <summary>
/// HTTP response DTO for preview grid data.
/// </summary>
public record RetrieveJobPreviewGridDataResponseDto(
    IReadOnlyList<PreviewGridRowDto> PreviewGridRows,
    string Cursor);
