/*
 * Holds the Aadb2c settings as immutable value objects, each stored once in a get-only property
 * and never replaced afterwards.
 */
using Selratia.Auth.Entities.Configurations.ValueTypes;

namespace Selratia.Auth.Entities.Configurations;

public class Aadb2cConfiguration
{
    /// <summary>
    /// The logout URL comes before the login URL. Arguments are stored as given, with no null
    /// checks, so validation belongs to the value types.
    /// </summary>
    public Aadb2cConfiguration(
        IsEnabled isEnabled,
        Aadb2cLogoutUrl logoutUrl,
        Aadb2cLoginUrl loginUrl,
        UniqueIdentifierClaimType uniqueIdentifierClaimType,
        DefaultColibriUserGroups defaultColibriUserGroups,
        FolderAccessDefaultColibriUserGroup folderAccessDefaultColibriUserGroup,
        ShouldUpdateColibriUser shouldUpdateColibriUser)
    {
        IsEnabled = isEnabled;
        LogoutUrl = logoutUrl;
        LoginUrl = loginUrl;
        UniqueIdentifierClaimType = uniqueIdentifierClaimType;
        DefaultColibriUserGroups = defaultColibriUserGroups;
        FolderAccessDefaultColibriUserGroup = folderAccessDefaultColibriUserGroup;
        ShouldUpdateColibriUser = shouldUpdateColibriUser;

    }

    public IsEnabled IsEnabled { get; }
    public Aadb2cLogoutUrl LogoutUrl { get; }
    public Aadb2cLoginUrl LoginUrl { get; }
    public UniqueIdentifierClaimType UniqueIdentifierClaimType { get; }
    public DefaultColibriUserGroups DefaultColibriUserGroups { get; }
    public FolderAccessDefaultColibriUserGroup FolderAccessDefaultColibriUserGroup { get; }
    public ShouldUpdateColibriUser ShouldUpdateColibriUser { get; }
}
