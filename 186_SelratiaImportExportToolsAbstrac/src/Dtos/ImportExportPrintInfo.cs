namespace Selratia.ImportExportTools.Abstractions.Dtos;

/// <summary>
/// Represents printing information associated with a sample.
/// </summary>
/// <param name="PrintId">The identifier of the print.</param>
/// <param name="ToneLevel">The tone level of the print.</param>
/// <param name="FulltonePrintId">The identifier of the associated fulltone print.</param>
public record ImportExportPrintInfo(
    string PrintId,
    double ToneLevel,
    string? FulltonePrintId);
