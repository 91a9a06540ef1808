/*
 * Kinds of data a search can return, numbered explicitly up to Sku at 12.
 */
namespace Selratia.Domain.Search;

public enum SearchDataTypeEnum
{
    Standard = 0,
    Result = 1,
    Catalog = 2,
    QcJob = 3,
    ColorQuality = 4,
    [System.Obsolete]
    ColorChart = 5,
    Sample = 6,
    Prediction = 7,
    Undefined = 8,
    Substrate = 9,
    Brand = 10,
    SubBrand = 11,
    Sku = 12,
    /// <summary>
    /// Values are implicit from here: RecipeV2 is 13, rising by one to Recipe at 19.
    /// </summary>
    RecipeV2,
    Master,
    Material,
    AbstractSample,
    Job,
    BrandLogo,
    Recipe,
}
