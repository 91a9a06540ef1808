/*
 * Kinds of search containers, numbered explicitly from StandardFolder at 0 up to MasterStandard at
 * 13.
 */
namespace Selratia.Domain.Search;

public enum SearchContainerTypeEnum
{
    StandardFolder = 0,
    RecipeFolder = 1,
    CatalogFolder = 2,
    QcJobFolder = 3,
    ColorQualityFolder = 4,
    [System.Obsolete("ColorChart folder type is no longer supported.")]
    ColorChartFolder = 5,
    QcJob = 6,
    Recipe = 7,
    Undefined = 8,
    SubstrateFolder = 9,
    BrandFolder = 10,
    Brand = 11,
    SubBrand = 12,
    MasterStandard = 13,
    /// <summary>
    /// From here the values are implicit: RecipeScanResult is 14, and each later member adds one,
    /// up to DependentStandard at 22. Inserting a member above shifts every one of these values.
    /// </summary>
    RecipeScanResult,
    ColorQualityJobObsolete,
    ColorQualityResult,
    ContainerSku,
    ColorQuality, Job, RecipeSample, QcJobSample, DependentStandard,
}
