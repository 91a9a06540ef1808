/*
 * Links a standard to an image of a brand item and holds the measurement points for that pairing.
 */
namespace Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

public interface IStandardPointResponseDto
{
	Guid											StandardOid				{ get; }
	Guid											ImageOid				{ get; }
	Guid											BrandItemOid			{ get; }
	IReadOnlyCollection<IPointResponseDto>			MeasurementPoints		{ get; }
}
