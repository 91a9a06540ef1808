/*
 * Creates OverblackSpectrum entities, either blank, from raw field values, or as copies of
 * existing ones. All spectrum data is filled in by IAbstractSpectrumFactory, on a fresh entity
 * taken from the base Create.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;

namespace Selratia.Biz.Factories.SampleAggregate;

public class OverblackSpectrumFactory : EntityFactoryBase<OverblackSpectrum>, IOverblackSpectrumFactory
{
    private readonly IAbstractSpectrumFactory abstractSpectrumFactory;

    public OverblackSpectrumFactory(IAbstractSpectrumFactory abstractSpectrumFactory)
    {
        this.abstractSpectrumFactory = abstractSpectrumFactory;
    }

    /// <summary>
    /// Copies every element in order into a new list, so an empty input yields an empty list. A
    /// null input fails the argument check.
    /// </summary>
    public List<OverblackSpectrum> Copy(IReadOnlyCollection<OverblackSpectrum> overwhiteSpectra)
    {
        Check.ArgumentNullCheck(overwhiteSpectra, nameof(overwhiteSpectra), nameof(Copy));

        var newOverwhiteSpectra = new List<OverblackSpectrum>();
        foreach(OverblackSpectrum overwhiteSpectrum in overwhiteSpectra)
        {
            newOverwhiteSpectra.Add(Copy(overwhiteSpectrum));
        }

        return newOverwhiteSpectra;
    }

    /// <summary>
    /// Unlike the list overload, this one has no null check: the argument goes straight to
    /// abstractSpectrumFactory.Copy.
    /// </summary>
    public OverblackSpectrum Copy(OverblackSpectrum overwhiteSpectrum)
    {
        OverblackSpectrum newOverwhiteSpectrum = Create();
        abstractSpectrumFactory.Copy(newOverwhiteSpectrum, overwhiteSpectrum);
        return newOverwhiteSpectrum;
    }

    /// <summary>
    /// Uses the overload of abstractSpectrumFactory.Copy that takes the individual spectrum fields
    /// instead of a source entity.
    /// </summary>
    public OverblackSpectrum Create(int sequence, double[] spectralData, string label, string info, double? instrumentCorrection, string illuminationAngle, string detectionAngle, SpectrumCondition spectrumCondition)
    {
        OverblackSpectrum newOverblackSpectrum = Create();
        abstractSpectrumFactory.Copy(newOverblackSpectrum, sequence, spectralData, label, info, instrumentCorrection, illuminationAngle, detectionAngle, spectrumCondition);
        return newOverblackSpectrum;
    }

    /// <summary>
    /// Exposes the protected blank-entity creation through the interface.
    /// </summary>
    public OverblackSpectrum CreateOverblackSpectrum()
    {
        return Create();
    }
}
