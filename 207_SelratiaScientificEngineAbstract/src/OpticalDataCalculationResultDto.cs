/*
 * Bundles one calculation outcome: pigment components and calibration samples, each split into a
 * list of successes and a list of failures.
 */
using System.Collections.Generic;

namespace Selratia.ScientificEngine.Abstractions
{
    public record OpticalDataCalculationResultDto(List<OpticalDataPigmentResultDto> calculated_components, List<OpticalDataPigmentErrorDto> failed_components,
        List<CalibrationSampleFitDto> calculated_calibration_samples, List<CalibrationSamplePredictionErrorDto> failed_calibration_samples);
}
