/*
 * Maps one spectrum to a hue direction from Din55980DirectionEnum.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IDin55980DirectionCalculator
{
    Din55980DirectionEnum Calculate(SpectrumDto spectrumDto);
}
