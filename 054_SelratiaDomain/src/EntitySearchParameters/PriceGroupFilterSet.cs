using Selratia.Domain.Abstractions;
using ModelPropertyAttribute = Selratia.Domain.Abstractions.ModelPropertyAttribute;

namespace Selratia.Domain.EntitySearchParameters;
/// <summary>
/// Filter criteria for PriceGroup.
/// </summary>
public class PriceGroupFilterSet : FilterSet
{
    /// <summary>
    /// The PriceList Ids.
    /// </summary>
    [ModelProperty(PropertyAlias = "PrOi")]
    public HashSet<Guid>? PriceListOids
    {
        get => priceListOids;
        set => priceListOids = value;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PriceGroupFilterSet"/> class.
    /// </summary>
    public PriceGroupFilterSet() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="PriceGroupFilterSet"/> class.
    /// </summary>
    /// <param name="id">PriceGroup Id.</param>
    public PriceGroupFilterSet(Guid id) : base(id) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="PriceGroupFilterSet"/> class.
    /// </summary>
    /// <param name="oids">PriceGroup Id.</param>
    public PriceGroupFilterSet(IEnumerable<Guid> oids) : base(oids) { }

    /// <summary>
    /// Stays null until an Add method or the setter assigns it, so a null set means no price-list
    /// filter was requested, which differs from an empty set.
    /// </summary>
    private HashSet<Guid>? priceListOids;


    /// <summary>
    /// A null argument is ignored and leaves the filter untouched; duplicates collapse because the
    /// target is a HashSet.
    /// </summary>
    public void AddPriceLists(IEnumerable<Guid>? priceLists)
    {
        if (priceLists == null)
        {
            return;
        }
        CreatePriceListOidsIfNeeded();

        // The null-forgiving operator relies on CreatePriceListOidsIfNeeded having just assigned
        // the field.
        priceListOids!.UnionWith(priceLists);
    }

    public void AddPriceList(Guid priceListOid)
    {
        // Routes through the collection overload so lazy creation happens in one place.
        AddPriceLists(new Guid[] {
            priceListOid
        });
    }

    private void CreatePriceListOidsIfNeeded()
    {
        if (priceListOids == null)
        {
            priceListOids = new HashSet<Guid>();
        }
    }
}
