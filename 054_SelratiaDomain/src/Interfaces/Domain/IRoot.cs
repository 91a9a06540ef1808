namespace Selratia.Domain.Interfaces.Domain;

/// <summary>
/// Marks an entity as the root of its aggregate: the entity that is loaded, saved and deleted as
/// a whole together with its detail entities.
/// </summary>
public interface IRoot
{
}
