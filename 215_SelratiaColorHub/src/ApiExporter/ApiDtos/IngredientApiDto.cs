/*
 * Export shape for an ingredient. It holds ids, SKU, names, type, density, RGB channels, dates,
 * status and colour group. Discontinued is the only property that can be changed after
 * construction.
 */
using Selratia.ColorHub.Domain.IngredientAggregate;
using Selratia.ColorHub.Dtos;

namespace Selratia.ColorHub.ApiExporter.ApiDtos;

public class IngredientApiDto
{
	/// <summary>
	/// R, G and B are doubles here, while colour and recipe DTOs use ints.
	/// </summary>
	public IngredientApiDto(Guid id, Guid sourceId, string sku, string name, string nameOverride, string type, double density, double r, double g, double b, DateTime creationDate, DateTime modificationDate, StatusDto status,
		ColorGroupEnum colorGroupEnum, bool discontinued)
	{
		Id = id;
		SourceId = sourceId;
		Sku = sku;
		Name = name;
		NameOverride = nameOverride;
		Type = type;
		Density = density;
		R = r;
		G = g;
		// Values are stored as given, with no range check.
		B = b;
		CreationDate = creationDate;
		ModificationDate = modificationDate;
		Status = status;
		ColorGroupEnum = colorGroupEnum;
		Discontinued = discontinued;
	}

	public Guid Id { get; }
	public Guid SourceId { get; }
	public string Sku { get; }
	public string Name { get; }
	public string NameOverride { get; }
	public string Type { get; }
	public double Density { get; }
	public double R { get; }
	public double G { get; }
	public double B { get; }
	public DateTime CreationDate { get; }
	public DateTime ModificationDate { get; }
	public StatusDto Status { get; }
	public ColorGroupEnum ColorGroupEnum { get; }
	/// <summary>
	/// It has a public setter, so a caller can change it after the object is built.
	/// </summary>
	public bool Discontinued { get; set; }
}
