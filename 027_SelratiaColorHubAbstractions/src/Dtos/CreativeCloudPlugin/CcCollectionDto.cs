/*
 * Pairs a collection name with its shades for the plugin payload.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.CreativeCloudPlugin;

public class CcCollectionDto(string name, List<CcShadeDto> shades)
{
    public string Name { get; set; } = name;
    public List<CcShadeDto> Shades { get; set; } = shades;
}
