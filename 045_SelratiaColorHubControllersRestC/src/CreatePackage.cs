/*
 * Request body carrying the name for a new package.
 */
namespace Selratia.ColorHub.Controllers.RestControllers;

public class CreatePackage
{
    public string Name { get; set; } = null!;
}
