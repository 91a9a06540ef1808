/*
 * Computes a melanin index from one spectrum and an alpha value supplied by the caller.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IMelaninIndexCalculator
{
    double Calculate(double alpha, SpectrumDto spectrum);
}
