/*
 * Single entry point for colour strength: the ColorStrengthMethodEnum argument names the method,
 * and one parameters DTO carries all of its inputs.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IGlobalColorStrengthCalculator
{
    ColorStrengthResultDto CalculateColorStrength(ColorStrengthMethodEnum method,
        ColorStrengthParametersDto colorStrengthParameters);
}
