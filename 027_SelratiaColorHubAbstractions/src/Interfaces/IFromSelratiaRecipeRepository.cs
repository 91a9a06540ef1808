using Selratia.ColorHub.Abstractions.Dtos.FromSelratiaDtos;
using Selratia.ColorHub.Abstractions.Enums;

namespace Selratia.ColorHub.Abstractions.Interfaces;

/// <summary>
/// All three methods return the same import result, whether given one recipe, a list or a folder.
/// </summary>
public interface IFromSelratiaRecipeRepository
{
    /// <summary>
    /// takePhysical chooses physical over predicted data for the recipe.
    /// </summary>
    Task<FromSelratiaRecipeImportResultDto> GetRecipeFromSelratiaAsync(Guid selratiaRecipeOid, IList<IlluminantObserverDtoEnum> illuminantObservers, IlluminantObserverDtoEnum rgbIllObs, bool takePhysical, CancellationToken ct);

    Task<FromSelratiaRecipeImportResultDto> GetRecipesFromSelratiaAsync(IList<Guid> selratiaRecipeOids, IList<IlluminantObserverDtoEnum> illuminantObservers, IlluminantObserverDtoEnum rgbIllObs, bool takePhysical, CancellationToken ct);

    Task<FromSelratiaRecipeImportResultDto> GetRecipeFolderFromSelratiaAsync(Guid selratiaFolderOid, IList<IlluminantObserverDtoEnum> illuminantObservers, IlluminantObserverDtoEnum rgbIllObs, bool takePhysical, CancellationToken ct);
}
