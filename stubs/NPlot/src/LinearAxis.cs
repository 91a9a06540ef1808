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

        /// <summary>The world distance between large ticks; NaN lets the axis choose a round step.</summary>
        public double LargeTickStep { get; set; } = double.NaN;

        /// <summary>How many small ticks to draw between two large ticks.</summary>
        public int NumberOfSmallTicks { get; set; }

        internal override double FixedLargeTickStep => LargeTickStep;

        internal override int SmallTicksBetweenLarge => NumberOfSmallTicks;

        public override object Clone()
        {
            var axis = new LinearAxis();
            DoClone(this, axis);
            axis.LargeTickStep = LargeTickStep;
            axis.NumberOfSmallTicks = NumberOfSmallTicks;
            return axis;
        }
    }
}
