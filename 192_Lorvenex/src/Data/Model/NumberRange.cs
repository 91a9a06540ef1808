/*
 * Holds the fixed numeric ids, each paired with a name, that the SpectroGuide conversion writes
 * for gloss, colour parameter sets, spectra, opacity flags and index scales, and computes the ids
 * that follow a pattern. Spectrum ids are laid out in blocks of 100 per geometry above 3000, with
 * illuminant numbers, a zero spectrum at 50 and twelve LEDs at 60 to 71 inside each block. Device
 * scale and index ids follow the same block scheme above 10000 and 20000.
 */
using System;
using System.Linq;
using Lorvenex.Data.Model;

namespace Lorvenex.Data.Common
{
    /// <summary>
    /// The ids (number ranges) of the scales, spectra and values the SpectroGuide conversion writes.
    /// See the note in Scales.cs on which numbers the callers show.
    /// </summary>
    public static class NumberRange
    {
        /// <summary>
        /// Id and Name are fixed at construction and there is no Equals override, so two instances
        /// with the same Id are still different objects; compare Id, since
        /// GetSpectroGuideSpectrumId builds a new instance on every call.
        /// </summary>
        public class NumberRangeId
        {
            public NumberRangeId(int id, string name)
            {
                Id = id;
                Name = name;
            }

            public int Id { get; }

            public string Name { get; }

            public override string ToString() => Name;
        }

        /// <summary>
        /// Each geometry owns a block of 100 ids, so an offset must stay below 100; an illuminant
        /// number of 50 or of 60 to 71 would give the same id as the zero or an LED spectrum of
        /// that geometry.
        /// </summary>
        private const int SpectrumBase = 3000;
        private const int SpectrumGeometryStep = 100;
        private const int SpectrumZero = 50;
        private const int SpectrumLed = 60;
        private const int LedCount = 12;

        // The S-factor sigma that marks Lab (as against LCh) weighting.
        public const float SigmaLab = 1f;
        public const float SigmaLCH = 2f;

        public static readonly NumberRangeId Id_SpectroGuideGloss60 = new NumberRangeId(102, "SpectroGuideGloss60");
        public static readonly NumberRangeId Id_SpectroGuideDGloss60 = new NumberRangeId(103, "SpectroGuideDGloss60");

        public static readonly NumberRangeId Id_ColorParameterSets45To0 = new NumberRangeId(4500, "ColorParameterSets45To0");

        /// <summary>
        /// The zero spectra take offset 50 in the D8 spin, spex and 45/0 blocks.
        /// </summary>
        public static readonly NumberRangeId Id_SpectroGuideSpectrumSpinZero =
            new NumberRangeId(GetSpectrumId(ScaleAngle.DiffuseD850, SpectrumZero), "SpectroGuideSpectrumSpinZero");
        public static readonly NumberRangeId Id_SpectroGuideSpectrumSpexZero =
            new NumberRangeId(GetSpectrumId(ScaleAngle.DiffuseSpec, SpectrumZero), "SpectroGuideSpectrumSpexZero");
        public static readonly NumberRangeId Id_SpectroGuideSpectrumDir45To0Zero =
            new NumberRangeId(GetSpectrumId(ScaleAngle.Dir45to0, SpectrumZero), "SpectroGuideSpectrumDir45To0Zero");

        /// <summary>
        /// LED i (1 to 12) goes to offset 60 + i − 1 and array slot i − 1, so LED 1 is offset 60
        /// and LED 12 is offset 71, while the name keeps the 1-based number. Only the D8 spin block
        /// is built, and it serves spin and spex alike.
        /// </summary>
        public static readonly NumberRangeId[] Id_SpectroGuideSpectrumsLedSpinSpex = Enumerable.Range(1, LedCount)
            .Select(i => new NumberRangeId(GetSpectrumId(ScaleAngle.DiffuseD850, SpectrumLed + i - 1), "SpectroGuideSpectrumLedSpinSpex" + i))
            .ToArray();
        public static readonly NumberRangeId[] Id_SpectroGuideSpectrumsLedDir45To0 = Enumerable.Range(1, LedCount)
            .Select(i => new NumberRangeId(GetSpectrumId(ScaleAngle.Dir45to0, SpectrumLed + i - 1), "SpectroGuideSpectrumLedDir45To0" + i))
            .ToArray();

        public static readonly NumberRangeId Id_MeasureValueBlackOpacityReference = new NumberRangeId(5001, "MeasureValueBlackOpacityReference");
        public static readonly NumberRangeId Id_MeasureSeriesIsOpacitySeries = new NumberRangeId(5002, "MeasureSeriesIsOpacitySeries");

        // The index scale settings of the SpectroGuide.
        public static readonly NumberRangeId Id_SpectroGuideScaleWIE313_73 = new NumberRangeId(5101, "SpectroGuideScaleWIE313_73");
        public static readonly NumberRangeId Id_SpectroGuideScaleWICIE_E313 = new NumberRangeId(5102, "SpectroGuideScaleWICIE_E313");
        public static readonly NumberRangeId Id_SpectroGuideScaleWIBerger = new NumberRangeId(5103, "SpectroGuideScaleWIBerger");
        public static readonly NumberRangeId Id_SpectroGuideScaleYIE313_73 = new NumberRangeId(5104, "SpectroGuideScaleYIE313_73");
        public static readonly NumberRangeId Id_SpectroGuideScaleYICIEE313 = new NumberRangeId(5105, "SpectroGuideScaleYICIEE313");
        public static readonly NumberRangeId Id_SpectroGuideScaleYID1925 = new NumberRangeId(5106, "SpectroGuideScaleYID1925");
        public static readonly NumberRangeId Id_SpectroGuideScaleGS = new NumberRangeId(5107, "SpectroGuideScaleGS");
        public static readonly NumberRangeId Id_SpectroGuideScaleSSR = new NumberRangeId(5108, "SpectroGuideScaleSSR");
        public static readonly NumberRangeId Id_SpectroGuideScaleMy = new NumberRangeId(5109, "SpectroGuideScaleMy");
        public static readonly NumberRangeId Id_SpectroGuideScaleMc = new NumberRangeId(5110, "SpectroGuideScaleMc");
        public static readonly NumberRangeId Id_SpectroGuideScaleDM = new NumberRangeId(5111, "SpectroGuideScaleDM");
        public static readonly NumberRangeId Id_SpectroGuideScaleMIIllObs = new NumberRangeId(5112, "SpectroGuideScaleMIIllObs");
        public static readonly NumberRangeId Id_SpectroGuideScaleOpacity = new NumberRangeId(5113, "SpectroGuideScaleOpacity");
        public static readonly NumberRangeId Id_SpectroGuideScaleAPPTS = new NumberRangeId(5114, "SpectroGuideScaleAPPTS");
        public static readonly NumberRangeId Id_SpectroGuideScaleTS = new NumberRangeId(5115, "SpectroGuideScaleTS");
        public static readonly NumberRangeId Id_SpectroGuideScaleTSMax = new NumberRangeId(5116, "SpectroGuideScaleTSMax");

        /// <summary>
        /// With a hypothetical geometry value of 2 and offset 50 this gives 3000 + 200 + 50 = 3250.
        /// </summary>
        private static int GetSpectrumId(ScaleAngle geometry, int offset)
        {
            return SpectrumBase + SpectrumGeometryStep * (int)geometry + offset;
        }

        /// <summary>
        /// The spectrum of an illuminant on a geometry: 3000 + 100 x geometry + the device's
        /// illuminant number (D65 = 4 gives 3004 on D8 spin, 3104 on spex, 3204 on 45/0). Both
        /// observers of an illuminant share its spectrum.
        /// </summary>
        public static NumberRangeId GetSpectroGuideSpectrumId(UserTypeValue illObs, ScaleAngle angle)
        {
            // The illuminant number becomes the offset; the name is built from the text of illObs
            // and angle, and a fresh instance is returned each time.
            var illuminant = IllObsEnum.GetIlluminantNumber(illObs);
            return new NumberRangeId(GetSpectrumId(angle, illuminant), "SpectroGuideSpectrum" + illObs + "_" + angle);
        }

        /// <summary>
        /// The spectrum of LED 1 to 12 on the D8 (spin/spex) or 45/0 geometry.
        /// </summary>
        public static NumberRangeId GetLedSpectrum(int led, ScaleAngle angle)
        {
            // Any angle other than Dir45to0, DiffuseSpec included, returns an id from the D8 spin
            // block; a led outside 1 to 12 throws IndexOutOfRangeException.
            return angle == ScaleAngle.Dir45to0
                ? Id_SpectroGuideSpectrumsLedDir45To0[led - 1]
                : Id_SpectroGuideSpectrumsLedSpinSpex[led - 1];
        }

        internal static int GetDeviceScaleId(ScaleMeasureValue value, ScaleAngle angle)
        {
            // An angle value of 1 and a value of 5 give 10000 + 100 + 5 = 10105; values of 100 or
            // more would run into the next angle's block.
            return 10000 + 100 * (int)angle + (int)value;
        }

        internal static int GetDeviceIndexId(SpectroGuideIndex index, ScaleAngle angle, bool delta)
        {
            // Delta ids sit 50 above the absolute ones: index 3 on angle value 1 gives 20103, or
            // 20153 with delta, so index values must stay below 50 to keep the two apart.
            return 20000 + 100 * (int)angle + (int)index + (delta ? 50 : 0);
        }
    }
}
