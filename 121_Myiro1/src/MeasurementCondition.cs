/*
 * Keeps a fixed set of measurement conditions, each pairing an id, a filter type and an SDK
 * illuminant value, and looks them up by id with M0 as the fallback. Each constant registers
 * itself in a shared static dictionary from its private constructor, so the registry holds exactly
 * the instances declared below.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Myiro1;

public class MeasurementCondition
{
    private readonly FilterType filterType;

    /// <summary>
    /// Must stay declared above M0, M1 and M2: static fields initialize in textual order, so
    /// otherwise the constructors would add to a null dictionary.
    /// </summary>
    private static readonly Dictionary<string, MeasurementCondition> AllElementsDictionary = new();

    public static readonly MeasurementCondition M0 = new("M0", FilterType.M0, FDX_eIlluminant.eIlluminant_M0);
    public static readonly MeasurementCondition M1 = new("M1", FilterType.M1, FDX_eIlluminant.eIlluminant_M1);
    public static readonly MeasurementCondition M2 = new("M2", FilterType.M2, FDX_eIlluminant.eIlluminant_M2);

    public string Id { get; }
    public FDX_eIlluminant EIlluminant { get; }



    private MeasurementCondition(string id, FilterType filterType, FDX_eIlluminant eIlluminant)
    {
        Id = id;
        this.filterType = filterType;
        EIlluminant = eIlluminant;
        // A repeated id would make Add throw during type initialization.
        AllElementsDictionary.Add(Id, this);
    }



    public static List<MeasurementCondition> CompatibleElements()
    {
        return AllElementsDictionary.Values.ToList();
    }



    public override string ToString()
    {
        return filterType.DisplayName;
    }



    public int CutOff()
    {
        return filterType.FilterCodes[0];
    }



    /// <summary>
    /// Lookup is case-sensitive; an unknown id yields M0, while a null id throws from ContainsKey.
    /// </summary>
    public static MeasurementCondition FromIdOrDefault(string id)
    {
        if (!AllElementsDictionary.ContainsKey(id))
        {
            return Default();
        }

        return AllElementsDictionary[id];
    }



    public static MeasurementCondition Default()
    {
        return M0;
    }
}
