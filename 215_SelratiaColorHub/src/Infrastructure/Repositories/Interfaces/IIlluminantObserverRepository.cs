/*
 * Adds GetAllSync to the base repository, returning the list directly instead of a Task.
 */
using Selratia.ColorHub.Domain.ColorAggregate;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

public interface IIlluminantObserverRepository : IBaseRepository<IlluminantObserver>
{
    IList<IlluminantObserver> GetAllSync();
}
