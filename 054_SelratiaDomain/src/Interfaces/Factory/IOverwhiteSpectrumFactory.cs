/*
 * Produces OverwhiteSpectrum entities in the same ways as the over-black factory. The difference
 * is that the full Create also takes the OverblackSpectrum to pair with the new over-white
 * spectrum.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Factory;

public interface IOverwhiteSpectrumFactory : IEntityFactoryBase<OverwhiteSpectrum>
{
    List<OverwhiteSpectrum> Copy(IReadOnlyCollection<OverwhiteSpectrum> overwhiteSpectra);
    OverwhiteSpectrum Copy(OverwhiteSpectrum overwhiteSpectrum);

    /// <summary>
    /// Takes the same arguments as the over-black Create, with the matching OverblackSpectrum added
    /// as the last argument.
    /// </summary>
    OverwhiteSpectrum Create(
        int sequence,
        double[] spectralData,
        string label,
        string info,
        double? instrumentCorrection,
        string illuminationAngle,
        string detectionAngle,
        SpectrumCondition spectrumCondition,
        OverblackSpectrum overblackSpectrum);

    OverwhiteSpectrum CreateOverwhiteSpectrum();
}
