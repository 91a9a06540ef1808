/*
 * Export shape for an alias of a single shade in a dealer package. It ties together ids, names, a
 * CollectionApiDto and a ShadeRgbDto.
 */
using Selratia.ColorHub.Dtos;

namespace Selratia.ColorHub.ApiExporter.ApiDtos;

public class SingleShadeAliasApiDto
{
	/// <summary>
	/// shadeRgbDto is the non-API ShadeRgbDto from the Dtos namespace and is stored as given.
	/// </summary>
	public SingleShadeAliasApiDto(Guid id, string name, string nameOverride, Guid shadeId, Guid dealerPackageId, CollectionApiDto collection, ShadeRgbDto shadeRgbDto)
	{
		Id = id;
		Name = name;
		NameOverride = nameOverride;
		ShadeId = shadeId;
		DealerPackageId = dealerPackageId;
		Collection = collection;
		ShadeRgbDto = shadeRgbDto;
	}

	public Guid Id { get; }

	public string Name { get; }

    public string NameOverride { get; }

	public Guid ShadeId { get; }

	public Guid DealerPackageId { get; }

	/// <summary>
	/// The nested collection DTO is stored by reference.
	/// </summary>
	public CollectionApiDto Collection { get; }
	
	public ShadeRgbDto ShadeRgbDto { get; }
}
