/*
 * Holds the outcome of sorting shades into accepted and rejected ones, each rejected shade paired
 * with its reason.
 */
using System.Collections.Generic;

namespace Selratia.ColorHub.Dtos;

public class ShadeRgbAndRejectsDto
{
    public ShadeRgbAndRejectsDto(List<ShadeRgbDto> acceptedShades, List<ShadeWithRejectionReason> rejectedShades)
    {
        AcceptedShades = acceptedShades;
        RejectedShades = rejectedShades;
    }

    public List<ShadeRgbDto> AcceptedShades { get; }
    public List<ShadeWithRejectionReason> RejectedShades { get; }
}
