/*
 * Base contract for domain objects, each of which exposes a Guid identifier.
 */
namespace Selratia.ColorHub.Domain.Interfaces;

public interface IDomainObject
{
    public Guid Id { get; }
}
