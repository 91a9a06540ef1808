/*
 * Defines the two measurement modes, Spot and Scan, as a closed set of instances registered by id
 * in a static dictionary. Each instance carries the SDK measure type to pass on. Ids resolve back
 * to instances with Spot as the fallback, and the display text is produced on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Myiro1;

public class MeasurementType
{
    /// <summary>
    /// Declared before Spot and Scan so that it exists when their constructors add to it.
    /// </summary>
    private static readonly Dictionary<string, MeasurementType> AllElementsDictionary = new();

    public static readonly MeasurementType Spot = new("Spot", () => TextRes.Spot, FDX_eMeasureType.eMeasureType_Spot);
    public static readonly MeasurementType Scan = new("Scan", () => TextRes.Scan, FDX_eMeasureType.eMeasureType_Scan);

    public string Id { get; }
    private Func<string> LiteralDelegate { get; }
    public FDX_eMeasureType EMeasureType { get; }



    private MeasurementType(string id, Func<string> literalDelegate, FDX_eMeasureType eMeasureType)
    {
        Id = id;
        LiteralDelegate = literalDelegate;
        EMeasureType = eMeasureType;
        AllElementsDictionary.Add(Id, this);
    }



    public static List<MeasurementType> CompatibleElements()
    {
        return AllElementsDictionary.Values.ToList();
    }



    public override string ToString()
    {
        return DisplayName;
    }



    /// <summary>
    /// Calls the delegate on every access rather than storing the text, then trims surrounding
    /// whitespace.
    /// </summary>
    public string DisplayName => LiteralDelegate().Trim();



    public static MeasurementType FromIdOrDefault(string id)
    {
        if (!AllElementsDictionary.ContainsKey(id))
        {
            return Default();
        }

        return AllElementsDictionary[id];
    }



    public bool IsAScanningMode()
    {
        // Reference comparison is enough because the private constructor allows no instances
        // beyond Spot and Scan.
        return Scan == this;
    }



    public static MeasurementType Default()
    {
        return Spot;
    }
}
