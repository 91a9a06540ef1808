/*
 * Defines the searchable item categories, each pairing a GenericSearchTypeEnum value with a
 * localized display name and the permissions needed to search it. Every instance adds itself to a
 * shared registry from its constructor, and the registry is declared first so it exists when the
 * instances are built. Callers filter the registry by a user's claims to offer only the categories
 * that user may use. The Include methods tell a search which item kinds a chosen category covers,
 * with All covering every kind.
 */
using System.Security.Claims;
using Selratia.Auth.Infrastructure.Extensions;
using CBH = Selratia.Domain.Localization.CustomizedLiterals;
using LiteralsResx = Selratia.Localization.Abstractions.LiteralsResx;

namespace Selratia.Domain.Constants;

public class GenericSearchType
{
    private static readonly Dictionary<GenericSearchTypeEnum, GenericSearchType> Dictionary = [];

    public static readonly GenericSearchType Undefined = new(
        GenericSearchTypeEnum.Undefined,
        () => "-",
        []);

    public static readonly GenericSearchType All = new(
        GenericSearchTypeEnum.All,
        () => LiteralsResx.All,
        []);

    public static readonly GenericSearchType Substrates = new(
        GenericSearchTypeEnum.Substrates,
        () => LiteralsResx.SUBSTRATES,
        [Selratia.Permissions.Permission.SubstrateR]);

    public static readonly GenericSearchType Standards = new(
        GenericSearchTypeEnum.Standards,
        () => CBH.Standards,
        [Selratia.Permissions.Permission.StandardR]);

    public static readonly GenericSearchType Catalogs = new(
        GenericSearchTypeEnum.Catalogs,
        () => LiteralsResx.CATALOGS,
        [Selratia.Permissions.Permission.CatalogR]);

    public static readonly GenericSearchType Brands = new(
        GenericSearchTypeEnum.Brands,
        () => CBH.Brands,
        [Selratia.Permissions.Permission.BrandView]);

    public static readonly GenericSearchType ColorQualityJobs = new(
        GenericSearchTypeEnum.ColorQualityJobs,
        () => LiteralsResx.ColorQualityJobs,
        [Selratia.Permissions.Permission.ColorQualityViewUse]);

    public static readonly GenericSearchType BrandItems = new(
        GenericSearchTypeEnum.BrandItems,
        () => CBH.BrandItems,
        [Selratia.Permissions.Permission.BrandView]);

    public static readonly GenericSearchType Recipes = new(
        GenericSearchTypeEnum.Recipes,
        () => LiteralsResx.RECIPES,
        [Selratia.Permissions.Permission.RecipeR]);

    /// <summary>
    /// The constructor is public, so code outside the class can create more types, and each of them
    /// is registered too. A second instance with an enum value that is already present makes
    /// Dictionary.Add throw ArgumentException.
    /// </summary>
    public GenericSearchType(
        GenericSearchTypeEnum typeEnum,
        Func<string> displayNameDelegate,
        Selratia.Permissions.Permission[] permissions)
    {
        TypeEnum = typeEnum;
        DisplayNameDelegate = displayNameDelegate;
        Permissions = permissions;

        Dictionary.Add(TypeEnum, this);
    }

    public GenericSearchTypeEnum TypeEnum { get; }

    private Selratia.Permissions.Permission[] Permissions { get; }

    /// <summary>
    /// Hands back the stored array itself, so changing its elements changes what IsAllowed checks
    /// later.
    /// </summary>
    public Selratia.Permissions.Permission[] GetPermissions()
    {
        return Permissions;
    }

    private Func<string> DisplayNameDelegate { get; }

    public string DisplayName => DisplayNameDelegate.Invoke();

    /// <summary>
    /// Yields the enum name, such as "ColorQualityJobs", not the localized DisplayName.
    /// </summary>
    public override string ToString()
    {
        return TypeEnum.ToString();
    }

    /// <summary>
    /// Leaves the decision to the HasColibriPermissions extension, passing this type's permission
    /// array.
    /// </summary>
    public bool IsAllowed(ClaimsPrincipal claimsPrincipal)
    {
        return claimsPrincipal.HasColibriPermissions(Permissions);
    }

    /// <summary>
    /// Each Include method is true for All and for its own category. Standards, for example, is
    /// true only in IncludeStandards, and Undefined is false in all seven.
    /// </summary>
    public bool IncludeStandards()
    {
        return TypeEnum == GenericSearchTypeEnum.All || TypeEnum == GenericSearchTypeEnum.Standards;
    }

    public bool IncludeCatalogs()
    {
        return TypeEnum == GenericSearchTypeEnum.All || TypeEnum == GenericSearchTypeEnum.Catalogs;
    }

    public bool IncludeSubstrates()
    {
        return TypeEnum == GenericSearchTypeEnum.All || TypeEnum == GenericSearchTypeEnum.Substrates;
    }

    public bool IncludeColorQualityJobs()
    {
        return TypeEnum == GenericSearchTypeEnum.All || TypeEnum == GenericSearchTypeEnum.ColorQualityJobs;
    }

    public bool IncludeBrands()
    {
        return TypeEnum == GenericSearchTypeEnum.All || TypeEnum == GenericSearchTypeEnum.Brands;
    }

    public bool IncludeBrandItems()
    {
        return TypeEnum == GenericSearchTypeEnum.All || TypeEnum == GenericSearchTypeEnum.BrandItems;
    }

    public bool IncludeRecipes()
    {
        return TypeEnum == GenericSearchTypeEnum.All || TypeEnum == GenericSearchTypeEnum.Recipes;
    }

    public static IReadOnlyCollection<GenericSearchType> GetAllTypes()
    {
        return Dictionary.Values;
    }

    public static IReadOnlyCollection<GenericSearchType> GetAllAllowedSearchTypes(ClaimsPrincipal claimsPrincipal)
    {
        // Applies IsAllowed for the given principal to every registered type and copies the result
        // into a new list on each call.
        return Dictionary.Values.Where(i => i.IsAllowed(claimsPrincipal)).ToList();
    }

    public static GenericSearchType Default()
    {
        return Undefined;
    }

    public static GenericSearchType FromEnumOrDefault(GenericSearchTypeEnum? typeEnum)
    {
        // Null and unregistered values both resolve to Undefined.
        if (typeEnum == null) return Default();

        return Dictionary.TryGetValue(typeEnum.Value, out var type)
            ? type
            : Default();
    }
}
