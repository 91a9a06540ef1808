/*
 * A command for a device: an operation name plus the session, platform, measurement metadata and
 * configuration values it may need.
 */
using Selratia.Emeas.Abstractions.IotCommunication.Dtos;

namespace Selratia.Emeas.Abstractions.IotCommunication;

public class DeviceCommand
{
    public string Operation { get; set; }
    public string RamphastosSessionId { get; set; }
    public string PlatformId { get; set; }
    public MeasurementMetaDataDto MeasurementMetaData { get; set; }
    public CommunicationConfiguration CommunicationConfiguration { get; set; }
}
