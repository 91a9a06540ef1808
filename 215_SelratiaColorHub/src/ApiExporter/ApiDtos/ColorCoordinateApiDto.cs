/*
 * Mutable export shape for one colour coordinate. It holds CIE L, a, b, chroma and hue for a given
 * illuminant-observer pair, and every property has a public setter.
 */
using Selratia.ColorHub.Abstractions.Enums;

namespace Selratia.ColorHub.ApiExporter.ApiDtos;

public class ColorCoordinateApiDto
{
	/// <summary>
	/// Both ColorCoordinateApiMapper overloads call this with the illuminant value already in DTO
	/// enum form.
	/// </summary>
	public ColorCoordinateApiDto(double ciel, double ciea, double cieb, double c, double h, IlluminantObserverDtoEnum illuminantObserver)
	{
		Ciel = ciel;
		Ciea = ciea;
		Cieb = cieb;
		C = c;
		H = h;
		IlluminantObserver = illuminantObserver;
	}

	public double Ciel { get; set; }
	public double Ciea { get; set; }
	public double Cieb { get; set; }
	public double C { get; set; }
	public double H { get; set; }
	public IlluminantObserverDtoEnum IlluminantObserver { get; set; }
}
