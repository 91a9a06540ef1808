/*
 * Wraps the two supported spectrum formats as single instances, registered in a dictionary keyed
 * by the integer value of their format enum. Each instance exposes its format's first value, step
 * and value count. Lookup by id falls back to R4001031 when the id is unknown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Spectrometer.Abstractions.Constants;

namespace AlraLioCi7xxxBase;

public class Wavelength
{
    /// <summary>
    /// This must stay above the instances so it exists when their constructors add to it. Two
    /// formats with the same enum value would throw during type initialization.
    /// </summary>
    private static readonly Dictionary<Int32, Wavelength> AllElementsDictionary = new();
    public static readonly Wavelength R4001031 = new(SpectrumFormat.R4001031);
    public static readonly Wavelength R3801036 = new(SpectrumFormat.R3801036);
    public readonly SpectrumFormat SpectrumFormat;

    private Wavelength(SpectrumFormat spectrumFormat)
    {
        SpectrumFormat = spectrumFormat;

        AllElementsDictionary.Add(Id, this);
    }

    public Int32 Id => (Int32)SpectrumFormat.Enum;

    public Int32 FirstValue => SpectrumFormat.FirstValue;

    public Int32 Step => SpectrumFormat.Step;

    public Int32 ValuesCount => SpectrumFormat.ValuesCount;

    public static List<Wavelength> CompatibleElements()
    {
        return AllElementsDictionary.Values.ToList();
    }

    public override String ToString()
    {
        return SpectrumFormat.ToString();
    }

    public static Wavelength FromIdOrDefault(Int32 id)
    {
        if (!AllElementsDictionary.ContainsKey(id))
        {
            return Default();
        }

        return AllElementsDictionary[id];
    }

    public static Wavelength Default()
    {
        return R4001031;
    }
}
