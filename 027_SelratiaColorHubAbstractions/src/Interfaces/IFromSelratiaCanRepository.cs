/*
 * Loads can DTOs asynchronously for a list of ids, in a single call.
 */
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;

namespace Selratia.ColorHub.Abstractions.Interfaces;

public interface IFromSelratiaCanRepository
{
    Task<IList<FromColibriCanDto>> GetCans(IList<Guid> guids, CancellationToken ct);
}
