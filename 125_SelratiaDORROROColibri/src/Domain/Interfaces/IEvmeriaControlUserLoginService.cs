/*
 * Contract for logging a user in to this module and checking the required permissions.
 */
using Selratia.Permissions;

namespace Selratia.DORRORO.Colibri.Domain.Interfaces;

public interface IEvmeriaControlUserLoginService
{
    Task EvmeriaControlLoginAsync(CancellationToken cancellationToken);
    Permission[] GetRequiredPermissions();
    void CheckPermissions();
}
