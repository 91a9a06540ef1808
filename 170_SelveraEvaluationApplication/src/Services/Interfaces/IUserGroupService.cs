/*
 * Resolves a user group Oid as a Guid, taking only a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Selvera.Evaluation.Application.Services.Interfaces;

public interface IUserGroupService
{
    Task<Guid> ResolveUserGroupOidAsync(CancellationToken ct);
}
