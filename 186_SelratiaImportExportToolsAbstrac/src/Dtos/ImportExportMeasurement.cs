using System;
using System.Collections.Generic;

namespace Selratia.ImportExportTools.Abstractions.Dtos;

/// <summary>
/// Represents a color measurement with spectra and metadata.
/// </summary>
public record ImportExportMeasurement(
    ImportExportFactsConditions FactsConditions,
    IReadOnlyCollection<IReadOnlyCollection<double>> OverwhiteSpectra,
    IReadOnlyCollection<IReadOnlyCollection<double>> OverblackSpectra,
    DateTime MeasureDateTime)
{
    /// <summary>
    /// Gets the overwhite measured spectrum. Where overwhite refers to the measurement including the white substrate base.
    /// </summary>
    public IReadOnlyCollection<IReadOnlyCollection<double>> OverwhiteSpectra { get; init; } = OverwhiteSpectra;

    /// <summary>
    /// Gets the overblack measured spectrum. Where overblack refers to the measurement over a black substrate base.
    /// </summary>
    public IReadOnlyCollection<IReadOnlyCollection<double>> OverblackSpectra { get; private set; } = OverblackSpectra;

    /// <summary>
    /// Sets the overblack spectra.
    /// </summary>
    /// <param name="overblack">The overblack spectra to set.</param>
    public void SetOverblack(IReadOnlyCollection<IReadOnlyCollection<double>> overblack) => OverblackSpectra = overblack;

    /// <summary>
    /// Gets the measurement conditions and metadata.
    /// </summary>
    public ImportExportFactsConditions FactsConditions { get; init; } = FactsConditions;

    /// <summary>
    /// Gets the date and time when the measurement was taken.
    /// </summary>
    public DateTime MeasureDateTime { get; init; } = MeasureDateTime;
}
