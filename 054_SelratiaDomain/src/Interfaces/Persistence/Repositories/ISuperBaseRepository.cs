namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Marks every repository, so it can be resolved through IRepositoryProxy; carries no members of
/// its own (IBaseRepository adds the ones common to entity repositories).
/// </summary>
public interface ISuperBaseRepository
{
}
