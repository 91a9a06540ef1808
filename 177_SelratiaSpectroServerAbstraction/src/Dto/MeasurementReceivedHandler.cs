/*
 * Reports whether a received measurement was handled, with a message and the responsible object's
 * type.
 */
namespace Selratia.SpectroServer.Abstraction.Dto;

public class MeasurementReceivedHandler
{
    public bool MeasurementWasHandled { get; set; }
    public string Message { get; set; }
    public Type ResponsibleObjectType { get; set; }
}
