/*
 * Covers measuring, calibration, configuration and metadata for the active spectrometer.
 * Measuring, configuring and metadata access are asynchronous; calibration, the identifier and the
 * spectrum condition are synchronous. MeasureAsync is the only method that takes a cancellation
 * token.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.SpectroAbstraction.Dto;

using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Interfaces;

/// <summary>
///     Abstraction for all components, which can produce measurements
/// </summary>
public interface IMeasurementProvider
{
    Task<string> MeasureAsync(CancellationToken ct = default);
    string CalibrateSpectrometer();
    Task<string> ConfigureSpectrometerAsync();
    string GetActiveSpectroIdentifier();
    SpectrumCondition GetSpectrumConditionOfActiveSpectro();
    Task<MeasurementMetaData> GetMeasurementMetaDataAsync();
    Task SetMeasurementMetaDataAsync(MeasurementMetaData measurementMetaData);
}
