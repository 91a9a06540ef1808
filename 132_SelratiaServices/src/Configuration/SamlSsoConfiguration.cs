/*
 * Exposes SAML single sign-on settings and reads each one from the configuration manager again on
 * every property access, with no caching. String settings pass through unchanged. Booleans are
 * false when missing or unparsable, while force authn, clock skew and the folder access group
 * return null instead. SamlSso only checks that the identity provider URL, service URL and issuer
 * are all set, independently of the SamlEnabled flag.
 */
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Configuration;

public class SamlSsoConfiguration : ISamlSsoConfiguration
{
    private readonly IConfigurationManager configurationManager;

    public SamlSsoConfiguration(IConfigurationManager configurationManager)
    {
        this.configurationManager = configurationManager;
    }

    private string? SamlEnabledString => configurationManager.GetSetting("SamlEnabled");

    private string? AllowToDisableSsoString => configurationManager.GetSetting("AllowToDisableSso");

    private string? SamlForceAuthnString => configurationManager.GetSetting("SamlForceAuthn");

    public string? SamlIdpUrl => configurationManager.GetSetting("SamlIdpUrl");

    public string? SamlIdpLogoutUrl => configurationManager.GetSetting("SamlIdpLogoutUrl");

    public string? SamlIssuer => configurationManager.GetSetting("SamlIssuer");

    public string? SamlServiceUrl => configurationManager.GetSetting("SamlServiceUrl");

    /// <summary>
    /// Returns null rather than false when the setting is missing or is not true/false, so callers
    /// can tell an unset value from an explicit false.
    /// </summary>
    public bool? SamlForceAuthn =>
        bool.TryParse(SamlForceAuthnString ?? "", out var samlForceAuthn) ? samlForceAuthn : null;

    public string? SamlCertificate => configurationManager.GetSetting("SamlCertificate");

    public string? SamlNameAttribute => configurationManager.GetSetting("SamlNameAttribute");

    public string? SamlGroupsAttribute => configurationManager.GetSetting("SamlGroupsAttribute");

    private string? SamlIgnoreConditionsString => configurationManager.GetSetting("SamlIgnoreConditions");

    public bool AllowToDisableSso =>
        bool.TryParse(AllowToDisableSsoString ?? "", out var allowToDisableSso) && allowToDisableSso;

    public bool SamlIgnoreConditions =>
        bool.TryParse(SamlIgnoreConditionsString ?? "", out var samlIgnoreConditions) && samlIgnoreConditions;

    private string? SamlClockSkewInSecondsString => configurationManager.GetSetting("SamlClockSkewInSeconds");
    
    /// <summary>
    /// Whole seconds only: "30" gives a 30-second skew, while "1.5" or a missing value gives null,
    /// and a negative number is taken as is.
    /// </summary>
    public TimeSpan? SamlClockSkew =>
        int.TryParse(SamlClockSkewInSecondsString ?? "", out var value)
            ? TimeSpan.FromSeconds(value)
            : null;

    private string? SamlUpdateColibriUserString => configurationManager.GetSetting("SamlUpdateColibriUser");

    private string? SamlDefaultColibriUserGroupsString => configurationManager.GetSetting("SamlDefaultColibriUserGroups");

    private string? SamlFolderAccessDefaultColibriUserGroupString => configurationManager.GetSetting("SamlFolderAccessDefaultColibriUserGroup");

    public bool SamlSso =>
        !string.IsNullOrEmpty(SamlIdpUrl) && !string.IsNullOrEmpty(SamlServiceUrl) &&
        !string.IsNullOrEmpty(SamlIssuer);

    public bool SamlSsoEnabled => bool.TryParse(SamlEnabledString, out var enabled) && enabled;

    public bool SamlSsoUpdateColibriUser =>
        bool.TryParse(SamlUpdateColibriUserString, out var value) && value;

    /// <summary>
    /// Returns null when the setting is missing or empty, but an empty list when the setting is
    /// present and none of its entries parse.
    /// </summary>
    public IList<Guid>? SamlSsoDefaultColibriUserGroups
    {
        get
        {
            if (string.IsNullOrEmpty(SamlDefaultColibriUserGroupsString))
            {
                return null;
            }

            var result = new List<Guid>();
            var groups = SamlDefaultColibriUserGroupsString.Split(',');
            foreach (var group in groups)
            {
                // Unparsable entries and Guid.Empty are both skipped; for example, "x,{guid}"
                // yields a list with one Guid.
                if (Guid.TryParse(group, out var g) && (g != Guid.Empty))
                {
                    result.Add(g);
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Unlike the group list, this makes no Guid.Empty check; a missing or unparsable value gives
    /// null.
    /// </summary>
    public Guid? SamlSsoFolderAccessDefaultColibriUserGroup =>
        Guid.TryParse(SamlFolderAccessDefaultColibriUserGroupString ?? "", out var guid) ? guid : null;
}
