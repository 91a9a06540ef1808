namespace Selratia.Domain.Interfaces.Domain;

/// <summary>
/// Anything with an Oid and a name that can be changed, such as a list entry or a slim entity.
/// </summary>
public interface INameableWithOid : INameable, IHasReadableNameAndOid, Abstractions.Interfaces.IEntity<Guid> // IEntity: used by the web UI (grid rows, settable Oid)
{
}
