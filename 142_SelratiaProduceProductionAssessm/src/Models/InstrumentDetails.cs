/*
 * Names an instrument by name and serial number, with its settings.
 */
namespace Selratia.Produce.ProductionAssessment.Domain.Models
{
    public record InstrumentDetails(string Name, string SerialNumber, InstrumentSettings Settings);
}
