/*
 * Copies the five metadata fields from the communication DTO into a new domain
 * MeasurementMetaData, field for field, with no checks or defaults.
 */
using Selratia.Domain.SpectroAbstraction.Dto;
using Selratia.Emeas.Abstractions.IotCommunication.Dtos;

namespace Selratia.Domain.SpectroAbstraction.Extensions;

public static class MeasurementMetaDataDtoExtensions
{
    /// <summary>
    /// A null DTO throws NullReferenceException on the first property read, because nothing checks
    /// it first.
    /// </summary>
    public static MeasurementMetaData AsMeasurementMetaData(this MeasurementMetaDataDto measurementMetaDataDto)
    {
        return new MeasurementMetaData
        {
            IsScanModeActive = measurementMetaDataDto.IsScanModeActive,
            PatchWidth = measurementMetaDataDto.PatchWidth,
            PatchHeight = measurementMetaDataDto.PatchHeight,
            PatchCount = measurementMetaDataDto.PatchCount,
            RowCount = measurementMetaDataDto.RowCount
        };
    }
}
