/*
 * Gives a shade an alias name within one dealer package; the package and shade ids are fixed at
 * construction, while the name stays editable.
 */
using Selratia.ColorHub.Domain.ShadeAggregate;

namespace Selratia.ColorHub.Domain.PackageAggregate;

public class SingleShadeAlias : DomainObject
{
    public SingleShadeAlias(Guid id, string name, Guid dealerPackageId, Guid shadeId) : base(id)
    {
        Name = name;
        DealerPackageId = dealerPackageId;
        ShadeId = shadeId;
    }

    public SingleShadeAlias(string name, Guid dealerPackageId, Guid shadeId)
        : this(SequentialGuidCreatorStatic.NewGuid(), name, dealerPackageId, shadeId)
    {
    }

    public string Name { get; set; }
    public Guid DealerPackageId { get; private set; }
    public Guid ShadeId { get; private set; }

    /// <summary>
    /// Creates a detail object with the same id, name, package and shade ids plus the given shade
    /// details, without generating a new id.
    /// </summary>
    public SingleShadeAliasDetail ToDetail(SingleShadeDetails shade)
    {
        return new SingleShadeAliasDetail(Id, Name, DealerPackageId, ShadeId, shade);
    }
}

/// <summary>
/// Extends the alias with the shade details it refers to, so one object can be used both as an
/// alias and as a view of its shade.
/// </summary>
public class SingleShadeAliasDetail(
    Guid id,
    string name,
    Guid dealerPackageId,
    Guid shadeId,
    SingleShadeDetails entity)
    : SingleShadeAlias(id, name, dealerPackageId, shadeId)
{
    public SingleShadeDetails Entity { get; } = entity;
}
