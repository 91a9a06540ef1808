/*
 * Wraps a list of shade RGB entries for an import request.
 */
using Selratia.ColorHub.Dtos;

namespace Selratia.ColorHub.Controllers.RestControllers.ControllerDtos;

public class ShadesToImportDto(IList<ShadeRgbDto> shades)
{
    public IList<ShadeRgbDto> Shades { get; set; } = shades;
}
