/*
 * Holds lower and upper bounds on each CIELAB axis (L, a, b). The constructor stores them as
 * given, without checking that each minimum is below its maximum.
 */
namespace Selratia.Library.Backend.Adapters.Entities.Parameters;

public class CieLabBoundingBox
{
    public CieLabBoundingBox(double minL, double maxL, double minA, double maxA, double minB, double maxB)
    {
        this.MinL = minL;
        this.MaxL = maxL;
        this.MinA = minA;
        this.MaxA = maxA;
        this.MinB = minB;
        this.MaxB = maxB;
    }

    public double MinL { get; }
    public double MaxL { get; }
    public double MinA { get; }
    public double MaxA { get; }
    public double MinB { get; }
    public double MaxB { get; }
}
