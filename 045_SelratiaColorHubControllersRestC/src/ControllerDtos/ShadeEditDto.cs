/*
 * Bundles a batch edit as two arrays: shades to rename and shades to delete.
 */
namespace Selratia.ColorHub.Controllers.RestControllers.ControllerDtos;

public class ShadeEditDto(ShadeRenameDto[] edit, ShadeDeleteDto[] delete)
{
    public ShadeRenameDto[] Edit { get; set; } = edit;
    public ShadeDeleteDto[] Delete { get; set; } = delete;
}
