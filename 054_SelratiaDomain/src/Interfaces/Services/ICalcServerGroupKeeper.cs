/*
 * Asynchronously records group oids and returns the current groups as a read-only collection.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface ICalcServerGroupKeeper
{
    Task AddCurrentColibriGroupsAsync(IEnumerable<Guid> groupOids, CancellationToken cancellationToken);
    IReadOnlyCollection<Guid> GetCurrentColibriGroups();
}
