/*
 * Computes jetness My from XYZ; the norm is fixed by the interface and has no argument of its own.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IJetnessMyDin55979Rev1989Calculator
{
    double Calculate(IHasXYZxy xyz);
}
