// NPlot stand-in: a point in world coordinates.
namespace NPlot
{
    /// <summary>A point in world (data) coordinates.</summary>
    public struct PointD
    {
        public double X;

        public double Y;

        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }

        public override string ToString()
        {
            return "(" + X + ", " + Y + ")";
        }
    }
}
