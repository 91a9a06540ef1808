/*
 * Declares can operations: listing all, fetching by ids, bulk creation, and deletion by id that
 * returns the deleted Can.
 */
using Selratia.ColorHub.Domain.CanAggregate;
using Selratia.ColorHub.Dtos;

namespace Selratia.ColorHub.Services.Interfaces;

public interface ICanService
{
    Task<IList<Can>> GetAllCans();
    Task<IList<Can>> GetCans(IEnumerable<Guid> ids);
    Task<IList<Can>> CreateCans(IList<Can> cans);
    Task<Can> DeleteCan(Guid id);
}
