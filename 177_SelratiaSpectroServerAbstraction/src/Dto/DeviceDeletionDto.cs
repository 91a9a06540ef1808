/*
 * Names, by its id, the single device to delete.
 */
namespace Selratia.SpectroServer.Abstraction.Dto;

public class DeviceDeletionDto
{
    public string DeviceId { get; set; }
}
