/*
 * Pairs a device id with a session and a user object id, all strings.
 */
namespace Selratia.SpectroServer.Abstraction.Dto;

public class DeviceSelectionDto
{
    public string DeviceId { get; set; }
    public string RamSession { get; set; }
    public string ColibriUserOid { get; set; }
}
