/*
 * Export shape for a shade. It nests the shade's RecipeApiDto and ColorApiDto, with names,
 * optional RGB and CIE values, non-null L, a, b and gloss offsets, dates, status, SKU and
 * description. Arrays of aliases, tolerances and custom properties are included. Every value is
 * fixed in the constructor.
 */
using Selratia.ColorHub.Domain.ShadeAggregate;
using Selratia.ColorHub.Dtos;

namespace Selratia.ColorHub.ApiExporter.ApiDtos;

public class ShadeApiDto
{
	/// <summary>
	/// Offsets are required doubles, but RGB, CIE, hue and M1 and M2 are nullable. Creation date
	/// comes before modification date.
	/// </summary>
	public ShadeApiDto(Guid id, RecipeApiDto recipe, Guid? collectionId, string name, string nameOverride, int? r, int? g, int? b,
		double? cieD6510L,
		double? cieD6510A, double? cieD6510B, double? hue, double? m1, double? m2, double offsetL, double offsetA, double offsetB,
		double offsetGloss,
		DateTime creationDate, DateTime modificationDate, StatusDto status, ShadeAliasApiDto[] shadeAliases,
		ShadeToleranceApiDto[] shadeTolerances, 
		ColorApiDto color, string sku, string description, ShadeCustomPropertyApiDto[] shadeCustomProperties
		)
	{
		Id = id;
		Recipe = recipe;
		// Null when the shade belongs to no collection.
		CollectionId = collectionId;
		Name = name;
		NameOverride = nameOverride;
		R = r;
		G = g;
		B = b;
		CieD6510L = cieD6510L;
		CieD6510A = cieD6510A;
		CieD6510B = cieD6510B;
		Hue = hue;
		M1 = m1;
		M2 = m2;
		ModificationDate = modificationDate;
		CreationDate = creationDate;
		Status = status;
		// The arrays are stored by reference, not copied.
		ShadeAliases = shadeAliases;
		OffsetL = offsetL;
		OffsetA = offsetA;
		OffsetB = offsetB;
		OffsetGloss = offsetGloss;
		ShadeTolerances = shadeTolerances;
		Color = color;
		Sku = sku;
		Description = description;
		ShadeCustomProperties = shadeCustomProperties;
	}

	public Guid Id { get; }
	/// <summary>
	/// The nested recipe and colour are stored as given.
	/// </summary>
	public RecipeApiDto Recipe { get; }
	public ColorApiDto Color { get; }
	public Guid? CollectionId { get; }
	public string Name { get; }
    public string NameOverride { get; }
	public string Sku { get; }
	public string Description { get; }
	public int? R { get; }
	public int? G { get; }
	public int? B { get; }
	/// <summary>
	/// Nullable, so a shade may have no CIE values.
	/// </summary>
	public double? CieD6510L { get; }
	public double? CieD6510A { get; }
	public double? CieD6510B { get; }
	public double? Hue { get; }
	/// <summary>
	/// Offsets always have a value, even when the CIE fields are null.
	/// </summary>
	public double OffsetL { get; }
	public double OffsetA { get; }
	public double OffsetB { get; }
	public double OffsetGloss { get; }
	public double? M1 { get; }
	public double? M2 { get; }
	public DateTime ModificationDate { get; }
	public DateTime CreationDate { get; }
	public StatusDto Status { get; }
	public ShadeAliasApiDto[] ShadeAliases { get; }
	public ShadeToleranceApiDto[] ShadeTolerances { get; }
	public ShadeCustomPropertyApiDto[] ShadeCustomProperties { get; }
}
