using Selratia.ColorHub.Abstractions.Dtos.FromSelratiaDtos;

namespace Selratia.ColorHub.Services.Interfaces;

/// <summary>
/// Checks incoming Selratia colours before they are imported.
/// </summary>
public interface ISelratiaColorValidatorService
{
    /// <summary>
    /// Expected to fail when two incoming colours share a name.
    /// </summary>
    void EnsureUniqueNames(IList<FromSelratiaColorDto> selratiaColors);
    void EnsureUniqueSkus(IList<FromSelratiaColorDto> selratiaColors);
}
