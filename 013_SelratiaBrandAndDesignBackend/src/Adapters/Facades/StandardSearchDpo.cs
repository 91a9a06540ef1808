/*
 * Holds one standard search hit: an optional Oid, a name and an id.
 */
namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class StandardSearchDpo(Guid? oid, string name, string id)
{
    public Guid? Oid { get; } = oid;
    public string Name { get; } = name;
    public string Id { get; } = id;
}
