/*
 * Returns the component-wise differences, sample minus target, for the X, Y and Z tristimulus
 * values and for the x and y chromaticity coordinates.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

namespace Selratia.Compute.Services.Colorimetry;

public class DeltaXYZxyCalculator : IDeltaXYZxyCalculator
{
    public DeltaXYZxyResultDto Calculate(IHasXYZxy target, IHasXYZxy sample)
    {
        double deltaX = sample.X - target.X;
        double deltaY = sample.Y - target.Y;
        double deltaZ = sample.Z - target.Z;
        // deltaX2 and deltaY2 are the lowercase x and y differences, not second XYZ deltas.
        double deltaX2 = sample.x - target.x;
        double deltaY2 = sample.y - target.y;

        DeltaXYZxyResultDto result = new DeltaXYZxyResultDto(deltaX, deltaY, deltaZ, deltaX2, deltaY2);
        return result;
    }
}
