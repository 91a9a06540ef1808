/*
 * Stored custom property value tied to a record and an optional record sequence, with optional
 * color-quality and job-measurement links.
 */
namespace Selratia.Domain.DbEntities.CustomProperties;

public interface IReadOnlyPropertyCommon : IReadOnlyPropertyValuesCommon
{
    Guid GetOid();
    Guid GetRecordOid();
    int? GetRecordSequence();
    Guid? GetColorQualityOid();
    Guid? GetJobMeasurementOid();
}
