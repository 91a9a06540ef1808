/*
 * Numbering differs from SearchResultTypeEnum: BrandItem is 0 here but 2 there.
 */
namespace Selratia.BrandAndDesign.Backend.Domain;

public enum UniversalSearchDiscriminator
{
    BrandItem = 0,
    Brand = 1,
    SubBrand = 2
}
