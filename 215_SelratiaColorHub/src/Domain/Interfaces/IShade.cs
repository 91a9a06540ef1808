/*
 * Shade contract that adds cloning the shade into a given collection id.
 */
using Selratia.ColorHub.Domain.ShadeAggregate;

namespace Selratia.ColorHub.Domain.Interfaces;

public interface IShade : IShadeFields, IDomainObject
{
    public Shade CloneForCollection(Guid collectionId);
}
