// NPlot stand-in: the linear axis.
namespace NPlot
{
    /// <summary>An axis whose world values are spread evenly along it (the behaviour of Axis).</summary>
    public class LinearAxis : Axis
    {
        public LinearAxis()
        {
        }

        public LinearAxis(double worldMin, double worldMax)
            : base(worldMin, worldMax)
        {
        }

        public override object Clone()
        {
            var axis = new LinearAxis();
            DoClone(this, axis);
            return axis;
        }
    }
}
