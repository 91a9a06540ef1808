/*
 * Holds a device known to the field gateway as immutable values: the primary constructor fixes
 * each one and getter-only properties expose it.
 */
namespace Selratia.SpectroServer.Abstraction.Dto;

public class FieldGatewaySpectroDevice(
    string deviceId,
    string primaryKey,
    string instrumentDriverId,
    string platform,
    string ramphastosSessionId,
    string description,
    string serialNumber)
{
    public string DeviceId { get; } = deviceId;
    public string PrimaryKey { get; } = primaryKey;
    public string Platform { get; } = platform;
    /// <summary>
    /// The constructor takes instrumentDriverId before platform, while these properties list them
    /// the other way round; positional arguments follow the constructor order.
    /// </summary>
    public string InstrumentDriverId { get; } = instrumentDriverId;
    public string RamphastosSessionId { get; } = ramphastosSessionId;
    public string Description { get; } = description;
    public string SerialNumber { get; } = serialNumber;
}
