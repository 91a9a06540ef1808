/*
 * Reads the SAML single sign-on settings from IConfiguration on each GetConfigAsync call, wraps
 * every key in its value type, and returns the result as a completed task. Unlike the Aadb2c
 * provider, the string settings get no fallback: a missing key becomes "", and any check on that
 * is left to the value types and SamlSsoConfiguration. The boolean flags default to false, except
 * SamlForceAuthn, which defaults to true. The getters are independent, so their order only decides
 * which failure surfaces first.
 */
using Selratia.Auth.Adapters.Configurations;
using Selratia.Auth.Entities.Configurations;
using Selratia.Auth.Entities.Configurations.ValueTypes;
using Selratia.Auth.Entities.Shared.ValueTypes;
using Microsoft.Extensions.Configuration;

namespace Selratia.Auth.Infrastructure.Configurations;

public class SamlSsoConfigurationProvider(IConfiguration configuration)
    : ISamlSsoConfigurationProvider
{
    public Task<SamlSsoConfiguration> GetConfigAsync(CancellationToken ct = default)
    {
        var enabled = GetEnabled();
        var allowToDisable = GetAllowToDisable();
        var samlIdpUrl = GetSamlIdpUrl();
        var samlIdpLogoutUrl = GetSamlIdpLogoutUrl();
        var samlIssuer = GetSamlIssuer();
        var samlServiceUrl = GetSamlServiceUrl();
        var samlForceAuthn = GetSamlForceAuthn();
        var samlCertificate = GetSamlCertificate();
        var samlNameAttribute = GetSamlNameAttribute();
        var samlGroupsAttribute = GetSamlGroupsAttribute();
        var defaultColibriUserGroups = GetDefaultColibriUserGroups();
        var folderAccessDefaultColibriUserGroup = GetFolderAccessDefaultColibriUserGroup();
        var shouldUpdateColibriUser = GetShouldUpdateColibriUser();
        
        var result = new SamlSsoConfiguration(
            enabled,
            allowToDisable,
            samlIdpUrl,
            samlIdpLogoutUrl,
            samlIssuer,
            samlServiceUrl,
            samlForceAuthn,
            samlCertificate,
            samlNameAttribute,
            samlGroupsAttribute,
            defaultColibriUserGroups,
            folderAccessDefaultColibriUserGroup,
            shouldUpdateColibriUser
        );
        
        return Task.FromResult(result);
    }

    private IsEnabled GetEnabled()
    {
        return new IsEnabled(configuration.GetValue<bool?>("SamlEnabled") ?? false);
    }
    
    private AllowToDisableSso GetAllowToDisable()
    {
        // Read independently of SamlEnabled, and both default to false when missing.
        return new AllowToDisableSso(configuration.GetValue<bool?>("AllowToDisableSso") ?? false);
    }

    private SamlIdpUrl GetSamlIdpUrl()
    {
        return new SamlIdpUrl(configuration.GetValue<string>("SamlIdpUrl") ?? "");
    }

    private SamlIdpLogoutUrl GetSamlIdpLogoutUrl()
    {
        return new SamlIdpLogoutUrl(configuration.GetValue<string>("SamlIdpLogoutUrl") ?? "");
    }

    private SamlIssuer GetSamlIssuer()
    {
        return new SamlIssuer(configuration.GetValue<string>("SamlIssuer") ?? "");
    }

    private SamlServiceUrl GetSamlServiceUrl()
    {
        return new SamlServiceUrl(configuration.GetValue<string>("SamlServiceUrl") ?? "");
    }

    private SamlForceAuthn GetSamlForceAuthn()
    {
        var rawValue = configuration.GetValue<string>("SamlForceAuthn") ?? "";
        // The result is true unless the value parses as false. bool.TryParse ignores case and
        // surrounding spaces, so "False" gives false, while a missing key ("") or "no" fails to
        // parse and gives true.
        var value = !bool.TryParse(rawValue, out var force) || force;
        return new SamlForceAuthn(value);
    }

    private SamlCertificate GetSamlCertificate()
    {
        return new SamlCertificate(configuration.GetValue<string>("SamlCertificate") ?? "");
    }

    private SamlNameAttribute GetSamlNameAttribute()
    {
        return new SamlNameAttribute(configuration.GetValue<string>("SamlNameAttribute") ?? "");
    }

    private SamlGroupsAttribute GetSamlGroupsAttribute()
    {
        return new SamlGroupsAttribute(configuration.GetValue<string>("SamlGroupsAttribute") ?? "");
    }
    
    private ShouldUpdateColibriUser GetShouldUpdateColibriUser()
    {
        // This key and the two group keys below use the SamlSso prefix, not the Saml prefix of the
        // other keys.
        return new ShouldUpdateColibriUser(configuration.GetValue<bool?>("SamlSsoUpdateColibriUser") ?? false);
    }
    
    private FolderAccessDefaultColibriUserGroup GetFolderAccessDefaultColibriUserGroup()
    {
        // An absent key yields Guid.Empty, the default of Guid.
        var rawValue = configuration.GetValue<Guid>("SamlSsoFolderAccessDefaultColibriUserGroup");
        return new FolderAccessDefaultColibriUserGroup(rawValue);
    }

    private DefaultColibriUserGroups GetDefaultColibriUserGroups()
    {
        var rawValue = configuration.GetValue<string>("SamlSsoDefaultColibriUserGroups") ?? "";
        // Parsing matches the Aadb2c groups: split on commas, drop blank entries, throw on a
        // non-Guid entry, drop Guid.Empty, and keep order and duplicates. An absent key gives an
        // empty list.
        var rawMembers = rawValue.Split(',');
        
        var result = rawMembers
            .Where(s => !string.IsNullOrWhiteSpace(s))
            .Select(i =>
            {
                // One malformed entry, such as "abc" in "g1,abc", fails the whole configuration
                // read rather than being skipped.
                if (!Guid.TryParse(i, out var gr))
                    throw new Exception($"Could not parse '{i}' to Guid.");
                return gr;
            })
            .Where(j => j != Guid.Empty)
            .Select(k => new NonEmptyGuid(k))
            .ToArray();
        
        return new DefaultColibriUserGroups(result);
    }
}
