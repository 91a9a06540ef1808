/*
 * Declares a distance between two spectrum arrays, returned as a single double.
 */
namespace Selratia.Domain.Interfaces.Computation;

public interface ISpectrumDifference
{
    double GetDistance(double[] spectrumOne, double[] spectrumTwo);
}
