/*
 * Lab/LCh color difference result: the total DeltaE and its L, a, b, C and H components.
 */
namespace Selratia.Domain.Interfaces.Computation;

public interface IDeltaELabCHResult
{
    /// <summary>
    ///     f(DeltaL,DeltaC,DeltaH)
    /// </summary>
    double DeltaE { get; }

    double DeltaL { get; }

    double DeltaA { get; }

    double DeltaB { get; }

    double DeltaC { get; }

    double DeltaH { get; }
}
