namespace Selratia.Domain.Interfaces.Computation;

public interface IE2000Result
{
    double DeltaE2000 { get; }

    /// <summary>
    ///     delta L', delta C' and delta H' as published on the homepage.
    /// </summary>
    double DeltaLprimeE2000Spectromagic { get; }

    double DeltaCprimeE2000Spectromagic { get; }
    double DeltaHprimeE2000Spectromagic { get; }

    /// <summary>
    ///     same as delta L, delta C and delta H but as corrected values (see Excel e9a data)
    /// </summary>
    double CorrectDeltaLPrimeE2000 { get; }

    double CorrectDeltaCPrimeE2000 { get; }
    double CorrectDeltaHPrimeE2000 { get; }

    /// <summary>
    ///     static correction factor (=1)
    /// </summary>
    double Kl { get; }

    /// <summary>
    ///     static correction factor (=1)
    /// </summary>
    double Kh { get; }

    /// <summary>
    ///     static correction factor (=1)
    /// </summary>
    double Kc { get; }
}
