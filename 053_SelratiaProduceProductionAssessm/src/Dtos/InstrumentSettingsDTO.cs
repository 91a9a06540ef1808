/*
 * Immutable record of four instrument setting strings: geometry, aperture, filter and resolution.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;

public record InstrumentSettingsDTO(
	string Geometry,
	string Aperture,
	string Filter,
	string Resolution
);
