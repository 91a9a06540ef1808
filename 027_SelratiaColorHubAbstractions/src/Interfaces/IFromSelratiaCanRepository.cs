using Selratia.ColorHub.Abstractions.Dtos.FromSelratiaDtos;

namespace Selratia.ColorHub.Abstractions.Interfaces;

public interface IFromSelratiaCanRepository
{
    /// <summary>
    /// Fetches cans by their ids in one call.
    /// </summary>
    Task<IList<FromSelratiaCanDto>> GetCans(IList<Guid> guids, CancellationToken ct);
}
