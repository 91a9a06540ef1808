/*
 * Holds one shade to create: its name and its color id as a string.
 */
namespace Selratia.ColorHub.Controllers.RestControllers.ControllerDtos;

public class ShadeCreationDto(string name, string colorId)
{
    public string Name { get; init; } = name;
    public string ColorId { get; init; } = colorId;
}
