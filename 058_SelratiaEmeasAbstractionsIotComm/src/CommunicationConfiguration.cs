/*
 * Carries the communication protocol version number for a device command's configuration.
 */
namespace Selratia.Emeas.Abstractions.IotCommunication;

public class CommunicationConfiguration
{
    public int CommunicationVersion { get; set; }
}
