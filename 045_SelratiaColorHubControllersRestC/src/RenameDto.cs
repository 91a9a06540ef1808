/*
 * Request bodies for renaming, either one item by id or just a new name.
 */
namespace Selratia.ColorHub.Controllers.RestControllers;

public class RenameItemDto
{
    public string Id { get; set; } = null!;
    public string Name { get; set; } = null!;
}

public class RenameDto
{
    public string Name { get; set; } = null!;
}
