/*
 * Holds a spectrum measured over white, an optional one measured over black, and their measurement
 * condition. These are either given directly or taken from stored over-white and over-black
 * spectra.
 */
using System.Collections.Generic;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz.ImportExport;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Spectrometer.Abstractions.Interfaces;

namespace Selratia.Domain.ImportExport.Dispensing;

public class ExportSingleWhiteAndBlackSpectrum : IExportSingleWhiteAndBlackSpectrum
{
    public ExportSingleWhiteAndBlackSpectrum(IReadOnlyCollection<double> defaultSpectralData,
        IReadOnlyCollection<double>? defaultSpectralDataOverBlack, IExportSpectrumCondition spectrumCondition)
    {
        OverWhite = defaultSpectralData;
        OverBlack = defaultSpectralDataOverBlack;
        SpectrumCondition = spectrumCondition;
    }

    /// <summary>
    /// The condition is taken from the over-white spectrum only. A null over-black spectrum leaves
    /// OverBlack null.
    /// </summary>
    public ExportSingleWhiteAndBlackSpectrum(OverwhiteSpectrum overwhiteSpectrum, OverblackSpectrum? overblackSpectrum)
        : this(
            overwhiteSpectrum.SpectralData,
            overblackSpectrum?.SpectralData,
            new ExportSpectrumCondition(overwhiteSpectrum
                .SpectrumCondition))
    {
    }

    public IExportSpectrumCondition SpectrumCondition { get; }
    public IReadOnlyCollection<double> OverWhite { get; }
    public IReadOnlyCollection<double>? OverBlack { get; }

    /// <summary>
    /// Returns a new instance of the nested type S on each call.
    /// </summary>
    public IReadonlySpectrum GetReadonlySpectrum()
    {
        return new S();
    }

    private class S : IReadonlySpectrum
    {
    }
}
