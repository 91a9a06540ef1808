/*
 * A closed set of sub-industries, each a name and fixed Guid, built as static fields that register
 * themselves in a private map when created. FromGuid resolves a Guid back to its instance and
 * throws for unknown ids. Nothing here links a sub-industry to an Industry instance.
 */
namespace Selratia.Library.Backend.Abstractions.Enums;

public class SubIndustry
{
    private SubIndustry(string name, Guid oid)
    {
        Name = name;
        Oid = oid;
        // Registration happens in the constructor, so each instance is findable once its field
        // initializer has run; a repeated Guid makes Add throw and breaks the type's static
        // initialization.
        dictionary.Add(oid, this);
    }

    public string Name { get; }
    public Guid Oid { get; }

    /// <summary>
    /// Static initializers run in textual order, so this map must stay declared above the instance
    /// fields; moved below them, it would still be null when the first constructor calls Add.
    /// </summary>
    private static readonly Dictionary<Guid, SubIndustry> dictionary = new();

    /// <summary>
    /// Reading the map here forces static initialization first, so every instance below is
    /// registered before the lookup; an unknown id throws an Exception naming the Guid.
    /// </summary>
    public static SubIndustry FromGuid(Guid oid)
    {
        if (!dictionary.TryGetValue(oid, out SubIndustry? e))
        {
            throw new Exception($"No sub industry found for '{oid}'");
        }
        return e;
    }

    /// <summary>
    /// These fields are public static but not readonly, unlike those in Industry; reassigning one
    /// does not change what FromGuid returns for its Guid.
    /// </summary>
    public static SubIndustry AutoRefinish = new("AutoRefinish", new Guid("C12DCC05-A77C-49E6-A56F-015DB6952B56"));
    public static SubIndustry CoilCoatings = new("CoilCoatings", new Guid("0E8ADD38-FD74-4401-A9C4-1EC8897E35C4"));
    public static SubIndustry IndustrialCoatings = new("IndustrialCoatings", new Guid("95821DD6-8F2D-4A8C-80EE-39B5F54C00A0"));
    public static SubIndustry GelCoats = new("GelCoats", new Guid("3C92549D-8AB5-4B68-9097-A29624C1F06D"));
    public static SubIndustry DecorativeTradeSales = new("DecorativeTradeSales", new Guid("75CE6AB4-74E2-4F0A-89F4-BD9395E86FC0"));
    public static SubIndustry Perfume = new("Perfume", new Guid("B6528C14-5A59-4080-BB52-6641D0ED0C2F"));
    public static SubIndustry Flexo = new("Flexo", new Guid("2ECBFA5D-7C88-4A3F-BA68-A30591B73E2E"));
    public static SubIndustry UvFlexo = new("UvFlexo", new Guid("3C6A4CEE-8035-40E1-BF46-2758DBDBFB68"));
    public static SubIndustry UvLetterpress = new("UvLetterpress", new Guid("5AB7D753-00FD-44A5-A430-21CDB16662B8"));
    public static SubIndustry UvOffset = new("UvOffset", new Guid("8EE4FAC2-62CC-4132-9054-265B96E562E6"));
    public static SubIndustry UvScreen = new("UvScreen", new Guid("B0501537-6715-40A6-8CFC-A78ACFC7E7DC"));
    public static SubIndustry WbFlexo = new("WbFlexo", new Guid("67E2E8C5-2BD5-4461-9352-565AC50B8C09"));
    public static SubIndustry WfFlexo = new("WfFlexo", new Guid("476AB012-5F05-4F63-9843-4A965A5C5388"));
    public static SubIndustry Gravure = new("Gravure", new Guid("0EE7639D-8030-40F4-955B-B271D6221E8C"));
    public static SubIndustry Offset = new("Offset", new Guid("4E0410CB-97FC-42E0-B4D3-BC8160E6C8D2"));
    public static SubIndustry Screen = new("Screen", new Guid("B3A925D5-061D-42A0-ADED-0B9DA5C8C4DA"));
    public static SubIndustry UvCured = new("UvCured", new Guid("561A74A5-94E1-47B1-AED9-65655B73695B"));
    public static SubIndustry Polyolefine = new("Polyolefine", new Guid("0F6E3857-C8D0-47A7-9B1D-D9307D365A52"));
    public static SubIndustry EngineeringPlastics = new("EngineeringPlastics", new Guid("1AF1BB36-CD9F-4A31-9C8A-DD7AA2FBDCDD"));
    public static SubIndustry PVC = new("PVC", new Guid("529B0877-58BC-41B6-B04F-F9B4DC4D991F"));
    public static SubIndustry Fibers = new("Fibers", new Guid("6C0E7281-668D-4E43-AE9A-D37643AB82BA"));
}
