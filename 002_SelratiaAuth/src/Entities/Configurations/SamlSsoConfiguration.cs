/*
 * Immutable SAML single sign-on settings. Each setting is held in its own wrapper type: booleans
 * in BoolValue subclasses, text in NonWhitebaseString subclasses, and group ids in GuidValue and
 * NonEmptyGuids subclasses. The constructor stores every wrapper exactly as given and exposes each
 * one through a get-only property. Because the types are distinct, two settings of the same
 * primitive kind cannot be swapped by argument position.
 */
using Selratia.Auth.Entities.Configurations.ValueTypes;

namespace Selratia.Auth.Entities.Configurations;

public class SamlSsoConfiguration
{
    public SamlSsoConfiguration(
        IsEnabled isEnabled,
        AllowToDisableSso allowToDisableSso,
        SamlIdpUrl samlIdpUrl,
        SamlIdpLogoutUrl samlIdpLogoutUrl,
        SamlIssuer samlIssuer,
        SamlServiceUrl samlServiceUrl,
        SamlForceAuthn samlForceAuthn,
        SamlCertificate samlCertificate,
        SamlNameAttribute samlNameAttribute,
        SamlGroupsAttribute samlGroupsAttribute,
        DefaultColibriUserGroups defaultColibriUserGroups,
        FolderAccessDefaultColibriUserGroup folderAccessDefaultColibriUserGroup,
        ShouldUpdateColibriUser shouldUpdateColibriUser)
    {
        IsEnabled = isEnabled;
        AllowToDisableSso = allowToDisableSso;
        SamlIdpUrl = samlIdpUrl;
        SamlIdpLogoutUrl = samlIdpLogoutUrl;
        SamlIssuer = samlIssuer;
        SamlServiceUrl = samlServiceUrl;
        SamlForceAuthn = samlForceAuthn;
        SamlCertificate = samlCertificate;
        SamlNameAttribute = samlNameAttribute;
        SamlGroupsAttribute = samlGroupsAttribute;
        DefaultColibriUserGroups = defaultColibriUserGroups;
        FolderAccessDefaultColibriUserGroup = folderAccessDefaultColibriUserGroup;
        ShouldUpdateColibriUser = shouldUpdateColibriUser;
    }

    public IsEnabled IsEnabled { get; }
    public AllowToDisableSso AllowToDisableSso { get; }
    public SamlIdpUrl SamlIdpUrl { get; }
    public SamlIdpLogoutUrl SamlIdpLogoutUrl { get; }
    public SamlIssuer SamlIssuer { get; }
    public SamlServiceUrl SamlServiceUrl { get; }
    public SamlForceAuthn SamlForceAuthn { get; }
    public SamlCertificate SamlCertificate { get; }
    public SamlNameAttribute SamlNameAttribute { get; }
    public SamlGroupsAttribute SamlGroupsAttribute { get; }
    /// <summary>
    /// Holds a collection of group Guids, while FolderAccessDefaultColibriUserGroup below holds a
    /// single one.
    /// </summary>
    public DefaultColibriUserGroups DefaultColibriUserGroups { get; }
    public FolderAccessDefaultColibriUserGroup FolderAccessDefaultColibriUserGroup { get; }
    public ShouldUpdateColibriUser ShouldUpdateColibriUser { get; }
}
