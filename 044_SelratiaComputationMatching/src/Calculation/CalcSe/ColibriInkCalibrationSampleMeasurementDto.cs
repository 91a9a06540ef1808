/*
 * Ties a remission measurement to its substrate and converts it into an
 * InkCalibrationSampleMeasurementDto.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record ColibriInkCalibrationSampleMeasurementDto(
    Guid SubstrateId,
    ColibriSeSpectrumDto RemissionMeasurement
)
{
    /// <summary>
    /// A new instance is created on every read.
    /// </summary>
    public InkCalibrationSampleMeasurementDto InkCalibrationSampleMeasurementDto => new InkCalibrationSampleMeasurementDto(
        SubstrateId,
        RemissionMeasurement.SpectrumDto);
}
