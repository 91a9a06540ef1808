using System.Linq;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Computation
{
    /// <summary>
    /// Contains methods for calculation of a spectrum over a given L C and h
    /// </summary>
    public interface IArtificialSpectrum
    {
        /// <summary>
        /// Calculates spectrum from L, a and b
        /// </summary>
        double[] GetArtificialSpectrumFromLab(double cieL, double ciea, double cieb,
           int observer, string light, bool glossIncluded, BandpassCorrectedState bandpassCorrected);

        /// <summary>
        /// Calculates spectrum from L, a and b
        /// </summary>
        double[] GetArtificialSpectrumFromLab(double cieL, double ciea, double cieb,
            int observer, string light, bool glossIncluded, int dataPoints, BandpassCorrectedState bandpassCorrected);

        /// <summary>
        /// Calculates spectrum from L, C and h
        /// </summary>
        double[] GetArtificialSpectrumFromLCh(double cieL, double cieC, double cieh,
            int observer, string light, bool glossIncluded, BandpassCorrectedState bandpassCorrected);

        /// <summary>
        /// Calculates spectrum from L, C and h
        /// </summary>
        double[] GetArtificialSpectrumFromLCh(double cieL, double cieC, double cieh,
            int observer, string light, bool glossIncluded, int dataPoints, BandpassCorrectedState bandpassCorrected);

        /// <summary>
        /// Smooth a spectrum, using the smoothWidth in CalculationWorkbook.
        /// </summary>
        /// <param name="values">spectrum around the base state.</param>
        /// <returns>smoothed spectrum.</returns>
		double[] SmoothSpectrum(double[] values);

        /// <summary>
        /// Smooth a spectrum
        /// </summary>
        /// <param name="values">spectrum around the base state.</param>
        /// <param name="smoothWidth">Smoothness width</param>
        /// <returns>smoothed spectrum.</returns>
		double[] SmoothSpectrum(double[] values, int smoothWidth);

        /// <summary>
        /// Calculates Artificial Spectrum from Lab
        /// </summary>
        int SpectrumFromLab(double[] labCh,
            ILight light,
            bool gloss,
            double[] spectrum,
            BandpassCorrectedState bandpassCorrected);

        /// <summary>
        /// Apply offsets, result is not lt 0 but has no upper limit
        /// </summary>
        double[] ApplyOffsets(double[] yValues,
            double lOff,
            double aOff,
            double bOff,
            double cOff,
            double hOff,
            string light,
            int observer,
            bool glossIncluded,
            bool clipping,
            BandpassCorrectedState bandpassCorrected);

        /// <summary>
        /// Same as the overload above, but without the clipping flag.
        /// </summary>
        double[] ApplyOffsets(double[] yValues,
            double lOff,
            double aOff,
            double bOff,
            double cOff,
            double hOff,
            string light,
            int observer,
            bool glossIncluded,
            BandpassCorrectedState bandpassCorrected);

        /// <summary>
        /// Smoothed variant that also takes the number of values the returned spectrum should have.
        /// </summary>
        double[] GetSmoothArtificialSpectrumFromLCh(double cieL, double cieC, double h,
            int observer, string light, bool glossIncluded, int valuesCount,
            BandpassCorrectedState bandpassCorrected);

        double[] GetSmoothArtificialSpectrumFromLab(double cieL, double ciea, double cieb,
            int observer, string light, bool glossIncluded, int valuesCount,
            BandpassCorrectedState bandpassCorrected);
    }
}
