/*
 * Holds four spectral data series, white and black backing each measured SCI and SCE, for a single
 * export, together with two export conditions. The two conditions are built from one incoming
 * condition and differ only in geometry, D8Sci versus D8Sce. The second constructor pulls the
 * series and the base condition out of spectrum entities and hands them to the first.
 * GetReadonlySpectrum returns a new instance of a nested class that declares no members and is
 * given none of the series or conditions.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz.ImportExport;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.ImportExport.Dispensing;

public class ExportSingleWhiteAndBlackWithSciAndSceSpectrum : IExportSingleWhiteAndBlackWithSciAndSceSpectrum
{
    public ExportSingleWhiteAndBlackWithSciAndSceSpectrum(
        IReadOnlyCollection<double> spectralDataOverWhiteSci,
        IReadOnlyCollection<double> spectralDataOverBlackSci,
        IReadOnlyCollection<double> spectralDataOverWhiteSce,
        IReadOnlyCollection<double> spectralDataOverBlackSce,
        IExportSpectrumCondition exportSpectrumCondition)
    {
        OverWhiteSci = spectralDataOverWhiteSci;
        OverBlackSci = spectralDataOverBlackSci;
        OverWhiteSce = spectralDataOverWhiteSce;
        OverBlackSce = spectralDataOverBlackSce;
        // Every value of the incoming condition except geometry is carried over, Oid included, so
        // both conditions share one Oid. Geometry is set to D8Sci here and D8Sce below, and the
        // incoming geometry is discarded.
        SpectrumConditionSci = new ExportSpectrumCondition(
            SpecularGeometryType.D8Sci,
            exportSpectrumCondition.InstrumentSupplier,
            exportSpectrumCondition.InstrumentTypeId,
            exportSpectrumCondition.InstrumentSerialNumber,
            exportSpectrumCondition.SpectrumFormat,
            exportSpectrumCondition.FilterType,
            exportSpectrumCondition.SpectrumType,
            exportSpectrumCondition.Oid,
            exportSpectrumCondition.Aperture,
            exportSpectrumCondition.CutOff,
            exportSpectrumCondition.BandpassCorrected
        );
        SpectrumConditionSce = new ExportSpectrumCondition(
            SpecularGeometryType.D8Sce,
            exportSpectrumCondition.InstrumentSupplier,
            exportSpectrumCondition.InstrumentTypeId,
            exportSpectrumCondition.InstrumentSerialNumber,
            exportSpectrumCondition.SpectrumFormat,
            exportSpectrumCondition.FilterType,
            exportSpectrumCondition.SpectrumType,
            exportSpectrumCondition.Oid,
            exportSpectrumCondition.Aperture,
            exportSpectrumCondition.CutOff,
            exportSpectrumCondition.BandpassCorrected
        );
    }

    /// <summary>
    /// The white SCI spectrum must not be null, because its data and its condition are read without
    /// a null check. A null black SCI spectrum gives an empty collection. Null SCE spectra pass on
    /// null collections.
    /// </summary>
    public ExportSingleWhiteAndBlackWithSciAndSceSpectrum(
        OverwhiteSpectrum overwhiteSpectrumSci,
        OverblackSpectrum overblackSpectrumSci,
        OverwhiteSpectrum overwhiteSpectrumSce,
        OverblackSpectrum overblackSpectrumSce
    ) :
        this(
            overwhiteSpectrumSci.SpectralData,
            overblackSpectrumSci?.SpectralData ?? [],
            overwhiteSpectrumSce?.SpectralData,
            overblackSpectrumSce?.SpectralData,
            new ExportSpectrumCondition(overwhiteSpectrumSci.SpectrumCondition)
        )
    {
    }

    public IExportSpectrumCondition SpectrumConditionSci { get; }
    public IReadOnlyCollection<double> OverWhiteSci { get; }
    public IReadOnlyCollection<double> OverBlackSci { get; }

    public IExportSpectrumCondition SpectrumConditionSce { get; }
    public IReadOnlyCollection<double> OverWhiteSce { get; }
    public IReadOnlyCollection<double> OverBlackSce { get; }

    public IReadonlySpectrum GetReadonlySpectrum()
    {
        return new S();
    }

    private class S : IReadonlySpectrum
    {
    }
}
