using Selratia.Auth.Entities.SelratiaUser;

namespace Selratia.Auth.Adapters.Facades;

public interface ISelratiaUserGroupRepository
{
    /// <summary>
    /// Each call reads the groups current at call time, so callers should not cache results across
    /// requests.
    /// </summary>
    Task<IList<SelratiaUserGroupAndName>> GetCurrentSelratiaGroupsAsync(CancellationToken ct = default);
    Task<IList<SelratiaUserGroupAndName>> GetCurrentInkMatchUserGroupsAsync(CancellationToken ct = default);
    Task<IList<SelratiaUserGroupAndName>> GetCurrentEvaluationUserGroupsAsync(CancellationToken ct = default);
}
