/*
 * Lists the eight price-calculation settings types. Each has a localized display name and the
 * permission needed to edit it. The instances register themselves in a dictionary keyed by their
 * enum, which backs the lookup with its PriceListUserGroups fallback and the full listing. The
 * three group methods together cover every instance exactly once: three user-group types, two
 * product-and-price types and three price-group types.
 */
using System.Collections.Generic;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;

namespace Selratia.Domain.Constants;

public class PriceCalculationSettingsType
{
	/// <summary>
	/// Must stay above the instance fields, because static initializers run in textual order and
	/// each constructor adds to it. A repeated enum value throws during type initialization.
	/// </summary>
	private static readonly Dictionary<PriceCalculationSettingsTypeEnum, PriceCalculationSettingsType> Dictionary = new Dictionary<PriceCalculationSettingsTypeEnum, PriceCalculationSettingsType>();

	public static readonly PriceCalculationSettingsType PriceListUserGroups = new PriceCalculationSettingsType(PriceCalculationSettingsTypeEnum.PriceListUserGroups, () => LiteralsResx.PriceLists, Permission.PriceCalculationEditPriceList);
	public static readonly PriceCalculationSettingsType PriceList = new PriceCalculationSettingsType(PriceCalculationSettingsTypeEnum.PriceList, () => LiteralsResx.PriceListConfig, Permission.PriceCalculationEditPriceList);
	/// <summary>
	/// Registered under the CanSizes enum value, so a lookup by CanSizes returns this instance.
	/// </summary>
	public static readonly PriceCalculationSettingsType CanPrices = new PriceCalculationSettingsType(PriceCalculationSettingsTypeEnum.CanSizes, () => LiteralsResx.CanPrices, Permission.PriceCalculationEditCanPrices);
	public static readonly PriceCalculationSettingsType Prices = new PriceCalculationSettingsType(PriceCalculationSettingsTypeEnum.Prices, () => LiteralsResx.IngredientPrices, Permission.PriceCalculationEditPrices);
	public static readonly PriceCalculationSettingsType PriceGroups = new PriceCalculationSettingsType(PriceCalculationSettingsTypeEnum.PriceGroups, () => LiteralsResx.PriceGroups, Permission.PriceCalculationEditPriceGroups);
	/// <summary>
	/// This type and PriceRangeLookups reuse the price-groups permission, and PriceList shares the
	/// price-list permission with PriceListUserGroups. One permission can therefore unlock several
	/// settings types.
	/// </summary>
	public static readonly PriceCalculationSettingsType CollectionShadeLookups = new PriceCalculationSettingsType(PriceCalculationSettingsTypeEnum.CollectionShadeLookups, () => LiteralsResx.CollectionShadeLookups, Permission.PriceCalculationEditPriceGroups);
	public static readonly PriceCalculationSettingsType PriceRangeLookups = new PriceCalculationSettingsType(PriceCalculationSettingsTypeEnum.PriceRangeLookups, () => LiteralsResx.PriceRangeLookups, Permission.PriceCalculationEditPriceGroups);
	public static readonly PriceCalculationSettingsType DealerUserGroups = new PriceCalculationSettingsType(PriceCalculationSettingsTypeEnum.DealerUserGroups, () => LiteralsResx.DealerMargins, Permission.PriceCalculationEditAllDealerMargins);

	private readonly Permission permission;

	public PriceCalculationSettingsTypeEnum TypeEnum { get; }

	private System.Func<string> DisplayNameDelegate { get; }
	public string DisplayName => DisplayNameDelegate.Invoke();

	public Permission GetPermission()
	{
		return permission;
	}

	private PriceCalculationSettingsType(PriceCalculationSettingsTypeEnum typeEnum, System.Func<string> displayNameDelegate, Permission permission)
	{
		TypeEnum = typeEnum;
		DisplayNameDelegate = displayNameDelegate;
		this.permission = permission;
		Dictionary.Add(TypeEnum, this);
	}

	/// <summary>
	/// Unregistered enum values return PriceListUserGroups instead of null.
	/// </summary>
	public static PriceCalculationSettingsType FromEnumOrDefault(PriceCalculationSettingsTypeEnum typeEnum)
	{
		return Dictionary.TryGetValue(typeEnum, out var foundEnum) ? foundEnum : PriceListUserGroups;
	}

	public static IReadOnlyCollection<PriceCalculationSettingsType> AllPriceCalculationSettingsTypes()
	{
		return Dictionary.Values;
	}

	/// <summary>
	/// Each group method builds a new list on every call, so one caller's changes to a returned
	/// list do not reach other callers.
	/// </summary>
	public static IReadOnlyCollection<PriceCalculationSettingsType> UserGroupSettingsTypes()
	{
		return new List<PriceCalculationSettingsType>
		{
			PriceListUserGroups,
			PriceList,
			DealerUserGroups,
		};
	}

	public static IReadOnlyCollection<PriceCalculationSettingsType> ProductsAndPricesSettingsTypes()
	{
		return new List<PriceCalculationSettingsType>
		{
			CanPrices,
			Prices,
		};
	}

	public static IReadOnlyCollection<PriceCalculationSettingsType> PriceGroupSettingsTypes()
	{
		return new List<PriceCalculationSettingsType>
		{
			PriceGroups,
			CollectionShadeLookups,
			PriceRangeLookups,
		};
	}
}
