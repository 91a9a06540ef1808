/*
 * Computes a single FMC2 value from standard and sample XYZxy coordinates.
 */
namespace Selratia.Domain.Interfaces.Computation;

public interface IDeltaEFmc2Calculator
{
    double CalcFmc2(IColorCoordXYZxy standard, IColorCoordXYZxy sample);
}
