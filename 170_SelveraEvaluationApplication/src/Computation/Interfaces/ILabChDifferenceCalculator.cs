/*
 * Contract for a named color-difference attribute between target and sample coordinates;
 * TryCalculate returns a nullable double.
 */
using Selvera.Evaluation.Domain.Models.JobAggregate;

namespace Selvera.Evaluation.Application.Computation.Interfaces;

public interface ILabChDifferenceCalculator
{
    bool IsSupported(Guid attributeOid); 
    double? TryCalculate(
        Guid attributeOid,
        ColorCoordinates target,
        ColorCoordinates sample);
}
