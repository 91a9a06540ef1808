/*
 * Kinds of search hit; Brand is 0 here but 1 in UniversalSearchDiscriminator.
 */
namespace Selratia.BrandAndDesign.Backend.Domain.Search;

public enum SearchResultTypeEnum
{
    Brand = 0,
    SubBrand = 1,
    BrandItem = 2
}
