using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Extensions;
#if NET
using Microsoft.Identity.Web;
#endif

namespace Selratia.Services.Configuration;

/// <summary>
/// Sign-in settings for Azure AD B2C, read once in the constructor, so later configuration changes
/// are not picked up by this instance.
/// </summary>
public class Aadb2cConfiguration : IAadb2cConfiguration
{
    public bool IsEnabled { get; }

    public string LogoutUrl { get; }

    public string LoginUrl { get; }

    public Guid FolderAccessDefaultColibriUserGroup { get; }

    public IList<Guid> DefaultColibriUserGroups { get; }

    public bool ShouldUpdateColibriUser { get; }

    public string UniqueIdentifierClaimType { get; }

    public Aadb2cConfiguration(IConfigurationManager configurationManager)
    {
        // Enabled either by the App Service authentication platform or by the
        // UseExternalIdentityProvider setting; either one alone is enough.
        IsEnabled =
#if NET
            AppServicesAuthenticationInformation.IsAppServicesAadAuthenticationEnabled ||
#endif
            configurationManager.GetSettingAsBool("UseExternalIdentityProvider", false);

        LoginUrl = configurationManager
            .GetSetting("Aadb2cLoginUrl", ".auth/login/aad");

        LogoutUrl = configurationManager
            .GetSetting("Aadb2cLogoutUrl", ".auth/logout");

        FolderAccessDefaultColibriUserGroup = configurationManager
            .GetSettingAsGuid("Aadb2cFolderAccessDefaultColibriUserGroup", USER_GROUP.Default);

        // An unset setting gives an empty list, not null; the list is read-only.
        DefaultColibriUserGroups = ParseColibriUserGroups(configurationManager
            .GetSetting("Aadb2cDefaultColibriUserGroups", String.Empty)).AsReadOnly();

        ShouldUpdateColibriUser = configurationManager
            .GetSettingAsBool("Aadb2cUpdateColibriUser", true);

        UniqueIdentifierClaimType = configurationManager
            .GetSetting("Aadb2cUniqueIdentifierClaimType", "oid");
    }

    /// <summary>
    /// Splits on the separator, trims each entry and drops blanks, then silently skips entries that
    /// do not parse as a Guid. For example "a, ,{guid}" yields one Guid.
    /// </summary>
    private static List<Guid> ParseColibriUserGroups(string groups, string separator = ",")
    {
        var splitGroups = groups.Split(new[] { separator }, StringSplitOptions.None).Select(s => s.Trim()).Where(s => s.Length > 0);

        var result = new List<Guid>();
        foreach (var splitGroup in splitGroups)
        {
            if (Guid.TryParse(splitGroup, out var g))
            {
                result.Add(g);
            }
        }
        
        return result;
    }
}
