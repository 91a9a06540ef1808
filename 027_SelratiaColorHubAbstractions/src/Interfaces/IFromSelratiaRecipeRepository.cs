/*
 * Loads recipes by one id, by several ids or by folder id. All three take the same settings and
 * return the same result type, so a caller can change the source without changing how it reads the
 * result.
 */
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Abstractions.Enums;

namespace Selratia.ColorHub.Abstractions.Interfaces;

public interface IFromSelratiaRecipeRepository
{
    /// <summary>
    /// The illuminant/observer choices and takePhysical are given on each call rather than stored.
    /// </summary>
    Task<FromColibriRecipeImportResultDto> GetRecipeFromSelratiaAsync(Guid selratiaRecipeOid, IList<IlluminantObserverDtoEnum> illuminantObservers, IlluminantObserverDtoEnum rgbIllObs, bool takePhysical, CancellationToken ct);

    Task<FromColibriRecipeImportResultDto> GetRecipesFromSelratiaAsync(IList<Guid> selratiaRecipeOids, IList<IlluminantObserverDtoEnum> illuminantObservers, IlluminantObserverDtoEnum rgbIllObs, bool takePhysical, CancellationToken ct);

    Task<FromColibriRecipeImportResultDto> GetRecipeFolderFromSelratiaAsync(Guid selratiaFolderOid, IList<IlluminantObserverDtoEnum> illuminantObservers, IlluminantObserverDtoEnum rgbIllObs, bool takePhysical, CancellationToken ct);
}
