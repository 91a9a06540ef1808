/*
 * Holds four difference values, named for C, Yy, x and y.
 */
namespace Selratia.Domain.Interfaces.Computation;

public interface IDeltaGeResult
{
    double DeltaCGe { get; }
    double DeltaYyGe { get; }
    double DeltaxGe { get; }
    double DeltayGe { get; }
}
