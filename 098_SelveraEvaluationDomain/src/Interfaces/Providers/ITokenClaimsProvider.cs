/*
 * Declares reads of a user's oid, name, group oids and permission oids.
 */
namespace Selvera.Evaluation.Domain.Interfaces.Providers;
public interface ITokenClaimsProvider
{
    Guid GetUserOid();
    string GetUserName();
    IEnumerable<Guid> GetUserGroupOids();
    IEnumerable<Guid> GetUserPermissionOids();
}
