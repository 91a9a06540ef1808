#nullable enable

using Selratia.Localization.Abstractions;
using Selratia.Domain.Localization;

namespace Selratia.Domain.Search;

/// <summary>
/// The type of the search container.
/// </summary>
public class SearchContainerType
{
    /// <summary>
    /// The instance Private Constructor needed for singleton implementation.
    /// </summary>
    /// <param name="typeEnum">The enum value of this container type.</param>
    /// <param name="displayNameFunc">Provides the display name.</param>
    private SearchContainerType(SearchContainerTypeEnum typeEnum, Func<string> displayNameFunc)
    {
        // The constructor runs only from the static field initializers below, so each enum value
        // gets exactly one instance; a second instance with the same enum value would make
        // Dictionary.Add throw and fail type initialization.
        TypeEnum = typeEnum;
        // The name is kept as a function rather than a string so that it is read from the
        // localized resources on every access and follows a change of UI culture.
        DisplayNameFunc = displayNameFunc;

        // Standard singleton stuff that gets into the dictionary so that we are
        // able to lookup instances by the enum value.
        Dictionary.Add(TypeEnum, this);
    }

    /// <summary>
    /// Private single dictionary needed to lookup instances by the enum value.
    /// </summary>
    private static readonly Dictionary<SearchContainerTypeEnum, SearchContainerType> Dictionary = new();

    /// <summary>
    /// The search type enum.
    /// </summary>
    public SearchContainerTypeEnum TypeEnum { get; }

    /// <summary>
    /// Display name
    /// </summary>
    public string DisplayName => DisplayNameFunc.Invoke();

    /// <summary>
    /// Several entries share one literal, so DisplayName is not unique and cannot be used to tell
    /// instances apart or to look them up.
    /// </summary>
    private Func<string> DisplayNameFunc { get; }

    /// <summary>
    /// Standard
    /// </summary>
    public static readonly SearchContainerType StandardFolder = new(
        SearchContainerTypeEnum.StandardFolder,
        () => string.Format(LiteralsResx.Z0Folder, CustomizedLiterals.Standard));

    /// <summary>
    /// Recipe
    /// </summary>
    public static readonly SearchContainerType RecipeFolder = new(
        SearchContainerTypeEnum.RecipeFolder,
        () => LiteralsResx.RecipeFolder);

    /// <summary>
    /// Catalog
    /// </summary>
    public static readonly SearchContainerType CatalogFolder = new(
        SearchContainerTypeEnum.CatalogFolder,
        () => LiteralsResx.CatalogFolderItem);

    /// <summary>
    /// Qc Job
    /// </summary>
    public static readonly SearchContainerType QcJobFolder = new(
        SearchContainerTypeEnum.QcJobFolder,
        () => LiteralsResx.QcJobFolder);

    /// <summary>
    /// Color Quality
    /// </summary>
    public static readonly SearchContainerType ColorQualityFolder = new(
        SearchContainerTypeEnum.ColorQualityFolder,
        () => LiteralsResx.ColorQualityFolder);

    /// <summary>
    /// QC Job
    /// </summary>
    public static readonly SearchContainerType QcJob = new(
        SearchContainerTypeEnum.QcJob,
        () => LiteralsResx.QC_JOB);

    /// <summary>
    /// Recipe
    /// </summary>
    public static readonly SearchContainerType Recipe = new(
        SearchContainerTypeEnum.Recipe,
        () => LiteralsResx.RECIPE);

    /// <summary>
    /// Undefined
    /// </summary>
    public static readonly SearchContainerType Undefined = new(
        SearchContainerTypeEnum.Undefined,
        () => LiteralsResx.EmptyString);

    /// <summary>
    /// Substrate Folder
    /// </summary>
    public static readonly SearchContainerType SubstrateFolder = new(
        SearchContainerTypeEnum.SubstrateFolder,
        () => LiteralsResx.SUBSTRATE);

    /// <summary>
    /// Brand Folder
    /// </summary>
    public static readonly SearchContainerType BrandFolder = new(
        SearchContainerTypeEnum.BrandFolder,
        () => CustomizedLiterals.Brand);

    /// <summary>
    /// Brand 
    /// </summary>
    public static readonly SearchContainerType Brand = new(
        SearchContainerTypeEnum.Brand,
        () => CustomizedLiterals.Brand);


    /// <summary>
    /// Sub brand
    /// </summary>
    public static readonly SearchContainerType SubBrand = new(
        SearchContainerTypeEnum.SubBrand,
        () => CustomizedLiterals.SubBrand);
    /// <summary>
    /// Master standard
    /// </summary>
    public static readonly SearchContainerType MasterStandard = new(
        SearchContainerTypeEnum.MasterStandard,
        () => CustomizedLiterals.Standard);

    /// <summary>
    /// Gets the enumeration from the Enum or the undefined if doesn't exists
    /// </summary>
    /// <param name="typeEnum">
    /// The enum value to look up.
    /// </param>
    /// <returns>
    /// The type
    /// </returns>
    public static SearchContainerType FromEnumOrDefault(SearchContainerTypeEnum typeEnum)
    {
        // Dictionary is declared above every static instance, so it already exists when their
        // initializers call Add. If it were moved below them, the first constructor call would hit
        // a null dictionary.
        return Dictionary.TryGetValue(typeEnum, out var value)
            ? value
            : Default();
    }

    /// <summary>
    /// The default.
    /// </summary>
    /// <returns>
    /// Undefined value.
    /// </returns>
    public static SearchContainerType Default()
    {
        // Undefined is the fallback for any enum value that has no instance here, for example a
        // value added to the enum but not to this class. Its display name is the empty-string
        // literal.
        return Undefined;
    }
}
