/*
 * Read-only holder pairing an optional serial number and flavor with a required instrument type.
 */
namespace TelbeTro.Tuples;

public class M3ApInstrumentTypeCapability(string? serialNumber, M3ApInstrumentFlavor? flavor, M3ApInstrumentType type)
{
	public string? SerialNumber { get; } = serialNumber;
	public M3ApInstrumentFlavor? Flavor { get; } = flavor;
	public M3ApInstrumentType Type { get; } = type;
}
