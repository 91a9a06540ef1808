/*
 * Builds a colour-strength result from the entry at index 3 of the base class's Strengths array
 * for the given parameters. It tags the result as the Y method.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Services.Colorimetry;

public class ColorStrengthYCalculator : ColorStrengthCalculatorBase, IColorStrengthYCalculator
{
    public ColorStrengthResultDto Calculate(ColorStrengthParametersDto parameters)
    {
        var strengths = Strengths(parameters);
        // Apart from the method tag, this call differs from the Z calculator only in the array
        // index it reads. The fourth argument is null and the depth is NONE.
        var result = GetColorStrengthResult(parameters, ColorStrengthMethodEnum.ColorStrengthY, strengths[3], null, ColorDepthEnum.NONE);
        return result;
    }
}
