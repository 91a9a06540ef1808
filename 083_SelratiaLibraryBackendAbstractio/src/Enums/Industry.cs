/*
 * A closed set of industries, each a name and fixed Guid, that registers itself in a static map so
 * FromGuid can resolve it.
 */
namespace Selratia.Library.Backend.Abstractions.Enums;

public class Industry
{
    /// <summary>
    /// Must stay above the instances: static initializers run in text order and each constructor
    /// adds to this map.
    /// </summary>
    static readonly Dictionary<Guid, Industry> dictionary = new();

    private Industry(string name, Guid oid)
    {
        Name = name;
        Oid = oid;
        // Add throws on a repeated Guid, which would fail static initialization.
        dictionary.Add(oid, this);
    }

    public string Name { get; }
    public Guid Oid { get; }

    public static readonly Industry PaintsCoatings = new("PaintsCoatings", new Guid("0DB3DA87-AF56-4C95-8F9A-E858F820F84A"));
    public static readonly Industry Inks = new("Inks", new Guid("794CEE1F-1BDB-40CB-8156-5BE92244A7FD"));
    public static readonly Industry Plastics = new("Plastics", new Guid("DA90635B-F8E7-416C-940D-291165086B5D"));

    /// <summary>
    /// Unknown ids throw a plain Exception naming the Guid.
    /// </summary>
    public static Industry FromGuid(Guid oid)
    {
        if (!dictionary.TryGetValue(oid, out Industry? e))
        {
            throw new Exception($"No industry found for '{oid}'");
        }
        return e;
    }
}
