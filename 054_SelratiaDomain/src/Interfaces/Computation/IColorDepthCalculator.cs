using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Computation
{
    /// <summary>
    /// Contains methods for calculation of the ColorDepthCorrectionFactor
    /// </summary>
    public interface IColorDepthCalculator
    {
        /// <summary>
        /// color replacement for full or low color depth measurements
        /// for a scale factor between the 2 states (SaundersonStatus.CorrectedFull / SaundersonStatus.CorrectedIntermediary)
        /// spectrum values may get LT 0
        /// may be not possible because color gets darker only
        /// </summary>
        /// <param name="stdIlluminantObserver">Use Illuminant and observer. The illuminant will be used according to </param>
        /// <param name="whiteSpectrum">is assumend to represent the full color depth color over white state: R-</param>
        /// <param name="sampleSpectrum">has low color depth</param>
        /// <param name="calcSpectrum">be assumen to represent the full color depth color of sample color: R_asterisk_38--></param>
        /// <param name="fatiLevel">L = 0: R_asterisk_38done = R, with Delta_E_= 0 --- L= 1 (100% steps): pigmnets added until desired full color depth Cs = 1:  R_asterisk_38done = R_asterisk_38 with Delta_E_= 57</param>
        /// <param name="sampleKind">Over white or over black</param>
        /// <param name="doSaunderson">Perform saunderson correction</param>
        /// <returns>for low color depth samples: refl of sample with (full) color depth steps added</returns>
        double CorrFati(StdIlluminantObserver stdIlluminantObserver, ReadOnlyColibriSpectrum whiteSpectrum, ReadOnlyColibriSpectrum sampleSpectrum, out ReadOnlyColibriSpectrum calcSpectrum,
            IColorDepthLevel fatiLevel, SeSampleKind sampleKind, bool doSaunderson, BandpassCorrectedState bandpassCorrected);

        /// <summary>
        /// see CorrFati, same with no ST / fatiLevel = 0, no sauderson
        /// </summary>
        /// <param name="stdIlluminantObserver">Use Illuminant and observer. The illuminant will be used according to </param>
        /// <param name="refl">has low color depth</param>
        double c_ST(StdIlluminantObserver stdIlluminantObserver, ReadOnlyColibriSpectrum whiteSpectrum, ReadOnlyColibriSpectrum refl,
            out ReadOnlyColibriSpectrum adjusted, SeSampleKind sampleKind, IColorDepthLevel colorDepth, bool doSaundersonCorrection, BandpassCorrectedState bandpassCorrected);
    }
}
