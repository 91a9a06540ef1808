/*
 * KValues holds cmcL and cmcC in slots 0 and 1, followed by six 1.0 entries, built once per
 * instance.
 */
namespace Selratia.Compute.Abstractions.Common.Limits
{
    public class CmcParameterDto : ParametersDto
    {
        public CmcParameterDto(double cmcL, double cmcC)
        {
            KValues = new[] { cmcL, cmcC, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0 };
        }

        public override double[] KValues { get; }
    }
}
