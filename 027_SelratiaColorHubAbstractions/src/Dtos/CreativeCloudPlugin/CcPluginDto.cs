/*
 * Top-level plugin payload that bundles the flat collection list with the brand tree.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.CreativeCloudPlugin;

public class CcPluginDto(
    List<CcCollectionDto> collections,
    List<CcBrandDto> brands)
{
    public List<CcCollectionDto> Collections { get; set; } = collections;
    public List<CcBrandDto> Brands { get; set; } = brands;
}
