/*
 * Request to create a named collection from a list of colors, with both values fixed at
 * construction.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;

public class FromColibriColorNewCollectionDto(string collectionName, IList<FromColibriColorDto> colors)
{
    public string CollectionName { get; } = collectionName;
    public IList<FromColibriColorDto> Colors { get; } = colors;
}
