/*
 * Defines three net-profiler states as static instances registered by Id and by XdsCode during
 * type initialization. Callers can list the states an instrument can use and resolve stored Ids or
 * XdsCodes. Instruments outside CompatibleInstruments are offered Disabled only.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Localization.Abstractions;

namespace AlraLioCi7xxxBase;

public class NetProfilerMode
{
    /// <summary>
    /// Declared above the instances because static initializers run in order and each constructor
    /// adds to both dictionaries. Ids and XdsCodes must be unique, or Add throws.
    /// </summary>
    private static readonly Dictionary<string, NetProfilerMode> AllElementsDictionary = new();
    private static readonly Dictionary<string, NetProfilerMode> AllElementsDictionaryByXdsCode = new();
    private static readonly List<InstrumentType> CompatibleInstruments =
    [
        InstrumentType.AlraLioCi7510, InstrumentType.AlraLioCi7610, InstrumentType.AlraLioCi7810, InstrumentType.AlraLioCi7861
    ];

    public static readonly NetProfilerMode Disabled = new(() => SpectroLiteralsResx.DISABLED, "disabled", "DISABLED");

    public static readonly NetProfilerMode Off = new(() => SpectroLiteralsResx.OFF, "off", "OFF");

    public static readonly NetProfilerMode On = new(() => SpectroLiteralsResx.ON, "on", "ON");

    private readonly System.Func<string> literalDelegate;

    private NetProfilerMode(System.Func<string> literalDelegate, string id, string xdsCode)
    {
        this.literalDelegate = literalDelegate;
        Id = id;
        XdsCode = xdsCode;
        AllElementsDictionary.Add(Id, this);
        AllElementsDictionaryByXdsCode.Add(XdsCode, this);
    }

    public string Id { get; }
    public string XdsCode { get; }

    public static bool IsCompatible(InstrumentType instrumentType)
    {
        return CompatibleInstruments.Contains(instrumentType);
    }

    public static List<NetProfilerMode> CompatibleElements(InstrumentType instrumentType)
    {
        // An incompatible instrument gets a one-item list holding Disabled; a compatible one gets
        // all three states.
        if (IsCompatible(instrumentType) == false) return [Disabled];

        return AllElementsDictionary.Values.ToList();
    }

    public static string CorrespondingXdsOptionName()
    {
        return "NetProfiler";
    }

    public override string ToString()
    {
        return literalDelegate();
    }

    /// <summary>
    /// Unknown Ids fall back to Disabled. A null id throws in ContainsKey.
    /// </summary>
    public static NetProfilerMode FromIdOrDefault(string id)
    {
        if (AllElementsDictionary.ContainsKey(id) == false) return Default();

        return AllElementsDictionary[id];
    }

    /// <summary>
    /// Returns null for an unknown code instead of a default, and matching is case-sensitive.
    /// </summary>
    public static NetProfilerMode FromXdsCode(string xdsCode)
    {
        if (AllElementsDictionaryByXdsCode.ContainsKey(xdsCode) == false) return null;

        return AllElementsDictionaryByXdsCode[xdsCode];
    }

    public static NetProfilerMode Default()
    {
        return Disabled;
    }
}
