using Selratia.Domain.Abstractions;
using System;
using System.Collections.Generic;
using ModelPropertyAttribute = Selratia.Domain.Abstractions.ModelPropertyAttribute;

namespace Selratia.Domain.EntitySearchParameters;

/// <summary>
/// Filter criteria for ProductionData.
/// </summary>
public class ProductionDataFilterSet : FolderPkFilterSet
{
	/// <summary>
	/// CanDataOids.
	/// </summary>
	[ModelProperty(PropertyAlias = "CaPk")]
	public HashSet<Guid>? CanDataPk { get => canDataPk; set => canDataPk = value; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProductionDataFilterSet"/> class.
    /// </summary>
    public ProductionDataFilterSet()
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProductionDataFilterSet"/> class.
    /// </summary>
    /// <param name="id">ProductionData Id.</param>
    public ProductionDataFilterSet(Guid id) : base(id)
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProductionDataFilterSet"/> class.
    /// </summary>
    /// <param name="oids">ProductionData Id.</param>
    public ProductionDataFilterSet(IEnumerable<Guid> oids) : base(oids)
    { }

    /// <summary>
    /// Null until the first AddCanDataPk call or a setter assignment, so callers can tell "not
    /// filtered" from "filtered by nothing".
    /// </summary>
    private HashSet<Guid>? canDataPk;

	/// <summary>
	/// Logic to add an CanDataOid.
	/// </summary>
	/// <param name="canDataOid"></param>
	public void AddCanDataPk(Guid canDataOid)
	{
		if (canDataPk == null)
        {
            // Created lazily; the collection expression builds an empty HashSet<Guid> from the
            // declared field type.
            canDataPk = [];
        }

        // Adding an id already present is a no-op because the set keeps one copy.
        canDataPk.Add(canDataOid);
    }
}
