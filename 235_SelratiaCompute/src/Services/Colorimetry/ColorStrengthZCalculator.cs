/*
 * Builds a colour-strength result from the entry at index 4 of the base class's Strengths array
 * for the given parameters. It tags the result as the Z method.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Services.Colorimetry;

public class ColorStrengthZCalculator : ColorStrengthCalculatorBase, IColorStrengthZCalculator
{
    public ColorStrengthResultDto Calculate(ColorStrengthParametersDto parameters)
    {
        double[] strengths = Strengths(parameters);
        // The call is the same as in the Y calculator except for index 4 and the Z method tag.
        // There is no fourth argument (null) and no colour depth (NONE).
        ColorStrengthResultDto result = GetColorStrengthResult(parameters, ColorStrengthMethodEnum.ColorStrengthZ,
            strengths[4], null, ColorDepthEnum.NONE);
        return result;
    }
}
