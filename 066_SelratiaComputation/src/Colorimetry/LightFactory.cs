/*
 * Every GetInstance overload, the explicit interface ones included, ends in one GetOrAdd on a
 * static cache, so all LightFactory instances share one Light per format, observer, illuminant and
 * bandpass combination. The spectral tables are static too. The fixed ones come from LightTables,
 * and the colour matching functions are cut from 1 nm tables at type initialization. The two
 * user-defined spectra are swapped by SetUd1 and SetUd2, which then evict every cached Light keyed
 * by that illuminant, so the next request builds from the new array.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using Selratia.Compute.Entities;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Colorimetry;

/// <summary>
/// Hands out the Light of a spectrum format, observer, illuminant and bandpass state, one cached
/// instance per combination. Holds the 5 nm spectra (370 to 780 nm, 83 values) that Light
/// integrates for the illuminants without ASTM tables, the two user-defined illuminants, and the
/// CIE 1931 2° and 1964 10° colour matching functions on the same grid.
/// </summary>
public class LightFactory : ILightFactory
{
    /// <summary>
    /// Observer and illuminant are keyed by their int and string forms, so the int/string overload
    /// and the typed one land on the same entry.
    /// </summary>
    private static readonly ConcurrentDictionary<(int Format, int Observer, string Illuminant, BandpassCorrectedState Bandpass), Light> Cache = new();

    private static string[] activeIlluminants = Array.Empty<string>();
    /// <summary>
    /// Built once at type initialization. SetAllIlluminants replaces the array reference, and
    /// nothing here copies it.
    /// </summary>
    private static string[] allIlluminants = StdIlluminant.AllStdIlluminants.Select(i => (string)i).ToArray();

    public static double[] LiNa => LightTables.LiNa;
    public static double[] LiUl30 => LightTables.LiUl30;
    public static double[] LiD65UvCut => LightTables.LiD65UvCut;
    /// <summary>
    /// Starts as 83 zeros. SetUd1 puts the caller's array reference in its place, so later changes
    /// to that array are seen through LiUd1.
    /// </summary>
    public static double[] LiUd1 { get; private set; } = new double[83];
    public static double[] LiUd2 { get; private set; } = new double[83];

    public static double[][] Xyz2 { get; } = Sample5Nm(ColorMatchingFunctionsTables1nm.CIE_1931_2deg);
    public static double[][] Xyz10 { get; } = Sample5Nm(ColorMatchingFunctionsTables1nm.CIE_1964_10deg);

    /// <summary>
    /// Each of X, Y and Z is trimmed by AdjustRange, and index i then reads element i*5/Step of it;
    /// with a 1 nm step that is element 5i, so i = 0 to 82 reads elements 0 to 410.
    /// </summary>
    private static double[][] Sample5Nm((Compute.Services.Colorimetry.AstmE2022.DiscreteSpectrum X, Compute.Services.Colorimetry.AstmE2022.DiscreteSpectrum Y, Compute.Services.Colorimetry.AstmE2022.DiscreteSpectrum Z) cmf)
        => new[] { cmf.X, cmf.Y, cmf.Z }.Select(c => c.AdjustRange(370, 780)).Select(c =>
            Enumerable.Range(0, 83).Select(i => c.AsSpan()[i * 5 / c.Step]).ToArray()).ToArray();

    public static ILight GetInstance(int spectrumFormat, int observer, string illuminant, BandpassCorrectedState bandpassCorrected)
        => GetInstance(spectrumFormat, StdObserver.FromInt(observer), StdIlluminant.FromString(illuminant), bandpassCorrected);

    /// <summary>
    /// GetOrAdd may run the factory more than once when first requests for a key are concurrent,
    /// but only one Light is stored and returned to all callers.
    /// </summary>
    public static ILight GetInstance(int spectrumFormat, StdObserver observer, StdIlluminant illuminant, BandpassCorrectedState bandpassCorrected)
        => Cache.GetOrAdd((spectrumFormat, (int)observer, (string)illuminant, bandpassCorrected),
            _ => new Light(spectrumFormat, observer, illuminant, bandpassCorrected));

    ILight ILightFactory.GetInstance(int spectrumFormat, int observer, string illuminant, BandpassCorrectedState bandpassCorrected)
        => GetInstance(spectrumFormat, observer, illuminant, bandpassCorrected);

    ILight ILightFactory.GetInstance(int spectrumFormat, StdObserver observer, StdIlluminant illuminant, BandpassCorrectedState bandpassCorrected)
        => GetInstance(spectrumFormat, observer, illuminant, bandpassCorrected);

    public ILight GetInstance(SpectrumFormat spectrumFormat, StdIlluminantObserver stdIlluminantObserver, BandpassCorrectedState bandpassCorrected)
        => GetInstance(spectrumFormat.ValuesCount, stdIlluminantObserver.Observer, stdIlluminantObserver.Illuminant, bandpassCorrected);

    /// <summary>
    /// A new user-defined spectrum drops the cached lights built from the old one.
    /// </summary>
    public void SetUd1(double[] li)
    {
        LiUd1 = li;
        Forget(StdIlluminant.UD1);
    }

    public double[] GetUd1() => LiUd1;

    public void SetUd2(double[] li)
    {
        LiUd2 = li;
        Forget(StdIlluminant.UD2);
    }

    public double[] GetUd2() => LiUd2;

    public string[] GetActiveIlluminants() => activeIlluminants;

    public void SetActiveIlluminants(string[] newActiveIlluminants) => activeIlluminants = newActiveIlluminants;

    public string[] GetAllIlluminants() => allIlluminants;

    public void SetAllIlluminants(string[] newAllIlluminants) => allIlluminants = newAllIlluminants;

    private static void Forget(StdIlluminant illuminant)
    {
        // The keys are listed first and removed afterwards; every entry of the illuminant goes,
        // whatever its format, observer or bandpass.
        foreach (var key in Cache.Keys.Where(k => k.Illuminant == (string)illuminant).ToList())
        {
            Cache.TryRemove(key, out _);
        }
    }
}
