/*
 * Computes jetness dM either from XYZ or from jetness Mc and My values the caller already holds.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IJetnessDmCalculator
{
    double Calculate(IHasXYZxy xyz);
    double JetnessDm(double jetnessMc, double jetnessMy);
}
