/*
 * Export shape for a product, grouping its ingredients, cans and collections under one id. Every
 * property is publicly settable.
 */
namespace Selratia.ColorHub.ApiExporter.ApiDtos;

public class ProductApiDto
{
	/// <summary>
	/// Ingredients come before cans in the constructor, though Cans is declared first.
	/// </summary>
	public ProductApiDto(Guid id, Guid sourceId, string name, string nameOverride, IList<IngredientApiDto> ingredients, IList<CanApiDto> cans, IList<CollectionApiDto> collections, string templateName)
	{
		Id = id;
		SourceId = sourceId;
		Name = name;
		NameOverride = nameOverride;
		Ingredients = ingredients;
		Cans = cans;
		Collections = collections;
		TemplateName = templateName;
	}

	/// <summary>
	/// Public setters let code replace any value or list after construction.
	/// </summary>
	public Guid Id { get; set; }
	public Guid SourceId { get; set; }
    
	public string Name { get; set; }
	public string NameOverride { get; set; }
	public string TemplateName { get; set; }

	public IList<CanApiDto> Cans { get; set; }
	public IList<IngredientApiDto> Ingredients { get; set; }
	public IList<CollectionApiDto> Collections { get; set; }
}
