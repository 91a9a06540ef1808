using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Colorimetry.Implementations;

/// <summary>
/// Holds an FMC2 colour difference.
/// </summary>
public class FMC2Result : IFMC2Result
{
    public FMC2Result(double deltaFmc2)
    {
        this.DeltaFMC2 = deltaFmc2;
    }

    public double DeltaFMC2 { get; }
}
