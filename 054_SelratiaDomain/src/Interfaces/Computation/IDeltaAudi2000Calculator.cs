/*
 * Computes a combined result from lists of standard and sample LabCh coordinates and a car-parts
 * flag.
 */
namespace Selratia.Domain.Interfaces.Computation;

public interface IDeltaAudi2000Calculator
{
    IDeltaAudi2000Result CalculateDeltaAudi2000(IList<IColorCoordLabCh> standards, IList<IColorCoordLabCh> samples,
        bool carParts);
}
