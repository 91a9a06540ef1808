/*
 * Reads the current user groups, each paired with its name, as three separate lists: general, ink
 * match and evaluation groups. Every call can be cancelled.
 */
using Selratia.Auth.Entities.ColibriUser;

namespace Selratia.Auth.Adapters.Facades;

public interface ISelratiaUserGroupRepository
{
    Task<IList<ColibriUserGroupAndName>> GetCurrentSelratiaGroupsAsync(CancellationToken ct = default);
    Task<IList<ColibriUserGroupAndName>> GetCurrentInkMatchUserGroupsAsync(CancellationToken ct = default);
    Task<IList<ColibriUserGroupAndName>> GetCurrentEvaluationUserGroupsAsync(CancellationToken ct = default);
}
