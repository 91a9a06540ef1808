/*
 * Measurement with a Guid, its spectrum condition, an optional creation date and a spectra
 * collection.
 */
namespace Selratia.Domain.DbEntities.SampleAggregate;

public interface IReadonlyMeasurement
{
    Guid GetOid();
    IReadonlyCommonSpectrumConditionWithOid GetSpectrumCondition();
    DateTime? GetCreationDate();
    IReadOnlyCollection<IReadonlySpectrum> GetSpectra();
}
