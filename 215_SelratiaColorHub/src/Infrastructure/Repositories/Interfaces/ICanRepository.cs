using Selratia.ColorHub.Domain.CanAggregate;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

/// <summary>
/// Cans are keyed by source id as well as by their own id; reads eager-load the components.
/// </summary>
public interface ICanRepository : IBaseSourceIdRepository<Can>
{
    new Task<List<Can>> GetAll();
}
