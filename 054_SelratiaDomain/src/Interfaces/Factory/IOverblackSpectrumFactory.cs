/*
 * Produces OverblackSpectrum entities on top of the shared entity factory base. Callers can copy
 * one spectrum or a read-only collection into a new List, build one from spectral data and
 * measurement metadata, or get a bare instance.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Factory;

public interface IOverblackSpectrumFactory : IEntityFactoryBase<OverblackSpectrum>
{
    List<OverblackSpectrum> Copy(IReadOnlyCollection<OverblackSpectrum> overwhiteSpectra);
    OverblackSpectrum Copy(OverblackSpectrum overwhiteSpectrum);

    OverblackSpectrum Create(
        int sequence,
        double[] spectralData,
        string label,
        string info,
        double? instrumentCorrection,
        string illuminationAngle,
        string detectionAngle,
        SpectrumCondition spectrumCondition);

    OverblackSpectrum CreateOverblackSpectrum();
}
