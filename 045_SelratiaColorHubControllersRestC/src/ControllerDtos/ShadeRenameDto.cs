/*
 * Pairs a shade's string id with the new name to give it.
 */
namespace Selratia.ColorHub.Controllers.RestControllers.ControllerDtos;

public class ShadeRenameDto(string id, string name)
{
    public string Id { get; set; } = id;
    public string Name { get; set; } = name;
}
