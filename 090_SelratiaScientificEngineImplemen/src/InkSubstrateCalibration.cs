/*
 * Holds substrate calibration data and converts it into the abstraction-layer DTO.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct InkSubstrateCalibration
{
    public CApiSpan<double> remissions;
    public CApiSpan<double> reflection_fractions;
    /// <summary>
    /// Address of a PigmentOpticalData, or zero when there is none; ToDto below reads it that way.
    /// </summary>
    public nuint optical_data;
}

internal static class InkSubstrateCalibrationToDtoExtension
{
    /// <summary>
    /// Copies both spans value by value; a nonzero optical_data is dereferenced as a
    /// PigmentOpticalData and converted, while zero yields a null optical_data.
    /// </summary>
    public static unsafe InkSubstrateCalibrationDto ToDto(this ref InkSubstrateCalibration blittableValue)
    {
        return new InkSubstrateCalibrationDto(
            remissions: blittableValue.remissions.ToDto((ref double x) => x),
            reflection_fractions: blittableValue.reflection_fractions.ToDto((ref double x) => x),
            optical_data: blittableValue.optical_data == nuint.Zero ? null : (*(PigmentOpticalData*)blittableValue.optical_data).ToDto());
    }
}
