namespace Selratia.ImportExportTools.Abstractions.Dtos;

/// <summary>
/// Represents evaluation condition parameters for color measurements.
/// </summary>
/// <param name="IlluminantObserver">The illuminant and observer conditions used for color evaluation.</param>
public record ImportExportEvaluationCondition(ImportExportIlluminantObserver IlluminantObserver);
