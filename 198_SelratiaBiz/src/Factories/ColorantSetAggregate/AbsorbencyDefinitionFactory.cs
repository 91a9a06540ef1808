/*
 * Creates AbsorbencyDefinition entities from a name, an optional factor and the ids of a colorant
 * set and a substrate. The name is checked for null and length before anything is built. Each new
 * entity is stamped with the UTC time from the injected date-time adapter and with the user id of
 * the current claims principal.
 */
using System;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;

namespace Selratia.Biz.Factories.ColorantSetAggregate;

/// <summary>
/// Factory for creating <see cref="AbsorbencyDefinition"/> database entities
/// </summary>
public class AbsorbencyDefinitionFactory : EntityFactoryBase<AbsorbencyDefinition>, IAbsorbencyDefinitionFactory
{
	/// <summary>
	/// Inclusive upper bound on the name length: a 255-character name is accepted and a
	/// 256-character name is rejected.
	/// </summary>
	private const int NameMaxChar = 255;

	private readonly IColibriLoggerSingleton logger;
	private readonly IDateTimeAdapter        dateTimeAdapter;
	private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="AbsorbencyDefinitionFactory"/> class
	/// </summary>
	/// <param name="dateTimeAdapter">Wraps the DateTime static functionality in an object that can be mocked in testing</param>
	/// <param name="logger">Injected logger of <see cref="AbsorbencyDefinitionFactory"/></param>
	public AbsorbencyDefinitionFactory(IDateTimeAdapter        dateTimeAdapter,
	                                   IColibriLoggerSingleton logger,
	                                   IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
	{
		this.dateTimeAdapter = dateTimeAdapter;
		this.logger          = logger;
		this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
	}

	/// <inheritdoc/>
	public AbsorbencyDefinition Create(string name, double? factor, Guid colorantSetOid, Guid substrateOid)
	{
		// The null check has to come first, because the length check below reads name.Length; an
		// empty name passes both checks.
		Check.ArgumentNullCheck(name, nameof(name), nameof(Create));
		if (name.Length > NameMaxChar)
		{
			// The full offending name is logged at debug level before the exception is thrown.
			logger.DebugFormat("Bad length '{0}' of name: '{1}'", name.Length, name);
			throw new ArgumentException($"'{nameof(name)}' exceeds max length of '{NameMaxChar}' with '{name.Length}'.");
		}

		// Fields are set on the fresh base entity only after validation, so a rejected name never
		// produces an entity.
		var absorbencyDefinition = Create();
		absorbencyDefinition.Name           = name;
		// A null factor is stored as null.
		absorbencyDefinition.Factor         = factor;
		absorbencyDefinition.ColorantSetOid = colorantSetOid;
		absorbencyDefinition.SubstrateOid   = substrateOid;
		// The time comes from the adapter rather than from DateTime, so tests can fix it.
		absorbencyDefinition.CreationDate   = dateTimeAdapter.UtcNow;
		// The user is read from the claims principal on every call, so each entity records whoever
		// is signed in when it is created.
		absorbencyDefinition.SelratiaUser    = colibriClaimsPrincipalProvider.ClaimsPrincipal.UserId();
		
		return absorbencyDefinition;
	}
}
