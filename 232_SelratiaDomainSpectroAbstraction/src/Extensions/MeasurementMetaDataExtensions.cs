/*
 * Copies the five fields of the domain MeasurementMetaData into a new communication DTO, field for
 * field, so null values stay null.
 */
using Selratia.Emeas.Abstractions.IotCommunication.Dtos;
using MeasurementMetaData = Selratia.Domain.SpectroAbstraction.Dto.MeasurementMetaData;

namespace Selratia.Domain.SpectroAbstraction.Extensions;

public static class MeasurementMetaDataExtensions
{
    /// <summary>
    /// This is the reverse of AsMeasurementMetaData, so a round trip keeps every field value. A
    /// null source throws NullReferenceException.
    /// </summary>
    public static MeasurementMetaDataDto AsMeasurementMetaDataDto(this MeasurementMetaData measurementMetaData)
    {
        return new MeasurementMetaDataDto
        {
            IsScanModeActive = measurementMetaData.IsScanModeActive,
            PatchWidth = measurementMetaData.PatchWidth,
            PatchHeight = measurementMetaData.PatchHeight,
            PatchCount = measurementMetaData.PatchCount,
            RowCount = measurementMetaData.RowCount
        };
    }
}
