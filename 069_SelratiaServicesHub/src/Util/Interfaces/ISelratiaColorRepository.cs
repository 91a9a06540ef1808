/*
 * Declares the color lookups: one returning a list of color DTOs, and two import overloads
 * returning a single import DTO. All take standard ids, the illuminant/observer pairs wanted, a
 * separate pair for RGB values, an optional property type id for the SKU and a cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Services.Hub.Util.Abstractions.FromColibriDtos;

namespace Selratia.Services.Hub.Util.Interfaces
{
    public interface ISelratiaColorRepository
    {
        Task<IList<ColibriColorDto>> GetColorsAsync(
            IList<Guid> standardIds,
            IList<IlluminantObserverDtoEnum> illuminantObservers,
            IlluminantObserverDtoEnum rgbIllObs,
            string? optionalPropertyTypeIdForSku,
            CancellationToken ct);

        Task<ColibriColorImportDto> GetColorsForImportAsync(
            IList<Guid> standardIds,
            MeasurementGeometryDtoEnum? specularGeometryTypeEnum,
            IList<IlluminantObserverDtoEnum> illuminantObservers,
            IlluminantObserverDtoEnum rgbIllObs,
            string? optionalPropertyTypeIdForSku,
            CancellationToken ct);

        /// <summary>
        /// Same as the overload above except that the specular geometry is given as a string code
        /// instead of a nullable enum.
        /// </summary>
        Task<ColibriColorImportDto> GetColorsForImportAsync(
            IList<Guid> standardIds,
            string specularGeometryTypeCode,
            IList<IlluminantObserverDtoEnum> illuminantObservers,
            IlluminantObserverDtoEnum rgbIllObs,
            string? optionalPropertyTypeIdForSku,
            CancellationToken ct);
    }
}
