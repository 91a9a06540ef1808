/*
 * Read-only settings for an external sign-in: an enable flag, login and logout URLs, the claim
 * type that identifies users, and default group ids.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface IAadb2cConfiguration
{
    bool IsEnabled { get; }

    string LogoutUrl { get; }

    string LoginUrl { get; }

    string UniqueIdentifierClaimType { get; }

    IList<Guid> DefaultColibriUserGroups { get; }

    Guid FolderAccessDefaultColibriUserGroup { get; }

    bool ShouldUpdateColibriUser { get; }
}
