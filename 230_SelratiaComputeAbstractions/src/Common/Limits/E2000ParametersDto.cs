/*
 * KValues holds the three constructor factors in slots 0, 1 and 2, followed by five 1.0 entries,
 * built once per instance.
 */
namespace Selratia.Compute.Abstractions.Common.Limits
{
    public class E2000ParametersDto : ParametersDto
    {

        public E2000ParametersDto(double deltaE2000Kl, double deltaE2000Kc, double deltaE2000Kh)
        {
            KValues = new[] { deltaE2000Kl, deltaE2000Kc, deltaE2000Kh, 1.0, 1.0, 1.0, 1.0, 1.0 };
        }

        public override double[] KValues { get; }
    }
}
