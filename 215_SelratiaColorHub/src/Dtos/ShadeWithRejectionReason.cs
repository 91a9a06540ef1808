/*
 * Pairs a shade with its rejection reason. ShadeRgbAndRejectsDto lists these for the rejected
 * shades.
 */
namespace Selratia.ColorHub.Dtos;

public class ShadeWithRejectionReason
{
    public ShadeWithRejectionReason(ShadeRgbDto shadeRgbDto, ShadeRejectReason shadeRejectReason)
    {
        ShadeRgbDto = shadeRgbDto;
        ShadeRejectReason = shadeRejectReason;
    }

    public ShadeRgbDto ShadeRgbDto { get; }
    public ShadeRejectReason ShadeRejectReason { get; }
}
