/*
 * Result wrapper holding a single FMC2 difference value as a double.
 */
namespace Selratia.Domain.Interfaces.Computation;

public interface IFMC2Result
{
    double DeltaFMC2 { get; }
}
