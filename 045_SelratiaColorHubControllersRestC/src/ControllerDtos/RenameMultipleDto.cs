/*
 * Wraps rename items as ShadeAliases, which defaults to empty rather than null.
 */
using Selratia.ColorHub.Dtos;

namespace Selratia.ColorHub.Controllers.RestControllers.ControllerDtos;

public class RenameMultipleDto
{
    public RenameItemDto[] ShadeAliases { get; set; } = [];
}
