/*
 * Reads colors either from a folder or from a list of standard ids. Every method takes the
 * illuminant/observer list to evaluate, a separate one for RGB, and a cancellation token.
 */
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Abstractions.Enums;

namespace Selratia.ColorHub.Abstractions.Interfaces;

public interface IFromSelratiaColorRepository
{
    /// <summary>
    /// The folder and import variants also take a measurement geometry and return one import DTO
    /// instead of a list of colors.
    /// </summary>
    Task<FromColibriColorImportDto> GetColorsFromFolderAsync(Guid folderOid, MeasurementGeometryDtoEnum spectrumConditionSettingKey, IList<IlluminantObserverDtoEnum> illuminantObservers, IlluminantObserverDtoEnum rgbIllObs, CancellationToken ct);

    Task<IList<FromColibriColorDto>> GetColorsAsync(IList<Guid> standardIds, IList<IlluminantObserverDtoEnum> illuminantObservers, IlluminantObserverDtoEnum rgbIllObs, CancellationToken ct);

    Task<FromColibriColorImportDto> GetColorsAsyncForImport(IList<Guid> standardIds, MeasurementGeometryDtoEnum spectrumConditionSettingKey, IList<IlluminantObserverDtoEnum> illuminantObservers, IlluminantObserverDtoEnum rgbIllObs, CancellationToken ct);
}
