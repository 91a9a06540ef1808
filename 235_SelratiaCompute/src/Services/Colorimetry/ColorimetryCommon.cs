/*
 * Converts a and b to a hue angle in degrees and shifts an angle by one turn toward [0, 360).
 */
namespace Selratia.Compute.Services.Colorimetry;

public static class ColorimetryCommon
{
    public static double CalculateH(double a, double b)
    {
        return 57.29577951308232 * Math.Atan2(b, a);
    }

    public static double MakeAnglePositive(double angle)
    {
        if (angle < 0)
        {
            angle += 360;
        }
        else if (angle >= 360)
        {
            angle -= 360;
        }

        return angle;
    }
}
