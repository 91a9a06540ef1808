/*
 * Supplies eight KValues of 1.0, and each read of the property allocates a fresh array.
 */
namespace Selratia.Compute.Abstractions.Common.Limits
{
    public class DefaultParametersDto : ParametersDto
    {
        public override double[] KValues => new[] { 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0 };
    }
}
