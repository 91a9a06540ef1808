/*
 * Computes one color difference between two ColorAndCoords and keeps it as a single dataset row.
 * The spectra compared are each measurement's default over-white spectra, whatever backing the
 * ColorAndCoords was built with. The illuminant and coordinate condition come from the first color
 * only. One calculator instance is shared by all objects of this class.
 */
using Selratia.Colorimetry;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;

namespace Selratia.Controls
{
    /// <summary>
    /// Provides a summary view of the <see cref="ColorDifferenceDS.ColorDifferenceRow"/>
    /// </summary>
    public class SimpleColorDiff
    {
        /// <summary>
        /// This is created once through the service locator when the type is first used, then
        /// shared by every instance.
        /// </summary>
        private static readonly ColorimetricCalculator colorimetricCalculator = 
            ServiceLocator.ObjectFactory.Create<ColorimetricCalculator>();

        private readonly ColorDifferenceDS.ColorDifferenceRow differenceRow;

        /// <summary>
        /// All ten weighting factors default to 1.0.
        /// </summary>
        public SimpleColorDiff(ColorAndCoords color1, ColorAndCoords color2) :
            this(color1, color2, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0)
        { }

        public SimpleColorDiff(
            ColorAndCoords color1,
            ColorAndCoords color2,
            double e94Kl, double e94Kc, double e94Kh,
            double cmcL, double cmcC,
            double e00Kl, double e00Kc, double e00Kh)
        {
            ISpectrumLegacy spectrumLegacy1 = color1.SpectrumMeas.DefaultOverWhiteSpectrum;
            ISpectrumLegacy spectrumLegacy2 = color2.SpectrumMeas.DefaultOverWhiteSpectrum;

            // If either measurement has no default over-white spectrum, no calculation runs and
            // ColorDifferenceRow returns null, so callers must check for it.
            if (spectrumLegacy1 == null || spectrumLegacy2 == null)
            {
                this.differenceRow = null;
                return;
            }

            // The weighting factors are passed in the order received. Each spectrum's own
            // bandpass-corrected state goes in last, so the two spectra may differ in correction.
            ColorDifferenceDS differenceDS = colorimetricCalculator.GetColorDifference(
                spectrumLegacy1.YData,
                new SpectrumDescriptorImpl(spectrumLegacy1),
                spectrumLegacy2.YData,
                new SpectrumDescriptorImpl(spectrumLegacy2),
                color1.CoordCalcCondition.IlluminantDS,
                e94Kl, e94Kc, e94Kh,
                cmcL, cmcC,
                e00Kl, e00Kc, e00Kh,
                "StatusT", // The status filter type
                true, // useMagnitudeMethod,
                true, // useChromaMethod, 
                true, // useHueMethod, 
                true, // useCIE2000Method,
                false,
                Constants.DEFAULT_WHITEBASE(),
                color1.CoordCalcCondition,
                null,
                null,
                spectrumLegacy1.SpectrumRow.SpectrumConditionsRow.GetBandpassCorrectedState(),
                spectrumLegacy2.SpectrumRow.SpectrumConditionsRow.GetBandpassCorrectedState());
            // Only the first row of the returned dataset is kept.
            this.differenceRow = differenceDS.ColorDifference[0];
        }

        public ColorDifferenceDS.ColorDifferenceRow ColorDifferenceRow
        {
            get
            {
                return differenceRow;
            }
        }
    }
}
