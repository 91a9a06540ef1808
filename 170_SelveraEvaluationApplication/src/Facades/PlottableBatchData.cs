/*
 * Immutable record holding one batch's Id, Label, spectra over white and over black, precomputed
 * coordinates over white, serial number and optional gloss.
 */
using Selvera.Evaluation.Domain.Models.JobAggregate;

namespace Selvera.Evaluation.Application.Facades;

/// <summary>
/// Record equality compares the list and collection members by reference, not by their contents,
/// and Gloss may be null.
/// </summary>
public sealed record PlottableBatchData(
    Guid Id,
    string Label,
    IReadOnlyList<Spectrum> SpectraOverWhite,
    IReadOnlyList<Spectrum> SpectraOverBlack,
    IReadOnlyCollection<ColorCoordinates> PrecomputedCoordinatesOverWhite,
    string SerialNumber,
    double? Gloss);
