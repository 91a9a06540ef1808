/*
 * KValues holds the three constructor factors in slots 0 to 2, followed by five 1.0 entries, built
 * once per instance.
 */
namespace Selratia.Compute.Abstractions.Common.Limits
{
    public class E94ParametersDto : ParametersDto
    {
        public E94ParametersDto(double deltaE94Kl, double deltaE94Kc, double deltaE94Kh)
        {
            KValues = new[] { deltaE94Kl, deltaE94Kc, deltaE94Kh, 1.0, 1.0, 1.0, 1.0, 1.0 };
        }

        public override double[] KValues { get; }
    }
}
