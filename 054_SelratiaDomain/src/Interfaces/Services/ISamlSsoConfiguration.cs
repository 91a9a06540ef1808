using System;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// SAML single sign-on settings, plus two helpers derived from the raw values.
/// </summary>
public interface ISamlSsoConfiguration
{
	bool SamlSsoEnabled { get; }

	bool AllowToDisableSso { get; }

	string SamlIdpUrl { get; }

	string SamlIdpLogoutUrl { get; }

	string SamlIssuer { get; }

	string SamlServiceUrl { get; }

	bool? SamlForceAuthn { get; }

	string SamlCertificate { get; }

	string SamlNameAttribute { get; }

	string SamlGroupsAttribute { get; }

	bool SamlIgnoreConditions { get; }

	TimeSpan? SamlClockSkew { get; }

	bool SamlSsoUpdateColibriUser { get; }

	IList<Guid> SamlSsoDefaultColibriUserGroups { get; }

	Guid? SamlSsoFolderAccessDefaultColibriUserGroup { get; }

	/// <summary>
	/// Whitespace-only counts as not defined, the same as null or empty.
	/// </summary>
	bool IsSamlGroupAttributeDefined() => !string.IsNullOrWhiteSpace(SamlGroupsAttribute);

	/// <summary>
	/// Null and Guid.Empty both count as not defined.
	/// </summary>
	bool IsFolderAccessDefaultGroupDefined => (SamlSsoFolderAccessDefaultColibriUserGroup ?? Guid.Empty) != Guid.Empty;
}
