/*
 * Computes colorimetric indices: a metamerism index between two illuminants, the nearest
 * colour-depth standard, an index from gloss-included and gloss-excluded spectra, and colour
 * inconstancy after chromatic adaptation. The spectrum overloads convert spectra to Lab/LCh
 * coordinates and delegate to the coordinate overloads. The static methods call
 * ColorCoordinateCalculator and ColorDifferenceCalculator.DeltaLabCH statically, not through the
 * injected instances.
 */
using System;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using System.Linq;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Colorimetry.Implementations
{
    /// <summary>
    /// Colorimetric calculations
    /// </summary>
    public class ColorimetryEngine : IColorimetryEngine
    {
        private readonly IColorCoordinateCalculator colorCoordinateCalculator;
        private readonly ISpectrumHelper spectrumHelper;

        public ColorimetryEngine(IColorCoordinateCalculator colorCoordinateCalculator, ISpectrumHelper spectrumHelper) {
            this.colorCoordinateCalculator = colorCoordinateCalculator;
            this.spectrumHelper = spectrumHelper;
        }

        /// <summary>
        /// IndexOfMetamerism
        /// </summary>
        public double IndexOfMetamerism(
            ReadOnlyColibriSpectrum targetOverwhiteSpectrum, 
            ReadOnlyColibriSpectrum sampleOverwhiteSpectrum, 
            StdObserver stdObserver,
            StdIlluminant stdIlluminant, StdIlluminant illuminantForMetamerism,
            BandpassCorrectedState bandpassCorrected) {
            // Both spectra are converted to the same default maximum-range format before
            // evaluation so that their coordinates are comparable.
            var maxRange = SpectrumFormat.NewDefaultMaxRange;

            var sample = spectrumHelper.ConvertSpectrumFormat(sampleOverwhiteSpectrum, maxRange);
            var labChsample1 = colorCoordinateCalculator.LabChFromSpectrum(sample.ToArray(), stdIlluminant, stdObserver,
                bandpassCorrected);
            var labChsample2 = colorCoordinateCalculator.LabChFromSpectrum(sample.ToArray(), illuminantForMetamerism, stdObserver,
                bandpassCorrected); 

            var target = spectrumHelper.ConvertSpectrumFormat(targetOverwhiteSpectrum, maxRange);
            var labChstd1 = colorCoordinateCalculator.LabChFromSpectrum(target.ToArray(), stdIlluminant, stdObserver,
                bandpassCorrected);
            var labChstd2 = colorCoordinateCalculator.LabChFromSpectrum(target.ToArray(), illuminantForMetamerism, stdObserver,
                bandpassCorrected);

            return IndexOfMetamerism(labChstd1, labChstd2, labChsample1, labChsample2);
        }

        /// <summary>
        /// Returns |(sample − std under light1) − (sample − std under light0)| in Lab. For example,
        /// a match that is off by ΔL=1 under light0 and by ΔL=4 under light1 gives 3. The spectrum
        /// overload passes stdIlluminant as light0 and illuminantForMetamerism as light1.
        /// </summary>
        public double IndexOfMetamerism(
            IColorCoordLabCh stdLight0, 
            IColorCoordLabCh stdLight1, 
            IColorCoordLabCh sampleLight0,
            IColorCoordLabCh sampleLight1) {

            double[] sample = new double[3];
            double[] std = new double[3];
            double mindex = 0;
            std[0] = stdLight1.L;
            std[1] = stdLight1.a;
            std[2] = stdLight1.b;

            sample[0] = sampleLight1.L - sampleLight0.L + stdLight0.L;
            sample[1] = sampleLight1.a - sampleLight0.a + stdLight0.a;
            sample[2] = sampleLight1.b - sampleLight0.b + stdLight0.b;

            for (int i = 0; i < 3; i++)
            {
                double diff = sample[i] - std[i];
                mindex += diff * diff;
            }
            mindex = Math.Sqrt(mindex);
            return mindex;

        }

        /// <summary>
        /// Returns ColorDepthLevel.AUTO when light.Format differs from the spectrum's length.
        /// Otherwise it copies the values and passes them on with the gloss flag and the incoming
        /// level. fatiLevel is ref but is only read here.
        /// </summary>
        public static IColorDepthLevel NearestColorDepthStandard(ILight light, ReadOnlyColibriSpectrum stdSpectrum, ref IColorDepthLevel fatiLevel) {
            var fati = fatiLevel;
            int length = stdSpectrum.Count;
            int i;
            var stdSpec = new double[length];
            if (light.Format != length)
                return ColorDepthLevel.AUTO;
            for (i = 0; i < length; i++) {
                stdSpec[i] = stdSpectrum[i];
            }
            var isGlossIncluded = stdSpectrum.IsGlossIncluded;
            return Farbe.OptimaleFarbetiefe(light, stdSpec, isGlossIncluded, fati);
        }

        IColorDepthLevel IColorimetryEngine.NearestColorDepthStandard(ILight light, ReadOnlyColibriSpectrum stdSpectrum, ref IColorDepthLevel fatiLevel) {
            return NearestColorDepthStandard(light, stdSpectrum, ref fatiLevel);
        }

        /// <summary>
        /// Returns -1 for arrays of different length. Otherwise it divides the summed differences
        /// by 0.04 times the count, so 10 points each differing by 0.04 give 0.4/0.4=1. Two empty
        /// arrays give 0/0, which is NaN.
        /// </summary>
        public static double MFXIndex(double[] specGlossIncluded, double[] specGlossExcluded) {

            int nWaves = specGlossExcluded.Length;
            if (nWaves != specGlossIncluded.Length)
                return -1;
            double dIndex = 0;
            for (int i = 0; i < nWaves; ++i) {
                dIndex += specGlossIncluded[i] - specGlossExcluded[i];
            }

            dIndex = dIndex / (0.04 * nWaves);
            return dIndex;
        }


        /// <summary>
        /// Evaluates one spectrum under both lights, adapts the test-light coordinates to the
        /// reference light, and reports the difference with the reference coordinates as the
        /// standard.
        /// </summary>
        public static IDeltaELabCHResult ColorInconstancy(ReadOnlyColibriSpectrum spectrum, 
            ILight lightRef, ILight lightTest,
            BandpassCorrectedState bandpassCorrected) {
            var ccRef = ColorCoordinateCalculator.LabChFromSpectrum(spectrum.ToArray(), lightRef.StdIlluminant,
                lightRef.StdObserver, bandpassCorrected);
            var ccSamF = ColorCoordinateCalculator.LabChFromSpectrum(spectrum.ToArray(), lightTest.StdIlluminant,
                lightTest.StdObserver, bandpassCorrected);
            var ccSamFC = ColorCoordinateCalculator.FullChromaticAdaption(ccSamF, lightTest, lightRef);
            return ColorDifferenceCalculator.DeltaLabCH(ccRef, ccSamFC.LabCh);
        }

        IDeltaELabCHResult IColorimetryEngine.ColorInconstancy(ReadOnlyColibriSpectrum spectrum, 
            ILight lightRef,
            ILight lightTest, 
            BandpassCorrectedState bandpassCorrected)
           {
            return ColorInconstancy(spectrum, lightRef, lightTest, bandpassCorrected);
        }

        /// <summary>
        /// ColorInconstancy
        /// </summary>
        /// <param name="ccRef">Light reference</param>
        public IDeltaELabCHResult ColorInconstancy(IColorCoordLabCh ccRef, IColorCoordLabCh ccTest,
            ILight lightRef,
            ILight lightTest) {
            IColorCoordinate ccSamFC = ColorCoordinateCalculator.FullChromaticAdaption(ccTest, lightTest, lightRef);
            return ColorDifferenceCalculator.DeltaLabCH(ccRef, ccSamFC.LabCh);
        }
    }
}
