/*
 * Builds ColorCoordinateApiDto values from two sources, a ColorCoordinateDto or a recipe's
 * RecipeColorCoordinate. Both give the same L, a, b, C, h and illuminant fields.
 */
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.Abstractions.Dtos;

namespace Selratia.ColorHub.ApiExporter.Adapters;

public class ColorCoordinateApiMapper
{
	/// <summary>
	/// The illuminant-observer value is passed straight through, with no conversion.
	/// </summary>
	public static ColorCoordinateApiDto Map(ColorCoordinateDto component)
	{
		return new ColorCoordinateApiDto(
			component.Ciel, component.Ciea, component.Cieb, component.C, component.H, component.IlluminantObserver);
	}
	
	/// <summary>
	/// For recipe coordinates, ToDtoEnum converts the illuminant-observer value to the DTO enum the
	/// constructor expects.
	/// </summary>
	public static ColorCoordinateApiDto Map(RecipeColorCoordinate component)
	{
		return new ColorCoordinateApiDto(
			component.Ciel, component.Ciea, component.Cieb, component.C, component.H, component.IlluminantObserver.ToDtoEnum());
	}
}
