/*
 * Bundles a field gateway device with the IoT hub address used to start its device client.
 */
using Selratia.SpectroServer.Abstraction.Dto;

namespace Selratia.SpectroServer.Abstraction.Proxy;

public class InitDeviceClientParameters
{
    public FieldGatewaySpectroDevice FieldGatewaySpectroDevice { get; set; }
    public string IotHubUri { get; set; }
}
