/*
 * Read-only reporting data for the difference between two colors under one illuminant and
 * observer: component deltas, several color-difference formulas, Hunter deltas, XYZ deltas and
 * metamerism figures.
 */
namespace Selratia.Domain.Interfaces.Biz.Reporting;

public interface IColorDifferenceData
{
    string? Illuminant { get; }
    int Observer { get; }
    double dL { get; }
    double da { get; }
    double db { get; }
    double dC { get; }
    double dH { get; }
    /// <summary>
    /// dE sits alongside the named formulas CMC, FMC2, E94 and E00 as separate properties, so a
    /// report reads whichever one it shows.
    /// </summary>
    double dE { get; }
    double CMC { get; }
    double FMC2 { get; }
    double E94 { get; }
    double E00 { get; }
    double IndexOfMetamerism { get; }
    double ColorInconstancyIndex { get; }
    double dE_Hunter { get; }
    double dab_Hunter { get; }
    double dL_Hunter { get; }
    double da_Hunter { get; }
    double db_Hunter { get; }
    double dX { get; }
    double dY { get; }
    double dZ { get; }
    /// <summary>
    /// Three optional metamerism indices, each paired by number with its own nullable illuminant
    /// name and observer.
    /// </summary>
    double? MetamerismIndex1 { get; }
    double? MetamerismIndex2 { get; }
    double? MetamerismIndex3 { get; }
    string? MetamerismIndex1Illuminant { get; }
    string? MetamerismIndex2Illuminant { get; }
    string? MetamerismIndex3Illuminant { get; }
    int? MetamerismIndex1Observer { get; }
    int? MetamerismIndex2Observer { get; }
    int? MetamerismIndex3Observer { get; }
}
