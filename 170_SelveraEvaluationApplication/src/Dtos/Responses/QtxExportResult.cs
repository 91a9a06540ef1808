/*
 * Holds the exported file's bytes together with the file name they go with.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public record QtxExportResult(byte[] Content, string FileName);
