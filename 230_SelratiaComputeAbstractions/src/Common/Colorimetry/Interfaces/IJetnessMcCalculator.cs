/*
 * Computes the jetness Mc value from one XYZ/xy coordinate set.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IJetnessMcCalculator
{
    double Calculate(IHasXYZxy xyz);
}
