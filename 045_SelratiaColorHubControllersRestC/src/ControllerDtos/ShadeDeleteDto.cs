/*
 * Holds the string id of one shade to delete.
 */
namespace Selratia.ColorHub.Controllers.RestControllers.ControllerDtos;

public class ShadeDeleteDto(string id)
{
    public string Id { get; set; } = id;
}
