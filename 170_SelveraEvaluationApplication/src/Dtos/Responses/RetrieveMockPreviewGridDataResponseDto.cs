/*
 * Response record of preview grid rows plus a cursor string, shaped like the job preview response.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record RetrieveMockPreviewGridDataResponseDto(
    IReadOnlyList<PreviewGridRowDto> PreviewGridRows,
    string Cursor);
