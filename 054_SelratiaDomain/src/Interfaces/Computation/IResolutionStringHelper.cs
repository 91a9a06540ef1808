/*
 * Declares building a resolution string from a first value, a step, a value count and an x unit.
 */
namespace Selratia.Domain.Interfaces.Computation;

public interface IResolutionStringHelper
{
    string ResolutionString(int firstValue, int step, int valuesCount, string xUnit);
}
