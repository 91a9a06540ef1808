/*
 * Converts a varnished substrate calibration result by mapping each substrate and each prediction
 * through their own ToDto extensions into two separate Lists.
 */
using System.Linq;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class VarnishedSubstrateCalibrationResultToDtoExtension
{
    public static Selratia.ScientificEngine.Abstractions.VarnishedSubstrateCalibrationResultDto ToDto(this ref VarnishedSubstrateCalibrationResult blittableValue)
    {
        return new Selratia.ScientificEngine.Abstractions.VarnishedSubstrateCalibrationResultDto
        (
            substrates : blittableValue.substrates.ToDto(InkSubstrateToDtoExtension.ToDto).ToList(), 
            predictions : blittableValue.predictions.ToDto(InkSubstratePredictionResultToDtoExtension.ToDto).ToList()
        );
    }
}
