using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;

namespace Selratia.ColorHub.Services.Interfaces;

/// <summary>
/// Checks incoming Selratia colours before they are imported.
/// </summary>
public interface ISelratiaColorValidatorService
{
    /// <summary>
    /// Expected to fail when two incoming colours share a name.
    /// </summary>
    void EnsureUniqueNames(IList<FromColibriColorDto> selratiaColors);
    void EnsureUniqueSkus(IList<FromColibriColorDto> selratiaColors);
}
