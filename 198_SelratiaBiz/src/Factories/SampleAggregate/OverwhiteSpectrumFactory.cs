/*
 * Creates OverwhiteSpectrum entities, which share their spectrum fields with other spectra and may
 * carry one attached OverblackSpectrum. Shared fields are filled by IAbstractSpectrumFactory on an
 * entity taken from the base Create. The attached over-black spectrum is then set: a copy from
 * IOverblackSpectrumFactory when copying, or the caller's instance when creating from values.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;

namespace Selratia.Biz.Factories.SampleAggregate;

public class OverwhiteSpectrumFactory : EntityFactoryBase<OverwhiteSpectrum>, IOverwhiteSpectrumFactory
{
    private readonly IAbstractSpectrumFactory abstractSpectrumFactory;
    private readonly IOverblackSpectrumFactory overblackSpectrumFactory;

    public OverwhiteSpectrumFactory(IAbstractSpectrumFactory abstractSpectrumFactory, IOverblackSpectrumFactory overblackSpectrumFactory)
    {
        this.abstractSpectrumFactory = abstractSpectrumFactory;
        this.overblackSpectrumFactory = overblackSpectrumFactory;
    }

    /// <summary>
    /// Copies elements in enumeration order into a new list. An empty input gives an empty list,
    /// and a null input fails the argument check.
    /// </summary>
    public List<OverwhiteSpectrum> Copy(IReadOnlyCollection<OverwhiteSpectrum> overwhiteSpectra)
    {
        Check.ArgumentNullCheck(overwhiteSpectra, nameof(overwhiteSpectra), nameof(Copy));

        var newOverwhiteSpectra = new List<OverwhiteSpectrum>();
        foreach(OverwhiteSpectrum overwhiteSpectrum in overwhiteSpectra)
        {
            newOverwhiteSpectra.Add(Copy(overwhiteSpectrum));
        }

        return newOverwhiteSpectra;
    }

    public OverwhiteSpectrum Copy(OverwhiteSpectrum overwhiteSpectrum)
    {
        OverwhiteSpectrum newOverwhiteSpectrum = Create();
        abstractSpectrumFactory.Copy(newOverwhiteSpectrum, overwhiteSpectrum);
        // The attached over-black spectrum gets its own copy from the over-black factory rather
        // than the source's instance. A missing one is set as null.
        newOverwhiteSpectrum.SetOverblackSpectrum(overwhiteSpectrum.OverblackSpectrum == null ? null : overblackSpectrumFactory.Copy(overwhiteSpectrum.OverblackSpectrum));
        return newOverwhiteSpectrum;
    }

    /// <summary>
    /// The given overblackSpectrum is attached as passed, without copying, and may be null.
    /// </summary>
    public OverwhiteSpectrum Create(int sequence, double[] spectralData, string label, string info, double? instrumentCorrection, string illuminationAngle, string detectionAngle, SpectrumCondition spectrumCondition, OverblackSpectrum overblackSpectrum)
    {
        OverwhiteSpectrum newOverwhiteSpectrum = Create();
        abstractSpectrumFactory.Copy(newOverwhiteSpectrum, sequence, spectralData, label, info, instrumentCorrection, illuminationAngle, detectionAngle, spectrumCondition);
        newOverwhiteSpectrum.SetOverblackSpectrum(overblackSpectrum);
        return newOverwhiteSpectrum;
    }

    /// <summary>
    /// Exposes the protected blank-entity creation through the interface.
    /// </summary>
    public OverwhiteSpectrum CreateOverwhiteSpectrum()
    {
        return Create();
    }
}
