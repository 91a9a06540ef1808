/*
 * Read-only holder grouping a flavor id with name, firmware version and serial number strings.
 */
namespace TelbeTro.Tuples;

public class M3ApSensorIdentification(
	byte flavorId,
	string sensorName,
	string firmwareVersion,
	string serialNumber)
{
	public byte FlavorId { get; } = flavorId;

	public string SensorName { get; } = sensorName;

	public string FirmwareVersion { get; } = firmwareVersion;

	public string SerialNumber { get; } = serialNumber;
}
