/*
 * Immutable pair of values CmcL and CmcC, set once in the constructor without validation.
 */
namespace Selratia.ColorHub.Domain.Settings
{
    public class DeltaECmcDefault
    {
        public DeltaECmcDefault(double cmcL, double cmcC)
        {
            CmcL = cmcL;
            CmcC = cmcC;
        }

        public double CmcL { get; }

        public double CmcC { get; }

    }
}
