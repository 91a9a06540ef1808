/*
 * Updates the groups asynchronously and honours a cancellation token.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface ICalcServerGroupUpdater
{
    Task UpdateGroupsAsync(CancellationToken ct);
}
