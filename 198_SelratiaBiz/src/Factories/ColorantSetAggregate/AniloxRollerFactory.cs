/*
 * Creates AniloxRoller entities from roller data. Unit objects are stored as their enum values,
 * and each entity is stamped with the UTC creation time and the current user's id.
 * CreateWithGeneratedName runs the full Create with an empty name so that the null check passes.
 * It then overwrites Name with ConvenienceDisplayName, read from the already populated entity.
 */
using System;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Biz.Factories.ColorantSetAggregate;

/// <summary>
/// Factory for creating <see cref="AniloxRoller"/> database entities
/// </summary>
public class AniloxRollerFactory : EntityFactoryBase<AniloxRoller>, IAniloxRollerFactory
{
	private readonly IDateTimeAdapter dateTimeAdapter;
	private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;

	/// <summary>
	/// Initializes a new instance of the <see cref="AniloxRollerFactory"/> class
	/// </summary>
	/// <param name="dateTimeAdapter">Wraps the DateTime static functionality in an object that can be mocked in testing</param>
	public AniloxRollerFactory(IDateTimeAdapter dateTimeAdapter, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
	{
		this.dateTimeAdapter             = dateTimeAdapter;
		this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
	}

	/// <inheritdoc/>
	public AniloxRoller CreateWithGeneratedName(
		string id,
		RollerLinesUnit rollerLinesUnit,
		double lines,
		RollerVolumeUnit rollerVolumeUnit,
		double volume,
		string supplier,
		string supplierId,
		string printingPressId,
		int? printUnitNumber)
	{
		// An empty string is used here because a null name would throw in the null check of the
		// full Create.
		var aniloxRoller = Create("", id, rollerLinesUnit, lines, rollerVolumeUnit, volume, supplier, supplierId, printingPressId, printUnitNumber);
		// The display name is read only after Create has set every other field.
		aniloxRoller.Name = aniloxRoller.ConvenienceDisplayName;

		return aniloxRoller;
	}

	/// <inheritdoc/>
	public AniloxRoller Create(string name,
	                           string id,
	                           RollerLinesUnit rollerLinesUnit,
	                           double lines,
	                           RollerVolumeUnit rollerVolumeUnit,
	                           double volume,
	                           string supplier,
	                           string supplierId,
	                           string printingPressId,
	                           int? printUnitNumber)
	{
		// Name, id, both units, supplier and supplierId are required; printingPressId and
		// printUnitNumber may be null. Empty strings pass. The exception names no parameter, so a
		// caller cannot tell which argument was missing.
		if (name == null || id == null || rollerLinesUnit is null || rollerVolumeUnit is null || supplier == null || supplierId == null)
		{
			throw new ArgumentNullException();
		}

		var aniloxRoller = Create();
		aniloxRoller.Name            = name;
		aniloxRoller.Id              = id;
		// Only the Enum value of each unit object is kept on the entity.
		aniloxRoller.LinesUnitEnum   = rollerLinesUnit.Enum;
		aniloxRoller.Lines           = lines;
		aniloxRoller.VolumeUnitEnum  = rollerVolumeUnit.Enum;
		aniloxRoller.Volume          = volume;
		aniloxRoller.Supplier        = supplier;
		aniloxRoller.SupplierId      = supplierId;
		aniloxRoller.PrintingPressId = printingPressId;
		// A null print unit number is stored as null.
		aniloxRoller.PrintUnitNumber = printUnitNumber;
		
		// UtcNow is read once, through the mockable adapter, and used as the creation date.
		var creationDate = dateTimeAdapter.UtcNow;
		aniloxRoller.CreationDate    = creationDate;
		// The creator is taken from the current claims principal's user id on every call.
		aniloxRoller.SelratiaUser     = colibriClaimsPrincipalProvider.ClaimsPrincipal.UserId();
		
		return aniloxRoller;
	}
}
