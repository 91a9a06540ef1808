/*
 * Export shape for a shade inside a collection export. It holds its colour id and nested
 * ColorApiDto, offsets, status, custom properties, tolerances and aliases. ColorNumber is not in
 * the constructor; it stays 0 until SetColorNumber is called.
 */
using Selratia.ColorHub.Domain.ShadeAggregate;

namespace Selratia.ColorHub.ApiExporter.ApiDtos;

public class ShadeRgbApiDto
{
	/// <summary>
	/// Takes a ShadeStatus from the domain, not StatusDto. The three lists are stored by reference,
	/// so changes the caller makes to them later show through this object.
	/// </summary>
	public ShadeRgbApiDto(Guid id, Guid colorId, string sku, double offsetL, double offsetA, double offsetB, double offsetGloss, string name, string description, ColorApiDto color, ShadeStatus status, List<ShadeCustomPropertyApiDto> customProperties, 
		List<ShadeToleranceApiDto> shadeTolerances, List<ShadeAliasApiDto> shadeAliases)
	{
		Id = id;
		ColorId = colorId;
		Sku = sku;
		OffsetL = offsetL;
		OffsetA = offsetA;
		OffsetB = offsetB;
		OffsetGloss = offsetGloss;
		Name = name;
		Description = description;
		Color = color;
		Status = status;
		CustomProperties = customProperties;
		ShadeTolerances = shadeTolerances;
		ShadeAliases = shadeAliases;
	}

	/// <summary>
	/// The only way to set ColorNumber after construction.
	/// </summary>
	public void SetColorNumber(int number)
	{
		ColorNumber = number;
	}

	public Guid Id { get; }
	public Guid ColorId { get; }
	public int ColorNumber { get; private set; }
	public string Sku { get; }

	/// <summary>
	/// Offsets are plain doubles and are always present.
	/// </summary>
	public double OffsetL { get; }
	public double OffsetA { get; }
	public double OffsetB { get; }
	public double OffsetGloss { get; }
	public string Name { get; }
	public string Description { get; }
	public ShadeStatus Status { get; }
	public ColorApiDto Color { get; }
	public List<ShadeCustomPropertyApiDto> CustomProperties { get; }
	public List<ShadeToleranceApiDto> ShadeTolerances { get; }
	public List<ShadeAliasApiDto> ShadeAliases { get; }
}
