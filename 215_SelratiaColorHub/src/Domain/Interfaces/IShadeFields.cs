/*
 * Core shade fields. ColorId is required, while the collection and brand item ids are nullable.
 */
namespace Selratia.ColorHub.Domain.Interfaces;

public interface IShadeFields : IDomainObject
{
    public string Name { get; }

    public Guid ColorId { get; }

    public Guid? CollectionId { get; }

    public Guid? BrandItemId { get; }
}
