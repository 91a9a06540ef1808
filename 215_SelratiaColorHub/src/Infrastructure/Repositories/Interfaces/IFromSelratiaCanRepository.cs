using Selratia.ColorHub.Domain.CanAggregate;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

/// <summary>
/// Reads cans from the external Selratia source by their oids.
/// </summary>
public interface IFromSelratiaCanRepository
{
    Task<IList<Can>> GetCansAsync(IList<Guid> listOfCanOids, CancellationToken cancellationToken);
}
