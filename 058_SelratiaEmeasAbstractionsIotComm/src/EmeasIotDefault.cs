/*
 * Holds a default IoT hub host name as a compile-time constant.
 */
namespace Selratia.Emeas.Abstractions.IotCommunication;

public static class EmeasIotDefault
{
    public const string DefaultIotHubUri = "sample-iot-hub.example";
}
