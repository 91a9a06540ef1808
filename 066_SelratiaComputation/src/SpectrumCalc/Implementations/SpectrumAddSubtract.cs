namespace Selratia.Computation.SpectrumCalc.Implementations;

using Selratia.Domain.Interfaces.Computation;

/// <summary>
/// The spectrum add subtract.
/// </summary>
public class SpectrumAddSubtract : ISpectrumAddSubstract
{
    /// <summary>
    /// The add gloss.
    /// </summary>
    /// <param name="spectrum">
    /// The spectrum.
    /// </param>
    /// <param name="glossSubtraction">
    /// The gloss subtraction.
    /// </param>
    /// <returns>
    /// The <see cref="double[]"/>.
    /// </returns>
    public static double[] AddGloss(double[] spectrum, double glossSubtraction)
    {
        // Adding gloss is subtracting a negative amount, so the result is still clamped at 0
        // below.
        return SubtractGloss(spectrum, -1.0 * glossSubtraction);
    }

    /// <summary>
    /// The subtract gloss.
    /// </summary>
    /// <param name="spectrum">
    /// The spectrum.
    /// </param>
    /// <param name="glossSubtraction">
    /// The gloss subtraction.
    /// </param>
    /// <returns>
    /// The <see cref="double[]"/>.
    /// </returns>
    public static double[] SubtractGloss(double[] spectrum, double glossSubtraction)
    {
        var result = new double[spectrum.Length];
        for (var i = 0; i < spectrum.Length; i++)
        {
            // The gloss is given in percent and the spectrum on a 0 to 1 scale. For example, 0.30
            // minus gloss 5 gives 0.25. No result is ever below 0.
            result[i] = Math.Max(0, (spectrum[i] - ((glossSubtraction / 100))));
        }

        return result;
    }

    double[] ISpectrumAddSubstract.SubtractGloss(double[] spectrum, double glossSubtraction)
    {
        return SubtractGloss(spectrum, glossSubtraction);
    }

    double[] ISpectrumAddSubstract.AddGloss(double[] spectrum, double glossSubtraction) => AddGloss(spectrum, glossSubtraction);
}
