/*
 * Holds one spectro device's id, description and measurement metadata, and builds its display
 * text. Both constructors end in the three-argument one, so every instance gets its own new
 * communication configuration with version 2. The JSON constructor passes an empty metadata
 * object, not null.
 */
using Selratia.Emeas.Abstractions.IotCommunication;
using Newtonsoft.Json;

namespace Selratia.Domain.SpectroAbstraction.Dto;

public class WebSpectroDevice
{
    public readonly CommunicationConfiguration CommunicationConfiguration;
    
    [JsonConstructor]
    public WebSpectroDevice(string deviceId, string description): this(deviceId, description, new MeasurementMetaData())
    {
    }

    public WebSpectroDevice(string deviceId, string description, MeasurementMetaData measurementMetaData)
    {
        Description = description;
        DeviceId = deviceId;
        MeasurementMetaData = measurementMetaData;

        CommunicationConfiguration = new CommunicationConfiguration { CommunicationVersion = 2 };
    }

    public string DeviceId { get; }
    public string Description { get; }

    public override string ToString()
    {
        return DisplayString;
    }

    public string DisplayString
    {
        get
        {
            // A null or empty description falls back to the id alone. For example, description
            // "Lab" with id "A1" gives "Lab (A1)", while description "" gives "A1".
            if (!string.IsNullOrEmpty(Description))
            {
                return $"{Description} ({DeviceId})";
            }

            return DeviceId;
        }
    }


    public MeasurementMetaData MeasurementMetaData { get; set; }
}
