/*
 * Declares adding and subtracting a gloss amount to or from a spectrum array, each returning an
 * array.
 */
namespace Selratia.Domain.Interfaces.Computation;

public interface ISpectrumAddSubstract
{
    double[] AddGloss(double[] spectrum, double glossSubtraction);
    double[] SubtractGloss(double[] spectrum, double glossSubtraction);
}
