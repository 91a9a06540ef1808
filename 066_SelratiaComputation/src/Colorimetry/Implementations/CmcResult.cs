/*
 * Immutable holder for a CMC colour difference: the total, its lightness, chroma and hue
 * components, and the cmcL and cmcC values, all set once through the constructor.
 */
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Colorimetry.Implementations;

public class CmcResult : ICmcResult
{
    /// <summary>
    /// Values are stored exactly as given, with no checks or derivation.
    /// </summary>
    public CmcResult(
        double deltaCmc,
        double deltaLCmc,
        double deltaCCmc,
        double deltaHCmc,
        double cmcL,
        double cmcC)
    {
        this.DeltaCMC = deltaCmc;
        this.DeltaLcmc = deltaLCmc;
        this.DeltaCcmc = deltaCCmc;
        this.DeltaHcmc = deltaHCmc;
        this.CmcL = cmcL;
        this.CmcC = cmcC;
    }
    public double DeltaCMC { get; }
    public double DeltaLcmc { get; }
    public double DeltaCcmc { get; }
    public double DeltaHcmc { get; }

    public double CmcL { get; }
    public double CmcC { get; }
}
