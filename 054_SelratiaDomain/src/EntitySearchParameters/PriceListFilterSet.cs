using Selratia.Domain.Abstractions;
using ModelPropertyAttribute = Selratia.Domain.Abstractions.ModelPropertyAttribute;

namespace Selratia.Domain.EntitySearchParameters;
/// <summary>
/// Filter criteria for PriceList.
/// </summary>
public class PriceListFilterSet : PriceCalculatorUserGroupFilterSet
{

	/// <summary>
	/// Should only search for user groups.
	/// </summary>
	[ModelProperty(PropertyAlias = "OnUs")]
	public bool OnlyUserGroups { get; set; }


	/// <summary>
	/// Initializes a new instance of the <see cref="PriceListFilterSet"/> class.
	/// </summary>
	public PriceListFilterSet()
	{ }

	/// <summary>
	/// Initializes a new instance of the <see cref="PriceListFilterSet"/> class.
	/// </summary>
	/// <param name="id">PriceList Id.</param>
	public PriceListFilterSet(Guid id) : base(id)
	{ }

	/// <summary>
	/// Initializes a new instance of the <see cref="PriceListFilterSet"/> class.
	/// </summary>
	/// <param name="oids">PriceList Id.</param>
	public PriceListFilterSet(IEnumerable<Guid> oids) : base(oids)
	{ }

}
