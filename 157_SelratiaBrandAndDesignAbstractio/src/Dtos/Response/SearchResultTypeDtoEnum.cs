/*
 * Kinds of search hit, numbered by order: Brand = 0, SubBrand = 1, BrandItem = 2.
 */
namespace Selratia.BrandAndDesign.Abstractions.Dtos.Response;

public enum SearchResultTypeDtoEnum
{
	Brand,
	SubBrand,
	BrandItem,
}
