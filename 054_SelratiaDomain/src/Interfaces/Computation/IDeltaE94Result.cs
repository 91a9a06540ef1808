/*
 * Result of a CIE94 difference: the total, the L, C and H components, and the weights used.
 */
namespace Selratia.Domain.Interfaces.Computation;

public interface IDeltaE94Result
{
    double DeltaE94 { get; }

    double DeltaL94 { get; }

    double DeltaC94 { get; }

    double DeltaH94 { get; }

    double Kl { get; }

    double Kh { get; }

    double Kc { get; }
}
