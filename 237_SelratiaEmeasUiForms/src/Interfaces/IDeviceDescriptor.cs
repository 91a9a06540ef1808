/*
 * Holds one device's identifiers and description as read-only values; IsConnected is the only
 * settable property, so connection state can change after construction.
 */
namespace Selratia.Emeas.Ui.Forms.Interfaces;

public class IDeviceDescriptor(bool isConnected, string deviceId, string instrumentDriverId, string serialNumber, string description)
{
    public bool IsConnected { get; set; } = isConnected;
    public string DeviceId { get; } = deviceId;
    public string InstrumentDriverId { get; } = instrumentDriverId;
    public string SerialNumber { get; } = serialNumber;
    public string Description { get; } = description;
}
