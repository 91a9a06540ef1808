/*
 * Filters slots by a nullable active flag on top of FilterSet.
 */
namespace Selratia.Domain.EntitySearchParameters;

using Abstractions;

public class SlotFilterSet : FilterSet
{
    [ModelProperty(PropertyAlias = "Ac")] public bool? Active { get; set; }
}
