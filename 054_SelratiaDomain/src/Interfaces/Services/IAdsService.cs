/*
 * Splits a Windows account name into user and domain, looks up its group names or group ids under
 * a root, and checks a password.
 */
using Selratia.Domain.DbEntities.SystemManagement;

namespace Selratia.Domain.Interfaces.Services;

public interface IAdsService
{
    string ExtractUserName(string windowsName);

    ISet<string> GetAdUserGroupNames(string windowsName, string ldapRoot);

    string ExtractDomain(string windowsName);

    IReadOnlyCollection<IReadonlyAdGroup> GetAllAdUserGroupIds(string windowsName, string groupPattern, string root);

    bool Login(string username, string password);
}
