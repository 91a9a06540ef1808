/*
 * Holds colorant set keys for thickness definition searches on top of FilterSet; the set is
 * created on first add.
 */
namespace Selratia.Domain.EntitySearchParameters;

using System.Collections.Generic;
using Abstractions;

public class ThicknessDefinitionFilterSet : FilterSet
{
    private HashSet<Guid>? colorantSetKeys;

    [ModelProperty(PropertyAlias = "CoSeKe")]
    public HashSet<Guid>? ColorantSetKeys
    {
        get => this.colorantSetKeys;
        set => this.colorantSetKeys = value;
    }

    public void AddColorantSetKeys(Guid colorantSetKey)
    {
        // A Guid array satisfies IList<Guid>, so the single-key overload delegates to the list
        // overload.
        AddColorantSetKeys(new Guid[] { colorantSetKey });
    }

    public void AddColorantSetKeys(IList<Guid> colorantSetKey)
    {
        this.colorantSetKeys ??= [];

        // Keys already present are ignored.
        this.colorantSetKeys.UnionWith(colorantSetKey);
    }
}
