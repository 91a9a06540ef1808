/*
 * Describes a device to register and derives its DeviceId from the driver id and serial number at
 * construction. GetDeviceId is static, so the same id can be computed without building an
 * instance; ToString shows serial and model.
 */
namespace Selratia.SpectroServer.Abstraction.Dto;

public class RegisterSpectroDevice(
    string instrumentDriverId,
    string model,
    string manufacturer,
    string serialNumber,
    string description,
    string settings)
{

    public string InstrumentDriverId { get; } = instrumentDriverId;
    public string Model { get; } = model;
    public string Manufacturer { get; } = manufacturer;
    public string SerialNumber { get; } = serialNumber;
    public string Description { get; } = description;
    public string Settings { get; } = settings;
    /// <summary>
    /// Computed once from the constructor arguments; the properties are getter-only, so it cannot
    /// drift from them afterwards.
    /// </summary>
    public string DeviceId { get; } = GetDeviceId(instrumentDriverId, serialNumber);

    public override string ToString()
    {
        return SerialNumber + " / " + Model;
    }

    public static string GetDeviceId(string instrumentDriverId, string serialNumber)
    {
        // Joins the two parts with an underscore, turns spaces, +, ?, $, backslash, / and ! into
        // hyphens and drops < and >; driver "Ab 1" with serial "X/2<3>" gives "Ab-1_X-23". A null
        // part concatenates as empty, and "a b" and "a-b" map to the same id.
        return (instrumentDriverId + "_" + serialNumber).Replace(' ', '-')
            .Replace("<", "")
            .Replace(">", "")
            .Replace("+", "-")
            .Replace("?", "-")
            .Replace("$", "-")
            .Replace("\\", "-")
            .Replace("/", "-")
            .Replace("!", "-");
    }
}
