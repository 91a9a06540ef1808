/*
 * Read-only view over an array of spectral values that also records the specular type and whether
 * strength and instrument corrections were applied. It offers indexing, Count and enumeration so
 * computation code can take it as an IReadOnlyList<double>; no member of this type changes the
 * values.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Domain.Constants;
using Selratia.Spectrometer.Abstractions;
using Selratia.Framework.Architecture;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.Computation;

public class ReadOnlyColibriSpectrum : IReadOnlyCollection<double>, IReadOnlyList<double> // IReadOnlyList used by the computation
{
    private readonly double[] spectralData;

    /// <summary>
    /// The copy constructor passes on the source's own array and flags, so both instances read the
    /// same values.
    /// </summary>
    public ReadOnlyColibriSpectrum(ReadOnlyColibriSpectrum readOnlyColibriSpectrum) :
        this(
            readOnlyColibriSpectrum.spectralData,
            readOnlyColibriSpectrum.SpecularType,
            readOnlyColibriSpectrum.IsStrengthCorrected,
            readOnlyColibriSpectrum.IsInstrumentCorrected)
    {

    }
    public ReadOnlyColibriSpectrum(double[] spectralData, SpecularType specularType, bool isStrengthCorrected = false, bool isInstrumentCorrected = false)
    {
        Check.ArgumentNullCheck(spectralData, nameof(spectralData), ".ctor");
        this.spectralData = spectralData;
        SpecularType = specularType;
        IsStrengthCorrected = isStrengthCorrected;
        IsInstrumentCorrected = isInstrumentCorrected;
    }

    #region using linq

    public IEnumerator<double> GetEnumerator()
    {
        // Each enumeration first copies the values into a new list, so enumerating allocates and
        // sees the values as they were when it started.
        return ((IReadOnlyCollection<double>)spectralData.ToList()).GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    public double this[int index] => spectralData[index];

    public int Count => spectralData.Length;

    public SpecularType SpecularType { get; }

    public bool IsGlossIncluded => SpecularType.IsSpecularIncluded;

    public bool IsStrengthCorrected { get; }
    public bool IsInstrumentCorrected { get; }

    #endregion
}
