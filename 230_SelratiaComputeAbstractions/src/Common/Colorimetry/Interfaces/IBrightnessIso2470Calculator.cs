/*
 * Contract reducing a collection of spectral values to one brightness number.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IBrightnessIso2470Calculator
{
    double Calculate(IReadOnlyCollection<double> spectralData);
}
