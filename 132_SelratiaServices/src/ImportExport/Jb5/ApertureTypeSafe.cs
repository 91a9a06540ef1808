/*
 * Implements a string-backed enumeration. Each static instance adds itself to a shared name
 * dictionary when it is constructed, so GetFromStringOrDefault can map a name back to its instance
 * and falls back to Undefined (empty name) for unknown names.
 */
using System.Collections.Generic;

namespace Selratia.Services.ImportExport.Jb5;

public class ApertureTypeSafe
{
    /// <summary>
    /// This must be declared above the instances, because static initializers run in textual order
    /// and the constructor adds to this dictionary.
    /// </summary>
    private static readonly Dictionary<string, ApertureTypeSafe> ApertureDictionary = [];

    public readonly string Name;

    private ApertureTypeSafe(string name)
    {
        Name = name;
        ApertureDictionary.Add(name, this);
    }

    public static readonly ApertureTypeSafe Undefined = new("");
    public static readonly ApertureTypeSafe SAV = new("SAV");
    public static readonly ApertureTypeSafe MAV = new("MAV");
    public static readonly ApertureTypeSafe LAV = new("LAV");


    public static ApertureTypeSafe Default()
    {
        return Undefined;
    }

    public static ApertureTypeSafe GetFromStringOrDefault(string name)
    {
        if (!ApertureDictionary.TryGetValue(name, out var mode))
        {
            return Default();
        }

        return mode;
    }

    public override string ToString()
    {
        return Name;
    }

}
