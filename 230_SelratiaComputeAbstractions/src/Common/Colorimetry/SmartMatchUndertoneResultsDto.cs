namespace Selratia.Compute.Abstractions.Common.Colorimetry;


/// <summary>
/// Positional record with a delta and a level, compared by value.
/// </summary>
public record SmartMatchUndertoneResultsDto(double SmartmatchDelta, double SmartmatchLevel);
