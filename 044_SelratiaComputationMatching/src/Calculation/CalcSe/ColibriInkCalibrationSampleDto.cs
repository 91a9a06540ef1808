/*
 * Ink calibration sample record that converts itself into an InkCalibrationSampleDto, mapping each
 * measurement through that measurement's own conversion property.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record ColibriInkCalibrationSampleDto(
    Guid Id,
    IThickness Thickness,
    List<InkComponentConcentrationDto> ComponentConcentrations,
    List<ColibriInkCalibrationSampleMeasurementDto> Measurements
)
{
    /// <summary>
    /// Rebuilt on every access, and measurement order is kept.
    /// </summary>
    public InkCalibrationSampleDto AsInkCalibrationSampleDto => new InkCalibrationSampleDto(
        Id,
        Thickness,
        ComponentConcentrations,
        Measurements.Select(i => i.InkCalibrationSampleMeasurementDto).ToList()
    );

}
