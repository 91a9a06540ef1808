/*
 * Read-only SAML single sign-on settings. They cover the switches, the identity provider login and
 * logout URLs, issuer, service URL and certificate, and the name and group attribute names. Timing
 * options and default user groups are also included, along with two derived checks added as
 * extension members.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Services;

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
}

/// <summary>
/// The two helpers derived from the raw values; netstandard2.0 has no default interface members,
/// so they are extension members.
/// </summary>
public static class SamlSsoConfigurationExtensions
{
	/// <summary>
	/// False for a null, empty or whitespace-only group attribute name.
	/// </summary>
	public static bool IsSamlGroupAttributeDefined(this ISamlSsoConfiguration configuration) =>
		!string.IsNullOrWhiteSpace(configuration.SamlGroupsAttribute);

	/// <summary>
	/// An extension block property, in which a null default group and Guid.Empty both count as not
	/// defined.
	/// </summary>
	extension(ISamlSsoConfiguration configuration)
	{
		public bool IsFolderAccessDefaultGroupDefined =>
			(configuration.SamlSsoFolderAccessDefaultColibriUserGroup ?? Guid.Empty) != Guid.Empty;
	}
}
