/*
 * Converts one SingleMeasurementDTO into an AbstractSample domain entity.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Services.Concerns.Abstractions.DTOs;

namespace Selratia.Ui.Interfaces
{
    public interface IAbstractSampleConverter
    {
        AbstractSample ConvertToAbstractSample(SingleMeasurementDTO singleMeasurementDTO);
    }
}
