/*
 * Pairs a CalibrationSampleDto with its BandpassCorrected state and adds no behavior of its own.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record ColibriCalibrationSampleDto(
    CalibrationSampleDto CalibrationSampleDto,
    BandpassCorrectedState BandpassCorrected
);
