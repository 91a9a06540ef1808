/*
 * Immutable record pairing an instrument name and serial number with its settings.
 */
namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos
{
	public record InstrumentDetailsDTO(string Name, string SerialNumber, InstrumentSettingsDTO Settings);
}
