/*
 * Holds one parameter name and five numbers: a target, a physical and a predicted value, and a
 * delta for each of the last two. Nothing is computed here, so each delta stays exactly as
 * assigned and is never derived from the other values.
 */
namespace Selratia.Controls
{
    public class DeltaGridControlDataSource
    {
        private string parameter;
        private double target;
        private double physical, deltaPhysical;
        private double predicted, deltaPredicted;

        /// <summary>
        /// Only the name is set here; every number starts at 0 until assigned.
        /// </summary>
        public DeltaGridControlDataSource(string parameter)
        {
            this.parameter = parameter;
        }

        public string Parameter
        {
            get => parameter;
            set => parameter = value;
        }

        public double Target
        {
            get => target;
            set => target = value;
        }

        public double Physical
        {
            get => physical;
            set => physical = value;
        }

        public double DeltaPhysical
        {
            get => deltaPhysical;
            set => deltaPhysical = value;
        }

        public double Predicted
        {
            get => predicted;
            set => predicted = value;
        }

        public double DeltaPredicted
        {
            get => deltaPredicted;
            set => deltaPredicted = value;
        }
    }
}
