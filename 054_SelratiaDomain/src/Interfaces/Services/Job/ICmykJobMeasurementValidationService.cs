/*
 * Declares three separate boolean checks on one job measurement: its ink definition, its
 * measurement and its custom properties.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Interfaces.Services.Job;

public interface ICmykJobMeasurementValidationService
{
  bool IsInkDefinitionValid(JobMeasurement jobMeasurement);
  bool HasValidMeasurement(JobMeasurement jobMeasurement);
  bool AreCustomPropertiesValid(JobMeasurement jobMeasurement);
}
