/*
 * Names a shade property by its Key and links it to dealer packages. Key can be set only through a
 * constructor, and the package list is left out of JSON output.
 */
using System.Text.Json.Serialization;

namespace Selratia.ColorHub.Domain.PackageAggregate;

public class ShadePropertyType : DomainObject
{
    /// <summary>
    /// The parameterless constructor leaves Key empty and DealerPackages as an empty list.
    /// </summary>
    public ShadePropertyType() { }
    public ShadePropertyType(Guid id, string key, List<DealerPackage> dealerPackages) : base(id)
    {
        Key = key;
        DealerPackages = dealerPackages;
    }

    public ShadePropertyType(string key, List<DealerPackage> dealerPackages) : this(SequentialGuidCreatorStatic.NewGuid(), key, dealerPackages)
    {
    }

    public string Key { get; private set; } = string.Empty;

    [JsonIgnore] public IList<DealerPackage> DealerPackages { get; set; } = [];
}
