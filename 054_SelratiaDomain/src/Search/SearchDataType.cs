#nullable enable

using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Localization;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Search;

/// <summary>
/// The data type we are searching for.
/// </summary>
public class SearchDataType
{
    /// <summary>
    /// The instance Private Constructor needed for singleton implementation.
    /// </summary>
    /// <param name="typeEnum">The enum value of this data type.</param>
    /// <param name="displayNameFunc">Provides the display name.</param>
    /// <param name="implementationType">
    /// Implementing type of this search/filter. Ex <see cref="Standard" />/<see cref="Sample" />/<see cref="Substrate"/>
    /// </param>
    private SearchDataType(SearchDataTypeEnum typeEnum, Func<string> displayNameFunc, Type implementationType)
    {
        // As in SearchContainerType, instances are created only by the static fields below, one
        // for each enum value; adding a second one with the same enum value makes Dictionary.Add
        // throw during type initialization.
        TypeEnum = typeEnum;
        DisplayNameFunc = displayNameFunc;
        // Several data types share an implementation type: Standard and Catalog map to Standard,
        // Sample and Prediction map to Sample, and Undefined, Brand, SubBrand and Sku map to
        // object. The implementation type alone therefore cannot identify a data type.
        ImplementationType = implementationType;

        // Standard singleton stuff that gets into the dictionary so that we are
        // able to lookup instances by the enum value.
        Dictionary.Add(TypeEnum, this);
    }

    /// <summary>
    /// Private single dictionary needed to lookup instances by the enum value.
    /// </summary>
    private static readonly Dictionary<SearchDataTypeEnum, SearchDataType> Dictionary = new();

    /// <summary>
    /// The search type enum.
    /// </summary>
    public SearchDataTypeEnum TypeEnum { get; }

    /// <summary>
    /// Display name
    /// </summary>
    public string DisplayName => DisplayNameFunc.Invoke();

    /// <summary>
    /// The name is evaluated on each read of DisplayName, so it follows the current localization
    /// instead of the culture that was active when the class was initialized.
    /// </summary>
    private Func<string> DisplayNameFunc { get; }

    /// <summary>
    /// Implementing type of this search/filter. Ex <see cref="Standard" />/<see cref="Sample" />/<see cref="Substrate"/>
    /// </summary>
    public Type ImplementationType { get; }

    /// <summary>
    /// Standard
    /// </summary>
    public static readonly SearchDataType Standard = new(
        SearchDataTypeEnum.Standard,
        () => CustomizedLiterals.Standard,
        typeof(Domain.DbEntities.SampleAggregate.Standard)
    );

    /// <summary>
    /// Result
    /// </summary>
    public static readonly SearchDataType Result = new(
        SearchDataTypeEnum.Result,
        () => LiteralsResx.RESULT,
        typeof(Result)
    );

    /// <summary>
    /// Catalog
    /// </summary>
    public static readonly SearchDataType Catalog = new(
        SearchDataTypeEnum.Catalog,
        () => LiteralsResx.CATALOGS,
        typeof(Domain.DbEntities.SampleAggregate.Standard)
    );

    /// <summary>
    /// Qc Job
    /// </summary>
    public static readonly SearchDataType QcJob = new(
        SearchDataTypeEnum.QcJob,
        () => LiteralsResx.QC_JOB,
        typeof(JobBase)
    );

    /// <summary>
    /// Color Quality
    /// </summary>
    public static readonly SearchDataType ColorQuality = new(
        SearchDataTypeEnum.ColorQuality,
        () => LiteralsResx.ColorQuality,
        typeof(ColorQuality)
    );

    /// <summary>
    /// Sample
    /// </summary>
    public static readonly SearchDataType Sample = new(
        SearchDataTypeEnum.Sample,
        () => LiteralsResx.SAMPLE,
        typeof(Domain.DbEntities.SampleAggregate.Sample)
    );

    /// <summary>
    /// Prediction
    /// </summary>
    public static readonly SearchDataType Prediction = new(
        SearchDataTypeEnum.Prediction,
        () => LiteralsResx.Prediction,
        typeof(Domain.DbEntities.SampleAggregate.Sample)
    );

    /// <summary>
    /// Undefined
    /// </summary>
    public static readonly SearchDataType Undefined = new(
        SearchDataTypeEnum.Undefined,
        () => LiteralsResx.EmptyString,
        typeof(object)
    );

    /// <summary>
    /// Substrate
    /// </summary>
    public static readonly SearchDataType Substrate = new(
        SearchDataTypeEnum.Substrate,
        () => LiteralsResx.SUBSTRATE,
        typeof(Domain.DbEntities.SampleAggregate.Substrate)
    );

    /// <summary>
    /// Brand
    /// </summary>
    public static readonly SearchDataType Brand = new(
        SearchDataTypeEnum.Brand,
        () => CustomizedLiterals.Brand,
        typeof(object)
    );

    /// <summary>
    /// SubBrand
    /// </summary>
    public static readonly SearchDataType SubBrand = new(
        SearchDataTypeEnum.SubBrand,
        () => CustomizedLiterals.SubBrand,
        typeof(object)
    );

    /// <summary>
    /// Sku
    /// </summary>
    public static readonly SearchDataType Sku = new(
        SearchDataTypeEnum.Sku,
        () => LiteralsResx.Sku,
        typeof(object)
    );

    /// <summary>
    /// Gets the data type for the enum value or the undefined one if it doesn't exist.
    /// </summary>
    /// <param name="searchDataTypeEnum">
    /// The enum value to look up.
    /// </param>
    /// <returns>
    /// The data type
    /// </returns>
    public static SearchDataType FromEnumOrDefault(SearchDataTypeEnum searchDataTypeEnum)
    {
        // This relies on Dictionary being initialized before the instance fields, since static
        // field initializers run in the order they are written. An enum value that no instance
        // covers resolves to Undefined.
        return Dictionary.TryGetValue(searchDataTypeEnum, out var value)
            ? value
            : Default();
    }

    /// <summary>
    /// The default.
    /// </summary>
    /// <returns>
    /// Undefined value.
    /// </returns>
    public static SearchDataType Default()
    {
        // Undefined uses typeof(object) and an empty display name, so callers should not expect a
        // concrete entity type from the fallback.
        return Undefined;
    }
}
