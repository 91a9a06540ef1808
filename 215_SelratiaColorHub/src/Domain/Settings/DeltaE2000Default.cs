/*
 * Immutable trio of values Kl, Kc and Kh, fixed in the constructor with no range checks.
 */
namespace Selratia.ColorHub.Domain.Settings
{
    public class DeltaE2000Default
    {
        public DeltaE2000Default(double kl, double kc, double kh)
        {
            Kl = kl;
            Kc = kc;
            Kh = kh;
        }

        public double Kl { get; }

        public double Kc { get; }

        public double Kh { get; }


    }
}
