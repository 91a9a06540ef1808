using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;

namespace Selratia.ColorHub.Services.Interfaces;

/// <summary>
/// Service allowing admins to manage selratia color.
/// </summary>
public interface IShadeCreateService
{
    /// <summary>
    /// Creates new sie shades using the provided shade creation request.
    /// </summary>
    /// <param name="collectionId">Target collection identifier.</param>
    /// <param name="colorDtos">Shade creation payload.</param>
    /// <returns>Shade creation response.</returns>
    Task<PosShadeCreationResponseDto> CreateShades(
        Guid collectionId,
        IList<FromColibriColorDto> colorDtos);
}
