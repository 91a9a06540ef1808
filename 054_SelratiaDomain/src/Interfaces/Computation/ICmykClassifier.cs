/*
 * Classifies a fulltone sample spectrum, given the substrate spectrum, into a CMYK class with
 * distances.
 */
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Computation;

public interface ICmykClassifier
{
    ICmykClassifierResult Guess(double[] fullToneSampleSpectrumToGuess, double[] substrateSpectrum, BandpassCorrectedState bandpassCorrected);
}
