/*
 * Adjusts a measured reflectance spectrum toward a target colour depth by repeatedly scaling how
 * far its Kubelka-Munk K/S lies above a white reference. CorrFati filters by sample kind and depth
 * level and delegates to c_ST. c_ST converts both spectra to K/S with the injected transform and
 * evaluates the depth value of the current spectrum under a light from the injected factory. It
 * then multiplies a factor by a power of that value and converts back to reflectance, repeating
 * until the depth value is near zero or a limit is hit. Both methods return the factor and pass
 * the spectrum out.
 */
using System;
using System.Linq;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Colorimetry.Implementations
{ public class ColorDepthCalculator : IColorDepthCalculator
    {
        private readonly IKubelkaMunkTransform kdsTransform;
        private readonly ILightFactory lightFactory;

        public ColorDepthCalculator(IKubelkaMunkTransform kDs, ILightFactory lightFactory)
        {
            kdsTransform = kDs;
            this.lightFactory = lightFactory;
        }

        /// <summary>Korrigiert Farbmessung auf bestimmte Farbtiefe</summary>
        /// <param name="whiteSpectrum">Reflexion CIE-Weiss</param>
        /// <param name="sampleSpectrum">z.B. Strichkarte mit stepWithLowerGloss</param>
        /// <param name="calcSpectrum">Korrigierte Reflexion (zurueckgegeben)</param>
        /// <param name="fatiLevel">z.B. FarbTiefe067</param>
        /// <param name="sampleKind">ReferenceType</param>
        /// <param name="doSaunderson">true: Saunderson-Korrektur (leider bisher so), false ohne Saunderson</param>
        /// <param name="bandpassCorrected">rechnete Berechnung wird mit bandpassCorrected</param>
        /// <returns>Faktor, mit dem die Reflexion variiert wurde</returns>
        public double CorrFati(StdIlluminantObserver stdIlluminantObserver, ReadOnlyColibriSpectrum whiteSpectrum, ReadOnlyColibriSpectrum sampleSpectrum, out ReadOnlyColibriSpectrum calcSpectrum, IColorDepthLevel fatiLevel, SeSampleKind sampleKind, bool doSaunderson, BandpassCorrectedState bandpassCorrected)
        {
            // das ist das Default als Rueckgabewert "fuer alle" (bleibt hier nur so, falls gar nicht passt...)
            var numWavelenghts = sampleSpectrum.Count;
            // This is the fallback result when the filters below do not match: a default spectrum
            // built with 0.0 and the sample's length, and a factor of 0.0.
            calcSpectrum = Constants.CreateDefaultReadOnlyColibriSpectrum(0.0, numWavelenghts);
            var faktor = 0.0;

            // Only Mesh, MeshWithLowerGloss and Paint samples combined with depth levels 1, 3, 9,
            // 25 or 200 reach the correction. Every other combination returns the fallback.
            if (sampleKind == SeSampleKind.Mesh || sampleKind == SeSampleKind.MeshWithLowerGloss || sampleKind == SeSampleKind.Paint)
            {
                if (fatiLevel == ColorDepthLevel._1 || fatiLevel == ColorDepthLevel._3 || fatiLevel == ColorDepthLevel._9 || fatiLevel == ColorDepthLevel._25 || fatiLevel == ColorDepthLevel._200)
                {
                    faktor = c_ST(stdIlluminantObserver, whiteSpectrum, sampleSpectrum, out calcSpectrum, sampleKind, fatiLevel, doSaunderson, bandpassCorrected);
                }
            }

            return faktor;
        }

        /// <summary> Korrigiert Farbmessung auf bestimmte Farbtiefe (für Testkarten ermittelt) </summary>
        /// <param name="refl">Reflexion des Ergebnisses ohne Farbtiefenaenderung</param>
        /// <param name="adjusted">Neue Reflexion mit fati.value</param>
        /// <param name="sampleKind">ReferenceType</param>
        /// <param name="colorDepth">z.B. FarbTiefe033</param>
        /// <param name="whiteSpectrum">CIE-Weiss, auf den z.B. die Streifenkarte standardisiert wurde</param>
        /// <param name="doSaundersonCorrection">Saunderson-Korrektur angewendet oder nicht?</param>
        /// <returns>Faktor, mit dem die Reflexion variiert wurde</returns>
        public double c_ST(StdIlluminantObserver stdIlluminantObserver, ReadOnlyColibriSpectrum whiteSpectrum, ReadOnlyColibriSpectrum refl, out ReadOnlyColibriSpectrum adjusted, SeSampleKind sampleKind, IColorDepthLevel colorDepth, bool doSaundersonCorrection, BandpassCorrectedState bandpassCorrected)
        {
            // Only C/2° and D65/10° are supported. Any other combination is silently replaced by
            // D65/10° before the light is built.
            if (stdIlluminantObserver != StdIlluminantObserver.CTwoDegree && stdIlluminantObserver != StdIlluminantObserver.D65TenDegree)
                stdIlluminantObserver = StdIlluminantObserver.D65TenDegree;
            var numWavelengths = refl.Count;
            var light = lightFactory.GetInstance(numWavelengths, stdIlluminantObserver.Observer, stdIlluminantObserver.Illuminant, bandpassCorrected);

            var faktor = 0.0;
            var xyz = new double[3];

            var goodSpectrum = new double[refl.Count];
            var adjustment = new double[refl.Count];

            var maxCount = 1;

            // The white and sample K/S must use the same sample kind and Saunderson setting,
            // because they are subtracted per wavelength below.
            var whiteKdS = kdsTransform.RtoKdS(whiteSpectrum, sampleKind, doSaundersonCorrection);

            var reflKdS = kdsTransform.RtoKdS(refl, sampleKind, doSaundersonCorrection);
            bool isGlossIncluded = refl.IsGlossIncluded;
            // When the spectrum includes gloss, 0.04 is removed before the calculation and added
            // back at the end. The Max(0.0, …) call keeps reflectance from going negative.
            var glossValue = isGlossIncluded ? 0.04f : 0.0;
            var manCorrReflKdS = reflKdS.ToArray();

            for (int j = 0; j < refl.Count; j++)
            {
                goodSpectrum[j] = Math.Max(0.0, refl[j] - glossValue);
                // This leaves only the K/S excess over white. It is the part that gets scaled by
                // the factor.
                manCorrReflKdS[j] -= whiteKdS[j];
                // wenn Manufakturweiss unter dem SIEM-Weissstandard ist >> keine Färbung 
                if (manCorrReflKdS[j] < 0.0001)
                {
                    manCorrReflKdS[j] = 0.0;
                }
                else
                {
                    // If any wavelength exceeds white by at least 0.0001, iteration starts at
                    // factor 1 with up to 100 passes. Otherwise the factor stays 0 with a single
                    // pass, and the first multiplication leaves it at 0.
                    faktor = 1.0;
                    maxCount = 100;
                }
            }

            do
            {
                Farbe.CIE_XYZ(goodSpectrum, light, xyz);
                // The last argument selects the observer: 2 for illuminant C with the 2° observer,
                // otherwise 10.
                var bValue = Farbe.Bwert(xyz, colorDepth, light.StdObserver == StdObserver.TwoDegree && light.StdIlluminant == StdIlluminant.C ? 2 : 10);
                // A NaN or near-zero depth value means the target depth is reached, or cannot be
                // evaluated, so the current spectrum is kept.
                if (double.IsNaN(bValue) || Math.Abs(bValue) <= 1e-5)
                {
                    break;
                }

                if (sampleKind == SeSampleKind.Paint)
                {
                    // For example, a depth value of 2 on Paint multiplies the factor by 0.95² =
                    // 0.9025. A negative value makes the factor grow.
                    faktor *= Math.Pow(0.95, bValue);
                }
                else
                {
                    faktor *= Math.Pow(0.9, bValue);
                }

                // This bound stops runaway scaling. The factor left at the break is the one
                // returned, and goodSpectrum is not recomputed from it.
                if (faktor > 100.0 || faktor < 0.001)
                {
                    break;
                }

                for (int j = 0; j < refl.Count; j++)
                {
                    // Example: white K/S 0.01 and excess 0.2 with factor 0.9 give 0.01 + 0.18 =
                    // 0.19.
                    adjustment[j] = whiteKdS[j] + (faktor * manCorrReflKdS[j]);
                }

                adjusted = kdsTransform.KdStoR(new ReadOnlyColibriSpectrum(adjustment, SpecularType.Wildcard, false, false), sampleKind, doSaundersonCorrection);
                // The converted spectrum becomes the input for the next depth evaluation. It is
                // gloss-free because gloss was removed before the loop.
                goodSpectrum = adjusted.ToArray();
                maxCount--;
            }
            while (maxCount != 0);

            // This restores the gloss removed before the loop, so the output is on the same basis
            // as the input.
            if (isGlossIncluded)
            {
                for (int j = 0; j < goodSpectrum.Length; j++)
                    goodSpectrum[j] += 0.04f;
            }

            // When all passes were used up without converging, the factor is reported as 1.0 even
            // though the spectrum was scaled.
            if (maxCount == 0)
            {
                faktor = 1.0;
            }

            // A factor that ended at or near zero, such as the single-pass case, is reported as
            // 1.0.
            if (10e-8 > Math.Abs(faktor))
            {
                faktor = 1.0;
            }

            // The final spectrum keeps the input's specular type. It always comes from
            // goodSpectrum, so an early break returns the last computed spectrum.
            adjusted = new ReadOnlyColibriSpectrum(goodSpectrum, refl.SpecularType, false, false);

            return faktor;
        }
    }
}
