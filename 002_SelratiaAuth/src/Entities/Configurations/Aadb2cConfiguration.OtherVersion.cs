/*
 * Turns the configuration value objects into plain results. The constructor keeps each wrapper in
 * a readonly field, and each getter unwraps one of them through GetValue at call time. Nothing is
 * validated here, so any rule on a value lives in its wrapper type. Callers get bool, string and
 * Guid values, plus the default groups as a collection of Guids.
 */
using Selratia.Auth.Entities.Configurations.ValueTypes;
using Selratia.Auth.Entities.Shared.ValueTypes;

namespace Selratia.Auth.Entities.Configurations;

public class Aadb2cConfiguration : IAadb2cConfiguration
{
    private readonly IsEnabled isEnabled;
    private readonly Aadb2cLogoutUrl logoutUrl;
    private readonly Aadb2cLoginUrl loginUrl;
    private readonly UniqueIdentifierClaimType uniqueIdentifierClaimTye;
    private readonly DefaultColibriUserGroups defaultColibriUserGroups;
    private readonly FolderAccessDefaultColibriUserGroup folderAccessDefaultColibriUserGroup;
    private readonly ShouldUpdateColibriUser shouldUpdateColibriUser;

    /// <summary>
    /// The parameters take the logout URL before the login URL, so callers must pass them in that
    /// order.
    /// </summary>
    public Aadb2cConfiguration(
        IsEnabled isEnabled,
        Aadb2cLogoutUrl logoutUrl,
        Aadb2cLoginUrl loginUrl,
        UniqueIdentifierClaimType uniqueIdentifierClaimTye,
        DefaultColibriUserGroups defaultColibriUserGroups,
        FolderAccessDefaultColibriUserGroup folderAccessDefaultColibriUserGroup,
        ShouldUpdateColibriUser shouldUpdateColibriUser
        )
    {
        this.isEnabled                           = isEnabled;
        this.logoutUrl                           = logoutUrl;
        this.loginUrl                            = loginUrl;
        this.uniqueIdentifierClaimTye            = uniqueIdentifierClaimTye;
        this.defaultColibriUserGroups            = defaultColibriUserGroups;
        this.folderAccessDefaultColibriUserGroup = folderAccessDefaultColibriUserGroup;
        this.shouldUpdateColibriUser             = shouldUpdateColibriUser;
    }

    public bool IsEnabled()
    {
        return isEnabled.GetValue();
    }

    public string GetLogoutUrl()
    {
        return logoutUrl.GetValue();
    }

    public string GetLoginUrl()
    {
        return loginUrl.GetValue();
    }

    public string GetUniqueIdentifierClaimType()
    {
        return uniqueIdentifierClaimTye.GetValue();
    }
    
    public IReadOnlyCollection<Guid> GetDefaultColibriUserGroups()
    {
        // Each call builds a fresh array from the NonEmptyGuid wrappers, so changes to the
        // returned array never reach the wrapped collection. An empty configured list yields an
        // empty array.
        return defaultColibriUserGroups.GetValue().Select(g => g.GetValue()).ToArray();
    }

    public bool GetShouldUpdateColibriUser()
    {
        return shouldUpdateColibriUser.GetValue();
    }

    public Guid GetFolderAccessDefaultColibriUserGroup()
    {
        return folderAccessDefaultColibriUserGroup.GetValue();
    }
}
