/*
 * Computes a full set of color coordinates for a remission spectrum and packs them into a
 * single-row ColorCoordinateDS. Each public factory method resolves a Light from the spectrum
 * length and the condition's observer and illuminant. It then builds a ColorCoordinateEx and hands
 * it to the private packer, with the illuminant and observer as row labels. The constructor
 * removes gloss when both the descriptor and the condition call for it, lets the base Init fill
 * the standard coordinates, then adds the Solvotia scale under C/2° and a color depth correction
 * factor under D65/10°. Two static helpers derive opacity and inverse opacity from spectra
 * measured over white and over black.
 */
using System.Drawing;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Computation.Colorimetry;
using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Computation.SpectrumCalc.Implementations;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Scale;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Utils.Converters;
using BandpassCorrectedState = Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState;

namespace Selratia.Colorimetry
{
    public class ColorCoordinateEx : ColorCoordinate
    {
        /// <summary>
        /// Resolved once, when the type initializes, and null when no object factory is registered.
        /// In that case the constructor skips the color depth step and does not set
        /// ColorDepthCorrectionFactor.
        /// </summary>
        private static readonly IColorDepthCalculator ColorDepthCalculator = ServiceLocator.ObjectFactory?.Create<IColorDepthCalculator>();
        /// <summary>
        /// Resolved once at type initialization through the same factory and used only by the two
        /// opacity helpers.
        /// </summary>
        private static readonly IContrastOpacityTransparencyCalculator ContrastOpacityTransparencyCalculator = ServiceLocator.ObjectFactory?.Create<IContrastOpacityTransparencyCalculator>();

        /// <summary>
        /// Uses the default white base and ColorDepthLevel.DEFAULT, so the color depth factor is
        /// computed against that white base.
        /// </summary>
        public ColorCoordinateEx(double[] spectrum, ISpectrumDescriptor spectrumDescriptor, Light light, ICoordCalcCondition coordCalcCondition, BandpassCorrectedState bandpassCorrected)
            : this(spectrum, spectrumDescriptor, light, Selratia.Domain.Constants.Constants.DEFAULT_WHITEBASE(), ColorDepthLevel.DEFAULT, coordCalcCondition, bandpassCorrected)
        {
        }

        /// <summary>
        /// Order matters here. Gloss removal must come before Init, so that the base coordinates,
        /// the Solvotia scale and the color depth factor all use the same corrected spectrum and
        /// white base.
        /// </summary>
        public ColorCoordinateEx(double[] spectrum, ISpectrumDescriptor spectrumDescriptor, Light light, double[] whitebase, ColorDepthLevel targetColorDepth, ICoordCalcCondition coordCalcCondition, BandpassCorrectedState bandpassCorrected)
        {
            // Gloss is removed only when the measurement contains it and the condition asks to
            // subtract it for this sample type. Otherwise the spectrum and white base pass through
            // unchanged.
            if (spectrumDescriptor.GlossIncluded && coordCalcCondition.GetSubtractGloss(spectrumDescriptor.SampleType))
            {
                spectrum = SpectrumAddSubtract.SubtractGloss(spectrum, coordCalcCondition.GetGlossSubtraction(spectrumDescriptor.SampleType));
                // The white base is corrected by the same amount, which keeps both inputs of the
                // color depth step on the same basis.
                whitebase = SpectrumAddSubtract.SubtractGloss(whitebase, coordCalcCondition.GetGlossSubtraction(spectrumDescriptor.SampleType));
                // The descriptor is replaced by a copy built with false. Its GlossIncluded value
                // is what Init receives next.
                spectrumDescriptor = spectrumDescriptor.GetChangedCopy(false);
            }

            // Init receives the caller's light. Reassigning the local variable further down does
            // not change the coordinates Init computes.
            Init(spectrum, light, spectrumDescriptor.GlossIncluded, bandpassCorrected);

            // The Solvotia scale always uses C illuminant with the 2° observer, whatever light the
            // caller chose. The spectrum format is inferred from the number of values.
            var colorCoord = ColorCoordinateCalculator.LabChFromSpectrum(
                spectrum,
                new LightFactory().GetInstance(SpectrumFormat.GetSpectrumFormatByValuesCount(spectrum.Length), StdIlluminantObserver.CTwoDegree, bandpassCorrected));
            // The Lab/LCh result is tagged with the C/2° observer before scaling, matching the
            // light it was computed with.
            SolvotiaColorScaleResult = SolvotiaColorScaleCalculator.CalculateColorScaleSolvotia(colorCoord.ToLabChDto(IlluminantObserver.CTwo));
            // Holds the display string derived from the scale result. The private packer copies
            // this string into the dataset row.
            SolvotiaColorScale = AttrSolvotiaColorScaleDisplayString.ColorCoordSolvotiaColorScaleInfoString(this.SolvotiaColorScaleResult);

            // From here on, light is D65 with the 10° observer whatever the caller chose, so the
            // color depth factor does not vary with the requested illuminant.
            light = (Light)LightFactory.GetInstance(spectrum.Length, StdObserver.TenDegree, StdIlluminant.D65, bandpassCorrected);

            if (ColorDepthCalculator != null)
            {
                // Both the white base and the remission are wrapped with the same wildcard
                // specular type.
                var specularType = SpecularType.Wildcard;
                var readWhiteBase = new ReadOnlyColibriSpectrum(whitebase, specularType);
                var readRemission = new ReadOnlyColibriSpectrum(spectrum, specularType);
                ReadOnlyColibriSpectrum readResult = default;
                // Only the factor is kept; the corrected spectrum returned in readResult is not
                // used. Sample kind and the Saunderson flag come from the descriptor's colorimetry
                // sample type, which is the gloss-adjusted copy when gloss was removed.
                ColorDepthCorrectionFactor = ColorDepthCalculator.CorrFati(
                    StdIlluminantObserver.TryFromIllAndObs(light.StdIlluminant, light.StdObserver),
                    readWhiteBase,
                    readRemission,
                    out readResult,
                    targetColorDepth,
                    spectrumDescriptor.ColorimetrySampleType.SE_SampleKind,
                    spectrumDescriptor.ColorimetrySampleType.DoSaunderson,
                    bandpassCorrected);
            }
        }

        /// <summary>
        /// Returns NaN when either spectrum is missing. Otherwise it passes only the Y values of
        /// both spectra to the calculator.
        /// </summary>
        public static double CalculateOpacity(ISpectrumLegacy overWhite, ISpectrumLegacy overBlack)
        {
            var result = double.NaN;

            if (overWhite != null && overBlack != null)
            {
                result = ContrastOpacityTransparencyCalculator.Opacity(overWhite.YData, overBlack.YData);
            }

            return result;
        }

        /// <summary>
        /// Same null rule as CalculateOpacity, but delegates to the inverse opacity calculation.
        /// </summary>
        public static double CalculateInverseOpacity(ISpectrumLegacy overWhite, ISpectrumLegacy overBlack)
        {
            var result = double.NaN;

            if (overWhite != null && overBlack != null)
            {
                result = ContrastOpacityTransparencyCalculator.InverseOpacity(overWhite.YData, overBlack.YData);
            }

            return result;
        }

        /// <summary>
        /// Builds the coordinates under the condition's own illuminant and observer with the
        /// default white base, then packs them into a row.
        /// </summary>
        public static ColorCoordinateDS GetColorCoordinateDs(double[] spectrum, ISpectrumDescriptor spectrumDescriptor, ICoordCalcCondition coordCalcCondition, BandpassCorrectedState bandpassCorrected)
        {
            return GetColorCoordinateDs(
                new ColorCoordinateEx(
                    spectrum,
                    spectrumDescriptor,
                    (Light)LightFactory.GetInstance(spectrum.Length, coordCalcCondition.Observer, coordCalcCondition.Illuminant, bandpassCorrected),
                    coordCalcCondition,
                    bandpassCorrected),
                coordCalcCondition.Illuminant,
                coordCalcCondition.Observer);
        }

        /// <summary>
        /// Same as the overload above, but with a caller-supplied white base and target color
        /// depth. Both affect only the color depth correction factor.
        /// </summary>
        public static ColorCoordinateDS GetColorCoordinatesDS(double[] spectrum, ISpectrumDescriptor spectrumDescriptor, ICoordCalcCondition coordCalcCondition, double[] whitebase, ColorDepthLevel targetColorDepth, BandpassCorrectedState bandpassCorrected)
        {
            return GetColorCoordinateDs(
                new ColorCoordinateEx(
                    spectrum,
                    spectrumDescriptor,
                    (Light)LightFactory.GetInstance(spectrum.Length, coordCalcCondition.Observer, coordCalcCondition.Illuminant, bandpassCorrected),
                    whitebase,
                    targetColorDepth,
                    coordCalcCondition,
                    bandpassCorrected
                ),
                coordCalcCondition.Illuminant,
                coordCalcCondition.Observer);
        }

        /// <summary>
        /// Nothing is measured here. The 31-value buffer only fixes the spectrum length used to
        /// choose the light, and ColorFromLab returns the coordinate object, which is packed with
        /// the given light and observer.
        /// </summary>
        public static ColorCoordinateDS GetColorCoordinateDSFromLab(double cieL, double ciea, double cieb, int observer, string light, bool glossIncluded, BandpassCorrectedState bandpassCorrected)
        {
            var spectrum = new double[31];
            return GetColorCoordinateDs(((IArtificialSpectrumBo)ServiceLocator.ObjectFactory.Create<ArtificialSpectrumBo>()).ColorFromLab(cieL, ciea, cieb, spectrum, (Light)LightFactory.GetInstance(spectrum.Length, observer, light, bandpassCorrected), glossIncluded),
                light,
                observer);
        }

        /// <summary>
        /// LCh counterpart of GetColorCoordinateDSFromLab, with the same buffer and light handling.
        /// </summary>
        public static ColorCoordinateDS GetColorCoordinateDSFromLCh(double cieL, double cieC, double cieh, int observer, string light, bool glossIncluded, BandpassCorrectedState bandpassCorrected)
        {
            var spectrum = new double[31];
            return GetColorCoordinateDs(((IArtificialSpectrumBo)ServiceLocator.ObjectFactory.Create<ArtificialSpectrumBo>()).ColorFromLCh(cieL, cieC, cieh, spectrum, (Light)LightFactory.GetInstance(spectrum.Length, observer, light, bandpassCorrected), glossIncluded),
                light,
                observer);
        }

        /// <summary>
        /// Pulls the remission values for the given sequence out of the dataset. The light is then
        /// chosen from how many values it returns.
        /// </summary>
        public static ColorCoordinateDS GetColorCoordinateDs(SpectrumDS spectrumDs, ISpectrumDescriptor spectrumDescriptor, ICoordCalcCondition coordCalcCondition, int spectrumSequence, BandpassCorrectedState bandpassCorrected)
        {
            var spectrum = SpectrumConverterDS.GetRemissionData(spectrumDs, spectrumSequence);
            var light = (Light)LightFactory.GetInstance(spectrum.Length, coordCalcCondition.Observer, coordCalcCondition.Illuminant, bandpassCorrected);

            return GetColorCoordinateDs(
                new ColorCoordinateEx(spectrum, spectrumDescriptor, light, coordCalcCondition, bandpassCorrected),
                coordCalcCondition.Illuminant,
                coordCalcCondition.Observer);
        }

        /// <summary>
        /// Dataset variant that also takes a white base and target color depth, passed on to the
        /// full constructor.
        /// </summary>
        public static ColorCoordinateDS GetColorCoordinateDs(SpectrumDS spectrumDs, ISpectrumDescriptor spectrumDescriptor, ICoordCalcCondition coordCalcCondition, int spectrumSequence, double[] whitebase, ColorDepthLevel targetColorDepth, BandpassCorrectedState bandpassCorrected)
        {
            var spectrum = SpectrumConverterDS.GetRemissionData(spectrumDs, spectrumSequence);
            var light = (Light)LightFactory.GetInstance(spectrum.Length, coordCalcCondition.Observer, coordCalcCondition.Illuminant, bandpassCorrected);

            return GetColorCoordinateDs(
                new ColorCoordinateEx(spectrum, spectrumDescriptor, light, whitebase, targetColorDepth, coordCalcCondition, bandpassCorrected),
                coordCalcCondition.Illuminant,
                coordCalcCondition.Observer);
        }

        /// <summary>
        /// Returns the coordinate object itself rather than a packed row, using the default white
        /// base and color depth level.
        /// </summary>
        public static ColorCoordinateEx GetColorCoordinates(double[] spectrum, ISpectrumDescriptor spectrumDescriptor, ICoordCalcCondition coordCalcCondition, BandpassCorrectedState bandpassCorrected)
        {
            var light = (Light)LightFactory.GetInstance(spectrum.Length, coordCalcCondition.Observer, coordCalcCondition.Illuminant, bandpassCorrected);

            return new ColorCoordinateEx(
                spectrum,
                spectrumDescriptor,
                light,
                coordCalcCondition,
                bandpassCorrected);
        }

        /// <summary>
        /// Array variant that behaves the same as GetColorCoordinatesDS: it resolves the light from
        /// the condition and packs the result.
        /// </summary>
        public static ColorCoordinateDS GetColorCoordinateDs(double[] spectrum, ISpectrumDescriptor spectrumDescriptor, ICoordCalcCondition coordCalcCondition, double[] whitebase, ColorDepthLevel targetColorDepth, BandpassCorrectedState bandpassCorrected)
        {
            var light = (Light)LightFactory.GetInstance(spectrum.Length, coordCalcCondition.Observer, coordCalcCondition.Illuminant, bandpassCorrected);

            return GetColorCoordinateDs(
                new ColorCoordinateEx(spectrum, spectrumDescriptor, light, whitebase, targetColorDepth, coordCalcCondition, bandpassCorrected),
                coordCalcCondition.Illuminant,
                coordCalcCondition.Observer);
        }
        
        /// <summary>
        /// Writes exactly one row. Light and observer are stored as given, not read back from the
        /// coordinate object. The arguments are positional, so they must stay in the column order
        /// of AddColorCoordinateRow, and any column change needs a matching edit here.
        /// </summary>
        private static ColorCoordinateDS GetColorCoordinateDs(IColorCoordinate colCoordinate, string light, int observer)
        {
            var ds = new ColorCoordinateDS();

            // Color.FromArgb with three components sets alpha to 255, and ToArgb packs the color
            // into one int. For example, R=255, G=0, B=0 gives 0xFFFF0000. FromArgb throws if any
            // component lies outside 0 to 255.
            ds.ColorCoordinate.AddColorCoordinateRow(
                        light,
                        observer,
                        colCoordinate.L,
                        colCoordinate.a,
                        colCoordinate.b,
                        colCoordinate.C, colCoordinate.h,
                        colCoordinate.X, colCoordinate.Y, colCoordinate.Z,
                        colCoordinate.x, colCoordinate.y,
                        colCoordinate.R, colCoordinate.G, colCoordinate.B,

                        colCoordinate.LHunter, colCoordinate.aHunter, colCoordinate.bHunter,
                        (colCoordinate.YellownessAstmD1925Rev70),
                        (colCoordinate.YellownessAstmE313Rev73),
                        colCoordinate.YellownessAstmE313Rev96,
                        1,
                        colCoordinate.WhitenessCie,
                        colCoordinate.ColorDepthCorrectionFactor,
                        Color.FromArgb(colCoordinate.R, colCoordinate.G, colCoordinate.B).ToArgb(),
                        colCoordinate.DeltaELimitDin6175Part1,
                        colCoordinate.JetnessMyDin55979Rev1989,
                        colCoordinate.TintIndexAstmE313Rev05,
                        double.NaN, double.NaN,
                        colCoordinate.JetnessMc,
                        colCoordinate.JetnessDm,
                        colCoordinate.UndertoneAssessment,
                        double.NaN, double.NaN,
                        colCoordinate.WhitenessBerger,
                        colCoordinate.SolvotiaColorScale,
                      colCoordinate.LightReflectanceValue,
                      double.NaN);

            // A new dataset is created on every call, so changes a caller makes to it do not
            // affect other results.
            return ds;
        }
    }
}
