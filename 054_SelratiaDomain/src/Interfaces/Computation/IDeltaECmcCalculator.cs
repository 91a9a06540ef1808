/*
 * Computes a CMC difference between standard and sample LabCh coordinates using l and c factors.
 */
namespace Selratia.Domain.Interfaces.Computation;

public interface IDeltaECmcCalculator
{
    ICmcResult CalcCmc(IColorCoordLabCh standard, IColorCoordLabCh sample, double l, double c);
}
