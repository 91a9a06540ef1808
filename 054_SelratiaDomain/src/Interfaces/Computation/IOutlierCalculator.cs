/*
 * Declares outlier detection over a jagged array of spectra, returning an int.
 */
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Computation;

public interface IOutlierCalculator
{
    int DetectOutlier(double[][] spectra, ILight light, bool specularIncluded, double alpha, BandpassCorrectedState bandpassCorrected);
}
