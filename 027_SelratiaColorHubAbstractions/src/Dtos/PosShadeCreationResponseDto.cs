/*
 * Reports which shades a creation request added and the error messages it produced; the derived
 * type also lists the shades that were forwarded.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

/// <summary>
/// ForwardedShades is settable here, like the inherited lists.
/// </summary>
public class PosShadeCreationAndForwardResponseDto : PosShadeCreationResponseDto
{
    public PosShadeCreationAndForwardResponseDto(
        IList<PosShadeDto> addedShades,
        IList<string> errorMessages,
        IList<PosShadeDto> forwardedShades) : base(addedShades, errorMessages)
    {
        ForwardedShades = forwardedShades;
    }

    public IList<PosShadeDto> ForwardedShades { get; set; }
}

public class PosShadeCreationResponseDto(
    IList<PosShadeDto> addedShades,
    IList<string> errorMessages)
{
    public IList<PosShadeDto> AddedShades { get; set; } = addedShades;
    public IList<string> ErrorMessages { get; set; } = errorMessages;
}
