/*
 * Looks up a user by name and encoded password, either shallow or complete with groups, roles and
 * permissions.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Entities.ColibriUser;

namespace Selratia.Auth.EfCore.Adapters.Repositories;

public interface IColibriUserRepository
{
    Task<ShallowColibriUser> GetShallowAsync(string userName, string encryptedPassword, CancellationToken cancellationToken = default);
    Task<CompleteColibriUser> GetCompleteAsync(string userName, string encryptedPassword, CancellationToken cancellationToken = default);
}
