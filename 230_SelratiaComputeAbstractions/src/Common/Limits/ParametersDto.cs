/*
 * Abstract base exposing limit values as a flat double array through KValues.
 */
namespace Selratia.Compute.Abstractions.Common.Limits;

public abstract class ParametersDto
{
    public abstract double[] KValues { get; }
}
