/*
 * Read-only export shape for a dealer package: id, name, version, description and product list.
 */
namespace Selratia.ColorHub.ApiExporter.ApiDtos;

public class DealerPackageApiDto
{
	/// <summary>
	/// Version and description come after the products in the constructor, even though they are
	/// declared before them.
	/// </summary>
	public DealerPackageApiDto(Guid id, string name, IList<ProductApiDto> products, string version,
		string description)
	{
		Id = id;
		Name = name;
		Products = products;
		Version = version;
		Description = description;
	}

	public Guid Id { get; }
	public string Name { get; }
	public string Version { get; }
	public string Description { get; }
	public IList<ProductApiDto> Products { get; }
}
