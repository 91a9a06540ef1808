/*
 * Groups several shade creation entries into one list set by the constructor.
 */
namespace Selratia.ColorHub.Controllers.RestControllers.ControllerDtos;

public class ShadeCreationAggregateDto(IList<ShadeCreationDto> shades)
{
    public IList<ShadeCreationDto> Shades { get; set; } = shades;
}
