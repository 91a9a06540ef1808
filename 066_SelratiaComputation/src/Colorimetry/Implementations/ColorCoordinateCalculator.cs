using System.ComponentModel;
using System.Runtime.CompilerServices;

using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Constants;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Services.Colorimetry;
using Selratia.Computation.Numerics.LinearAlgebra;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Produce.Cq.Entities.Common.Enums;
using BandpassCorrectedState = Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState;

using static Selratia.Computation.SpectrumCalc.Implementations.SpectrumAddSubtract;
using static Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Scale.AttrSolvotiaColorScaleDisplayString;

namespace Selratia.Computation.Colorimetry.Implementations;

public class ColorCoordinateCalculator : IColorCoordinateCalculator
{
    internal const double DegreeToRadian = Math.PI / 180; // Math.PI/180 = 0,01745 
    internal const double RadianToDegree = 180 / Math.PI; // 180/Math.PI = 57,29578

    private readonly ISpectrumHelper spectrumHelper;
    private readonly ICieCoordinateCalculator cieCoordinateCalculator;
    private readonly ICieCoordinateCalculatorLegacy cieCoordinateCalculatorLegacy;

    /// <summary>
    /// Delimiter to separate over-white-ColorPreview and over-black-ColorPreview.
    /// </summary>
    private const char ColorPreviewWhiteBlackDelimiterChar = ';';

    /// <summary>
    /// Delimiter to separate over-white-ColorPreview and over-black-ColorPreview (as string).
    /// </summary>
    private const string ColorPreviewWhiteBlackDelimiter = ";";

    /// <summary>
    /// Delimiter to separate over-white-ColorPreview and over-black-ColorPreview.
    /// </summary>
    private const char ColorPreviewWhiteBlackForIngredientDelimiterChar = ',';

    /// <summary>
    /// Delimiter to separate over-white-ColorPreview and over-black-ColorPreview (as string).
    /// </summary>
    private const string ColorPreviewWhiteBlackForIngredientDelimiter = ",";

    /// <summary>
    /// Delimiter to separate several ColorPreviews when using multi-angle-samples.
    /// </summary>
    private const string ColorPreviewMultiAngleDelimiter = ",";

    /// <summary>
    /// Built once per type with its own calculators, independent of the instance's injected
    /// dependencies.
    /// </summary>
    private static readonly ISolvotiaColorScaleCalculator solvotiaColorScaleCalculator = new SolvotiaColorScaleCalculator(new CieCoordinateCalculator(), new DeltaECalculator());
    private static readonly ILightFactory LightFactory = new LightFactory();

    /// <summary>
    /// Standard RGB calculation matrix according to iec 61966-2-1.
    /// </summary>
    private static readonly double[][] sRGBMatrixInverse =
    [
        [+3.2404542, -1.5371385, -0.4985314],
        [-0.9692660, +1.8760108, +0.0415560],
        [+0.0556434, -0.2040259, +1.0572252],
    ];

    /// <summary>
    /// Adobe RGB calculation matrix.
    /// </summary>
    private static readonly double[][] AdobeRgbMatrixInverse =
    [
        [+2.0413690, -0.5649464, -0.3446944],
        [-0.9692660, +1.8760108, +0.0415560],
        [+0.0134474, -0.1183897, +1.0154096],
    ];

    /// <summary>
    /// Beta RGB calculation matrix.
    /// </summary>
    private static readonly double[][] BetaRgbMatrixInverse =
    [
        // temporary (copy of ADOBE)
        [+2.0413690, -0.5649464, -0.3446944],
        [-0.9692660, +1.8760108, +0.0415560],
        [+0.0134474, -0.1183897, +1.0154096],
    ];

    /// <summary>
    /// Whitepoint of illuminant D65 with 2° observer.
    /// </summary>
    private static readonly IColorCoordXYZxy D652Whitepoint = XYZxyFromXYZ(new CieCoordinateCalculator().GetWhitePoint(IlluminantObserver.D65Two));

    /// <summary>
    /// Whitepoint of illuminant D50 with 2° observer.
    /// </summary>
    private static readonly IColorCoordXYZxy D502Whitepoint = XYZxyFromXYZ(new CieCoordinateCalculator().GetWhitePoint(IlluminantObserver.D50Two));

    // Calculation matrices for converting xyz to LMS
    private static readonly double[][] M =
    [
        [0.7328, 0.4296, -0.1624],
        [-0.7036, 1.6975, 0.0061],
        [0.0030, 0.0136, 0.9834]
    ];

    /// <summary>
    /// Applied after M to return from LMS to XYZ, which makes it the inverse counterpart used in
    /// FullChromaticAdaption.
    /// </summary>
    private static readonly double[][] M1 =
    [
        [1.096124, -0.278869, 0.182745],
        [0.454369, 0.473533, 0.072098],
        [-0.009628, -0.005698, 1.015326]
    ];

    public static readonly StdIlluminant[] IlluminantsForWhichWhitenessCieIsDefined = [StdIlluminant.D65, StdIlluminant.D50, StdIlluminant.C];

    public static readonly TechnicalNorm[] NormsConformedByWhitenessCie =
    [
        TechnicalNorm.Cie15Rev2004,
        TechnicalNorm.AstmE313Rev96,
        TechnicalNorm.AstmE313Rev05,
    ];

    public static readonly TechnicalNorm[] NormsConformedByWhitenessBerger =
    [
        TechnicalNorm.ABerger1959,
    ];

    public static readonly TechnicalNorm[] NormsConformedByYellownessAstm1925Rev70 =
    [
        TechnicalNorm.AstmD1925Rev70,
        TechnicalNorm.AstmD1925Rev73,
    ];

    public static readonly TechnicalNorm[] NormsConformedByYellownessAstmE313Rev73 =
    [
        TechnicalNorm.AstmE313Rev73,
    ];

    public static readonly TechnicalNorm[] NormsConformedByYellownessAstmE313Rev96 =
    [
        TechnicalNorm.AstmE313Rev96,
        TechnicalNorm.AstmE313Rev05,
        TechnicalNorm.AstmE313Rev15,
    ];

    public static readonly TechnicalNorm[] NormsConformedByJetnessMyDin55979Rev1989 =
    [
        TechnicalNorm.Din55979Rev1989,
    ];

    public ColorCoordinateCalculator(ISpectrumHelper spectrumHelper, ICieCoordinateCalculator cieCoordinateCalculator, ICieCoordinateCalculatorLegacy cieCoordinateCalculatorLegacy)
    {
        this.spectrumHelper = spectrumHelper;
        this.cieCoordinateCalculator = cieCoordinateCalculator;
        this.cieCoordinateCalculatorLegacy = cieCoordinateCalculatorLegacy;
    }

    #region IColorCoordinateCalculator Implementation

    string IColorCoordinateCalculator.GetHtmlHexadecimalColor(int r, int g, int b) => GetHtmlHexadecimalColor(r, g, b);

    IColorCoordRGB IColorCoordinateCalculator.GetRGBFromInt(int intRgb) => GetRGBFromInt(intRgb);

    IColorCoordRGB IColorCoordinateCalculator.GetRGBFromString(string colibriColorPreview) => GetRGBFromString(colibriColorPreview);

    IColorCoordinate IColorCoordinateCalculator.ColorCoordFromLabCh(IColorCoordLabCh cieLabCh, ILight light)
        => ColorCoordFromLabCh(cieLabCh, light);

    IColorCoordinate IColorCoordinateCalculator.ColorCoordFromXyz(double x, double y, double z, ILight light)
        => ColorCoordFromXyz(x, y, z, light);

    IColorCoordXYZxy IColorCoordinateCalculator.XYZxyFromSpectrum(double[] spectrum,
        StdIlluminant stdIlluminant,
        StdObserver stdObserver,
        BandpassCorrectedState bandpassCorrected)
        => XYZxyFromSpectrum(spectrum, stdIlluminant, stdObserver, bandpassCorrected);

    IColorCoordLabCh IColorCoordinateCalculator.LabChFromSpectrum(double[] spectrum,
        StdIlluminant stdIlluminant,
        StdObserver stdObserver,
        BandpassCorrectedState bandpassCorrected)
        => LabChFromSpectrum(spectrum, stdIlluminant, stdObserver, bandpassCorrected);

    IColorCoordXYZxy IColorCoordinateCalculator.XYZxyFromSpectrum(double[] spectrum, ILight light)
        => XYZxyFromSpectrum(spectrum, light);

    IColorCoordXYZxy IColorCoordinateCalculator.XYZxyFromXYZ(double cieX, double cieY, double cieZ)
        => XYZxyFromXYZ(cieX, cieY, cieZ);

    IColorCoordXYZxy IColorCoordinateCalculator.XYZxyFromYxy(double cieY, double x, double y)
        => XYZxyFromYxy(cieY, x, y);

    IColorCoordLabCh IColorCoordinateCalculator.LabChFromXYZxy(IColorCoordXYZxy colorCoordXYZxy,
        StdIlluminant stdIlluminant,
        StdObserver stdObserver,
        BandpassCorrectedState bandpassCorrected)
        => LabChFromXYZxy(colorCoordXYZxy, stdIlluminant, stdObserver, bandpassCorrected);

    IColorCoordLabCh IColorCoordinateCalculator.LabChFromLab(double l, double a, double b)
        => LabChFromLab(l, a, b);

    IColorCoordLabCh IColorCoordinateCalculator.LabChFromRGB(int r, int g, int b)
        => LabChFromRGB(r, g, b);

    IColorCoordLabCh IColorCoordinateCalculator.LabChFromLCh(double l, double cieC, double h)
        => LabChFromLCh(l, cieC, h);

    double IColorCoordinateCalculator.GetLowerH(double a, double b)
        => GetLowerH(a, b);

    double IColorCoordinateCalculator.GetC(double a, double b)
        => GetC(a, b);

    double IColorCoordinateCalculator.GetA(double cieC, double cieh)
        => GetA(cieC, cieh);

    double IColorCoordinateCalculator.GetB(double cieC, double cieh)
        => GetB(cieC, cieh);

    IColorCoordXYZxy IColorCoordinateCalculator.XYZxyFromLabCh(IColorCoordLabCh colorCoordLabCh, IColorCoordXYZxy whitePoint)
        => XYZxyFromLabCh(colorCoordLabCh, whitePoint);

    IColorCoordLabCh IColorCoordinateCalculator.LabChFromXYZxy(IColorCoordXYZxy colorCoordXYZxy, IColorCoordXYZxy whitePoint)
        => LabChFromXYZxy(colorCoordXYZxy, whitePoint);

    IColorCoordXYZxy IColorCoordinateCalculator.GetWhitePoint(ILight light)
        => GetWhitePoint(light);

    /// <summary>
    /// These overloads build their white point from a 31-value light. The number of values in a
    /// measured spectrum has no effect on them.
    /// </summary>
    IColorCoordXYZxy IColorCoordinateCalculator.GetWhitePoint(StdIlluminant stdIlluminant, StdObserver stdObserver, BandpassCorrectedState bandpassCorrected)
        => GetWhitePoint(LightFactory.GetInstance(31, stdObserver, stdIlluminant, bandpassCorrected));

    IColorCoordXYZxy IColorCoordinateCalculator.GetWhitePoint(StdIlluminantObserver stdIlluminantObserver, BandpassCorrectedState bandpassCorrected)
        => GetWhitePoint(LightFactory.GetInstance(31, stdIlluminantObserver.Observer, stdIlluminantObserver.Illuminant, bandpassCorrected));

    IColorCoordLabCh IColorCoordinateCalculator.SelreRelChFromXYZxy(IColorCoordXYZxy colorCoordXYZxy,
        IColorCoordXYZxy whitePoint)
        => SelreRelChFromXYZxy(colorCoordXYZxy, whitePoint);

    IColorCoordRGB IColorCoordinateCalculator.StandardRGBFromXYZ(IColorCoordXYZxy colorCoordXYZxy,
        IColorCoordXYZxy whitePoint)
        => StandardRGBFromXYZ(colorCoordXYZxy, whitePoint);

    IColorCoordRGB IColorCoordinateCalculator.BetaRGBFromXYZ(IColorCoordXYZxy colorCoordXYZxy,
        IColorCoordXYZxy whitePoint)
        => BetaRGBFromXYZ(colorCoordXYZxy, whitePoint);

    IColorCoordRGB IColorCoordinateCalculator.AdobeRGBFromXYZ(IColorCoordXYZxy colorCoordXYZxy,
        IColorCoordXYZxy whitePoint)
        => AdobeRGBFromXYZ(colorCoordXYZxy, whitePoint);

    IColorCoordLabCh IColorCoordinateCalculator.DIN99LabChFromCIELabCh(IColorCoordLabCh cieLabCh, double kE99, double kCH99)
        => DIN99LabChFromCIELabCh(cieLabCh, kE99, kCH99);

    IColorCoordinate IColorCoordinateCalculator.ColorCoordFromSpectrum(double[] spectrum, ILight light, bool specularIncluded, BandpassCorrectedState bandpassCorrected)
        => ColorCoordFromSpectrum(spectrum, light, specularIncluded, bandpassCorrected);

    IColorCoordinate IColorCoordinateCalculator.ColorCoordFromXYZxy(IColorCoordXYZxy cieXYZxy, ILight light)
        => ColorCoordFromXYZxy(cieXYZxy, light);

    IColorCoordinate IColorCoordinateCalculator.ColorCoordFromLab(double l, double a, double b, ILight light)
        => ColorCoordFromLab(l, a, b, light);

    IColorCoordinate IColorCoordinateCalculator.ColorCoordFromLab(double l, double a, double b, BandpassCorrectedState bandpassCorrected)
        => ColorCoordFromLab(l, a, b, bandpassCorrected);

    IColorCoordinate IColorCoordinateCalculator.FullChromaticAdaption(IColorCoordLabCh colorCoordinateFrom, ILight lightFrom, ILight lightTo)
        => FullChromaticAdaption(colorCoordinateFrom, lightFrom, lightTo);

    double IColorCoordinateCalculator.DeltaELimitDin6175Part1(StdObserver stdObserver, StdIlluminant stdIlluminant, IColorCoordXYZxy xy)
        => DeltaELimitDin6175Part1(stdObserver, stdIlluminant, xy);

    double IColorCoordinateCalculator.Whiteness(StdIlluminant stdIlluminant,
        StdObserver stdObserver,
        IColorCoordXYZxy colorCoordXYZxy,
        IColorCoordXYZxy whitePoint,
        TechnicalNorm targetNorm,
        out TechnicalNorm[] conformedNorms)
        => Whiteness(stdIlluminant, stdObserver, colorCoordXYZxy, whitePoint, targetNorm, out conformedNorms);

    double IColorCoordinateCalculator.WhitenessBerger(StdIlluminant stdIlluminant,
        StdObserver stdObserver,
        IColorCoordXYZxy colorCoordXYZxy)
        => WhitenessBerger(stdIlluminant, stdObserver, colorCoordXYZxy);

    double IColorCoordinateCalculator.Yellowness(StdObserver stdObserver,
        StdIlluminant stdIlluminant,
        IColorCoordXYZxy colorCoordXYZxy,
        TechnicalNorm targetNorm,
        out TechnicalNorm[] conformedNorms)
        => Yellowness(stdObserver, stdIlluminant, colorCoordXYZxy, targetNorm, out conformedNorms);

    double IColorCoordinateCalculator.YellownessAstm1925Rev70(StdIlluminant stdIlluminant,
        IColorCoordXYZxy colorCoordXYZxy)
        => YellownessAstm1925Rev70(stdIlluminant, colorCoordXYZxy);

    double IColorCoordinateCalculator.YellownessAstmE313Rev73(StdIlluminant stdIlluminant,
        IColorCoordXYZxy colorCoordXYZxy)
        => YellownessAstmE313Rev73(stdIlluminant, colorCoordXYZxy);

    double IColorCoordinateCalculator.YellownessAstmE313Rev96(StdObserver stdObserver,
        StdIlluminant stdIlluminant,
        IColorCoordXYZxy colorCoordXYZxy)
        => YellownessAstmE313Rev96(stdObserver, stdIlluminant, colorCoordXYZxy);

    int IColorCoordinateCalculator.GetIntRGB(IColorCoordRGB colorCoordRgb)
        => GetIntRGB(colorCoordRgb);

    string IColorCoordinateCalculator.GetHtmlHexadecimalColor(int rgb)
        => GetHtmlHexadecimalColor(rgb);

    IColorCoordXYZxy IColorCoordinateCalculator.FullChromaticAdaption(IColorCoordXYZxy colorCoordinateFrom, IColorCoordXYZxy whitePointFrom, IColorCoordXYZxy whitePointTo)
        => FullChromaticAdaption(colorCoordinateFrom, whitePointFrom, whitePointTo);
    
    #endregion

    #region static methods

    /// <summary>
    /// Calculates the integer RGB value from an per channel given value.
    /// </summary>
    /// <returns>The RGB value in one integer.</returns>
    public static int GetIntRGB(IColorCoordRGB colorCoordRgb)
        => GetIntRGB(colorCoordRgb.R, colorCoordRgb.G, colorCoordRgb.B);

    /// <summary>
    /// Calculates the integer RGB value from an per channel given value.
    /// </summary>
    /// <param name="r">The red value.</param>
    /// <param name="g">The green value.</param>
    /// <param name="b">The blue value.</param>
    /// <returns>The RGB value in one integer.</returns>
    public static int GetIntRGB(int r, int g, int b)
    {
        // substitute red, green and blue values by bitwise masking
        r &= 255;
        g &= 255;
        b &= 255;
        // alpha
        int rgb = (((255 << 8) + r << 8) + g << 8) + b;
        return rgb;
    }

    /// <summary>
    /// Calculates the integer RGB value from an per channel given value.
    /// </summary>
    /// <param name="r">The red value.</param>
    /// <param name="g">The green value.</param>
    /// <param name="b">The blue value.</param>
    /// <returns>The RGB value in one integer.</returns>
    int IColorCoordinateCalculator.GetIntRGB(int r, int g, int b)
        => GetIntRGB(r, g, b);

    /// <summary>
    /// Round-trips through the packed form, so channels come back masked to 0..255 and flagged as
    /// inside the gamut.
    /// </summary>
    public IColorCoordRGB GetRgb(int r, int g, int b) => GetRGBFromInt(GetIntRGB(r, g, b));

    /// <summary>
    /// Calculates the RGB value from integer.
    /// </summary>
    /// <param name="intRgb">The integer RGB value.</param>
    /// <returns>The RGB values as a separate color channel array (beginning with the red channel).</returns>
    public IColorCoordRGB GetRGBFromInt(int intRgb)
    {
        // substitute red, green and blue above green by bitwise masking
        int r = intRgb >> 16 & 255;
        int g = intRgb >> 8 & 255;
        int b = intRgb & 255;
        return new ColorCoordRGB(r, g, b, false);
    }

    /// <summary>
    /// Calculates the single RGB value from a delimited <see cref="string"/>.
    /// </summary>
    /// <param name="colibriColorPreview">The delimited color preview values <see cref="string"/>.</param>
    /// <returns>The RGB values as a separate color channel array (beginning with the red channel).</returns>
    public IColorCoordRGB GetRGBFromString(string colibriColorPreview)
    {
        ColorCoordRGB Empty() => new ColorCoordRGB(0, 0, 0, false);

        if (string.IsNullOrWhiteSpace(colibriColorPreview))
        {
            return Empty();
        }

        // The leading integer ends at whichever white/black delimiter comes first. Example:
        // "-16711165;-16777216;" parses to -16711165, which gives R=1, G=2, B=3.
        int delimiterIndex = colibriColorPreview.IndexOf(ColorPreviewWhiteBlackDelimiterChar);
        int delimiterIndexWhiteBlackForIngr = colibriColorPreview.IndexOf(ColorPreviewWhiteBlackForIngredientDelimiterChar);

        int position;
        // A delimiter at index 0 counts as absent in the first two branches. The fallback takes
        // the smaller index, which is -1 whenever either delimiter is missing. So a string without
        // any delimiter, or one starting with a delimiter, always gives black (0, 0, 0).
        if (delimiterIndex < 0 && delimiterIndexWhiteBlackForIngr > 0)
            position = delimiterIndexWhiteBlackForIngr;
        else if (delimiterIndexWhiteBlackForIngr < 0 && delimiterIndex > 0)
            position = delimiterIndex;
        else position = (delimiterIndex < delimiterIndexWhiteBlackForIngr) ? delimiterIndex : delimiterIndexWhiteBlackForIngr;

        // Position 0 means nothing precedes the delimiter, and -1 means no delimiter was found.
        // Both return black rather than throwing.
        if (position < 1)
        {
            return Empty();
        }

        string beforeNonDelimiterValue = colibriColorPreview.Length < position ? "" : colibriColorPreview.Substring(0, position);
        // A non-numeric head returns black instead of throwing, so malformed previews quietly show
        // as black.
        if (!int.TryParse(beforeNonDelimiterValue, out var intValue))
        {
            return Empty();
        }
        return GetRGBFromInt(intValue);
    }

    public static string GetHtmlHexadecimalColor(int r, int g, int b)
    {
        // substitute red, green and blue above green by bitwise masking
        r &= 255;
        g &= 255;
        b &= 255;

        // No alpha byte, so the value fits in six hex digits. Example: (255, 128, 0) gives
        // "#FF8000".
        int rgb = (r << 16) + (g << 8) + b; // combinedColorPreview to hex string

        return "#" + rgb.ToString("X6");
    }

    public static string GetHtmlHexadecimalColor(int rgb)
    {
        // substitute above green by bitwise masking
        rgb &= 16777215;

        return "#" + rgb.ToString("X6");
    }

    /// <summary>
    /// Calculates the CIE coordinates from a transmission/reflection spectrum and several calculated data.
    /// </summary>
    /// <param name="spectrum">The spectrum values</param>
    /// <param name="stdIlluminant">The illuminant</param>
    /// <param name="stdObserver">The observer</param>
    /// <param name="bandpassCorrected">The bandpassCorrected calculation mode</param>
    /// <returns>The computed CieLabCh coordinate values.</returns>
    public static IColorCoordLabCh LabChFromSpectrum(double[] spectrum,
        StdIlluminant stdIlluminant,
        StdObserver stdObserver,
        BandpassCorrectedState bandpassCorrected)
    {
        IColorCoordXYZxy cieXYZxy = XYZxyFromSpectrum(spectrum, stdIlluminant, stdObserver, bandpassCorrected);

        return LabChFromXYZxy(cieXYZxy, stdIlluminant, stdObserver, bandpassCorrected);
    }

    /// <summary>
    /// CIE LabCh from spectrum-values.
    /// </summary>
    /// <param name="spectrum">The spectrum-values to compute LabCh from-</param>
    /// <param name="light">The light to compute with.</param>
    /// <returns>The LabCh coordinate values.</returns>
    public static IColorCoordLabCh LabChFromSpectrum(double[] spectrum, ILight light)
    {
        IColorCoordXYZxy cieXYZxy = XYZxyFromSpectrum(spectrum, light);
        return LabChFromXYZxy(cieXYZxy, light);
    }

    public IList<IColorCoordLabCh> LabChValuesFromJobMeasurment(JobMeasurement measurement, 
                                                                StdIlluminant stdIlluminant,
                                                                StdObserver stdObserver)
        => LabChValuesFromJobMeasurment(measurement.GetDataAs<AbstractJobMeasurementData>(), stdIlluminant, stdObserver);

    public IList<IColorCoordLabCh> LabChValuesFromJobMeasurment(AbstractJobMeasurementData measurement,
                                                                StdIlluminant stdIlluminant,
                                                                StdObserver stdObserver)
    {
        List<IColorCoordLabCh> labChValues = [];
        // One LabCh per spectrum, in the order GetSpectra returns them, all computed with the
        // measurement's bandpass state.
        foreach (var spectrum in measurement.GetSpectra())
        {
            labChValues.Add(LabChFromSpectrum(spectrum, stdIlluminant, stdObserver,
                measurement.BandpassCorrectedState.ConvertToSpectrometer()));
        }
        return labChValues;
    }

    /// <summary>
    /// Converts spectralvalues to XYZxy color coordinates.
    /// </summary>
    /// <param name="spectrum">The spectralvalues to compute CIE XYZxy coordinates from.</param>
    /// <param name="stdIlluminant">The illuminant.</param>
    /// <param name="stdObserver">The observer.</param>
    /// <param name="bandpassCorrected">The bandpassCorrected calculation mode.</param>
    /// <returns>The computed XYZxy-coordinates.</returns>
    /// <exception cref="ApplicationException">Illegal numbers of spectralvalues in <i>double[]</i>.</exception>
    public static IColorCoordXYZxy XYZxyFromSpectrum(double[] spectrum,
        StdIlluminant stdIlluminant,
        StdObserver stdObserver,
        BandpassCorrectedState bandpassCorrected)
    {
        ArgumentNullException.ThrowIfNull(stdIlluminant);
        ArgumentNullException.ThrowIfNull(stdObserver);
        ArgumentNullException.ThrowIfNull(spectrum);

        // illuminant and observer
        int nValues = spectrum.Length;
        // The spectrum length selects the wavelength format of the light. Lengths without a
        // supported SpectrumFormat throw ApplicationException.
        if(!IsValidSpectrumLength(nValues))
        {
            throw new ApplicationException($"Not supported spectrum format, number of values: {nValues}.");
        }
        // The light is created per call from the spectrum length, so spectra of different lengths
        // can be mixed.
        ILight light = LightFactory.GetInstance(nValues, stdObserver, stdIlluminant, bandpassCorrected);

        return XYZxyFromSpectrum(spectrum, light);
    }

    private static bool IsValidSpectrumLength(int n) => SpectrumFormat.GetSpectrumFormatByValuesCount(n)?.IsColibriSupported ?? false;

    /// <summary>
    /// Converts spectralvalues to XYZxy color coordinates.
    /// </summary>
    /// <param name="spectrum">The spectralvalues to compute CIE XYZxy coordinates from.</param>
    /// <param name="light">The ILight instance to compute the XYZ-values.</param>
    /// <returns>The computed XYZxy-coordinates.</returns>
    public static IColorCoordXYZxy XYZxyFromSpectrum(double[] spectrum, ILight light)
    {
        Check.ArgumentNullCheck(spectrum, "spectrum", nameof(XYZxyFromSpectrum));
        Check.ArgumentNullCheck(light, "light", nameof(XYZxyFromSpectrum));

        // compute XYZ color coords
        var xyzValues = new double[3];
        Farbe.CIE_XYZ(spectrum, light, xyzValues);

        return XYZxyFromXYZ(xyzValues[0], xyzValues[1], xyzValues[2]);
    }

    /// <summary>
    /// Converts a XYZxy-DTO to a coordinates-object.
    /// </summary>
    /// <param name="dto">The DTO to convert.</param>
    /// <returns>The coordinates-object.</returns>
    public static IColorCoordXYZxy XYZxyFromXYZ(XYZxyDto dto)
    {
        return new ColorCoordXYZxy(dto.X, dto.Y, dto.Z, dto.x, dto.y);
    }

    /// <summary>
    /// Converts tristimulus values to XYZxy color coordinates.
    /// </summary>
    /// <param name="cieX">CIE X-Value to convert to color-coordinate.</param>
    /// <param name="cieY">CIE Y-Value to convert to color-coordinate.</param>
    /// <param name="cieZ">CIE Z-Value to convert to color-coordinate.</param>
    /// <returns>The computed XYZxy-coordinates.</returns>
    public static IColorCoordXYZxy XYZxyFromXYZ(double cieX, double cieY, double cieZ)
    {
        // compute xy from X1Y1Z1
        double xyz = cieX + cieY + cieZ;
        // A zero sum (black or empty XYZ) gives chromaticity 0/0 instead of NaN. Example: X=41.24,
        // Y=21.26, Z=1.93 sum to 64.43, giving x≈0.640 and y≈0.330.
        double f = xyz.Equals(0) ? 0 : 1 / xyz;
        double cieLocalX = cieX * f;
        double cieLocalY = cieY * f;

        return new ColorCoordXYZxy(cieX, cieY, cieZ, cieLocalX, cieLocalY);
    }

    /// <summary>
    /// Converts Cie-Yxy to TristimulusXYZ-Values.
    /// </summary>
    /// <param name="cieY">The 'Y'-value.</param>
    /// <param name="x">The 'x'-value.</param>
    /// <param name="y">The 'y'-value.</param>
    /// <returns>The XYZxy-color-coordinate.</returns>
    public static IColorCoordXYZxy XYZxyFromYxy(double cieY, double x, double y)
    {
        // The chromaticity y is the divisor here, so y must be non-zero. Example: Y=50, x=0.3,
        // y=0.3 gives X=50.
        double cieX = cieY / y * x;
        double cieZ = 1 - x - y;
        // Z is clamped to 0 when 1-x-y is not positive. Example: the same Y=50, x=0.3, y=0.3 gives
        // Z=50/0.3·0.4≈66.67.
        cieZ = FloatingPointExtensions.GreaterThan(cieZ, 0) ? cieY / y * cieZ : 0;

        return new ColorCoordXYZxy(cieX, cieY, cieZ, x, y);
    }

    /// <summary>
    /// Converts tristimulus values into CIE L*a*b*C*h color coordinates.
    /// </summary>
    /// <param name="colorCoordXYZxy">Color-coordinate XYZxy to convert.</param>
    /// <param name="stdIlluminant">The illuminant.</param>
    /// <param name="stdObserver">The observer.</param>
    /// <param name="bandpassCorrected">The bandpassCorrected calculation mode.</param>
    /// <returns>The computed L*a*b*C*h-color coordinates.</returns>
    public static IColorCoordLabCh LabChFromXYZxy(IColorCoordXYZxy colorCoordXYZxy,
        StdIlluminant stdIlluminant,
        StdObserver stdObserver,
        BandpassCorrectedState bandpassCorrected)
    {
        // A fixed 31-value light is used only for its white point, so XYZ from any spectrum length
        // can be converted.
        ILight myLight = LightFactory.GetInstance(31, stdObserver, stdIlluminant, bandpassCorrected);
        return LabChFromXYZxy(colorCoordXYZxy, myLight);
    }

    public static IColorCoordLabCh LabChFromXYZxy(IColorCoordXYZxy colorCoordXYZxy, ILight myLight)
    {
        // calculate L*a*b*
        double[] labValues = colorCoordXYZxy.GetXyzArray();

        Farbe.XYZtoLab(labValues, myLight);

        // calculate L*C*H
        double[] lchValues =
        {
            labValues[0],
            labValues[1],
            labValues[2]
        };
        Farbe.LabtoLCh(lchValues);

        //return coordinates
        return new ColorCoordLabCh(labValues[0], labValues[1], labValues[2], lchValues[1], lchValues[2]);
    }

    /// <summary>
    /// Converts CIEL*a*b*-values to another color coordinates.
    /// </summary>
    /// <param name="l">The 'L*'-value.</param>
    /// <param name="a">The 'a*'-value.</param>
    /// <param name="b">The 'b*'-value.</param>
    /// <returns>The L*a*b*C*h-color-coordinate.</returns>
    public static IColorCoordLabCh LabChFromLab(double l, double a, double b)
    {
        return new ColorCoordLabCh(l, a, b, GetC(a, b), GetLowerH(a, b));
    }

    public IColorCoordLabCh LabChFromRGB(int r, int g, int b)
    {
        CieCoordinatesDto cieCoordinates = cieCoordinateCalculatorLegacy.CalculateFromRgb(r, g, b);

        return LabChFromLab(cieCoordinates.L, cieCoordinates.a, cieCoordinates.b);
    }

    /// <summary>
    /// Converts CIE l*C*h-color-coordinates to L*a*b* color-coordinate-values.
    /// </summary>
    /// <param name="l">The 'L'-value</param>
    /// <param name="cieC">The 'C*'-color-coordinate.</param>
    /// <param name="h">The 'h°'-angle.</param>
    /// <returns>L*a*b*-values.</returns>
    public static IColorCoordLabCh LabChFromLCh(double l, double cieC, double h)
    {
        double a = GetA(cieC, h);
        double b = GetB(cieC, h);

        return new ColorCoordLabCh(l, a, b, cieC, h);
    }

    /// <summary>
    /// Calculates the color tone angle in range {0..360} degrees.
    /// </summary>
    /// <param name="a">The 'a*'-value.</param>
    /// <param name="b">The 'b*'-value.</param>
    /// <returns>The color tone angle in range {0..360} degrees.</returns>
    public static double GetLowerH(double a, double b)
        => MakeHuePositive(RadianToDegree * Math.Atan2(b, a));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static double MakeHuePositive(double hue)
    {
        // A single shift is enough only because the input already lies within one turn of the
        // range. Larger angles are not folded further.
        return
            FloatingPointExtensions.LessThan(hue, 0) ? hue + 360 :
            FloatingPointExtensions.GreaterOrEqual(hue, 360) ? hue - 360 : hue;
    }

    /// <summary>
    /// Calculates the chroma from given values.
    /// </summary>
    /// <param name="a">The 'a*'-value.</param>
    /// <param name="b">The 'b*'-value.</param>
    /// <returns>The 'C*'-value.</returns>
    public static double GetC(double a, double b) => Math.Sqrt(a * a + b * b);

    /// <summary>
    /// Calculates chroma and color-tone-angle from given values.
    /// </summary>
    /// <param name="cieC">The 'C*'-value.</param>
    /// <param name="cieh">The 'h°'-value.</param>
    /// <returns>The 'a*'-value.</returns>
    public static double GetA(double cieC, double cieh) => cieC * Math.Cos(cieh * DegreeToRadian);

    /// <summary>
    /// Calculates chroma and color-tone-angle from given values.
    /// </summary>
    /// <param name="cieC">The 'C*'-value.</param>
    /// <param name="cieh">The 'h°'-value.</param>
    /// <returns>The 'b*'-value.</returns>
    public static double GetB(double cieC, double cieh) => cieC * Math.Sin(cieh * DegreeToRadian);

    /// <summary>
    /// Calculates XYZxy from given LabCh and whitepoint.
    /// </summary>
    /// <param name="colorCoordLabCh">The color coordinate 'LabCh' to convert.</param>
    /// <param name="whitePoint">The whitepoint to use for conversion.</param>
    /// <returns>XYZxy-color coordinate.</returns>
    public static IColorCoordXYZxy XYZxyFromLabCh(IColorCoordLabCh colorCoordLabCh, IColorCoordXYZxy whitePoint)
    {
        // Inverse of the CIE Lab companding. The three f values are expanded back to ratios and
        // scaled by the white point. Example: L=100 with a=b=0 gives back the white point itself.
        double fy = (colorCoordLabCh.L + 16) / 116d;
        double yRatio = ReverseTransformation(fy);
        double xRatio = ReverseTransformation(colorCoordLabCh.a / 500d + fy);
        double zRatio = ReverseTransformation(fy - colorCoordLabCh.b / 200d);
        double xValue = xRatio * whitePoint.X;
        double yValue = yRatio * whitePoint.Y;
        double zValue = zRatio * whitePoint.Z;

        return XYZxyFromXYZ(xValue, yValue, zValue);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static double ReverseTransformation(double value)
    {
        // Cubic above the break point, linear below it, so that colours very close to black invert
        // without a cube root of small numbers.
        return FloatingPointExtensions.GreaterThan(value, 0.20689655172413793) ? Math.Pow(value, 3) : (value - 0.13793103448275862) * 0.12841854934601665;// 108 / 841 
    }

    /// <summary>
    /// Calculates XYZxy from given LabCh and whitepoint.
    /// </summary>
    /// <param name="colorCoordXYZxy">The color coordinate 'XYZxy' to convert.</param>
    /// <param name="whitePoint">The whitepoint to use for conversion.</param>
    /// <returns>LabCh-color coordinate.</returns>
    public static IColorCoordLabCh LabChFromXYZxy(IColorCoordXYZxy colorCoordXYZxy, IColorCoordXYZxy whitePoint)
    {
        // Each tristimulus value is divided by the matching white point value, so a zero white
        // point component would give infinity or NaN.
        double xRatio = colorCoordXYZxy.X / whitePoint.X;
        double yRatio = colorCoordXYZxy.Y / whitePoint.Y;
        double zRatio = colorCoordXYZxy.Z / whitePoint.Z;
        double cieL = 116 * ForwardTransformation(yRatio) - 16.0;
        double cieA = 500.0 * (ForwardTransformation(xRatio) - ForwardTransformation(yRatio));
        double cieB = 200.0 * (ForwardTransformation(yRatio) - ForwardTransformation(zRatio));

        return LabChFromLab(cieL, cieA, cieB);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static double ForwardTransformation(double value)
    {
        // The linear branch adds 16/116 so that both branches produce values on the same f scale
        // that L = 116·f - 16 expects. Example: a ratio of 1 gives f=1 and L=100.
        return FloatingPointExtensions.GreaterThan(value, 0.008856451679035631) ? Math.Pow(value, 0.3333333333333333) : 7.787037037037037 * value + (16 / 116d);
    }

    /// <summary>
    /// Constructs a ColorCoordXYZxy object.
    /// </summary>
    public static IColorCoordXYZxy GetWhitePoint(ILight light)
    {
        // Norm holds the white point tristimulus values X, Y, Z, in that order.
        double xValue = light.Norm[0];
        double yValue = light.Norm[1];
        double zValue = light.Norm[2];

        return XYZxyFromXYZ(xValue, yValue, zValue);
    }

    public IColorCoordXYZxy GetWhitePoint(IlluminantObserver illuminantObserver)
    {
        XYZxyDto whitePoint = GetWhitePointInternal(illuminantObserver);

        return new ColorCoordXYZxy(whitePoint.X, whitePoint.Y, whitePoint.Z, whitePoint.x, whitePoint.y);
    }

    private XYZxyDto GetWhitePointInternal(IlluminantObserver illObs)
    {
        ArgumentNullException.ThrowIfNull(illObs);

        return cieCoordinateCalculator.GetWhitePoint(illObs);
    }

    /// <summary>
    /// SelreRelChFromXYZxy
    /// </summary>
    public static IColorCoordLabCh SelreRelChFromXYZxy(IColorCoordXYZxy colorCoordXYZxy, IColorCoordXYZxy whitePoint)
    {
        double xn = whitePoint.X;
        double yn = whitePoint.Y;
        double zn = whitePoint.Z;

        // Hunter a and b scale with the white point. The fixed divisors set ka=175 and kb=70 when
        // X and Z equal those reference values.
        double ka = 175 * Math.Sqrt(xn / 98.074);
        double kb = 70 * Math.Sqrt(zn / 118.232);

        // Y must be positive, because y100 divides a and b. Y equal to a quarter of Yn gives L=50.
        double y100 = Math.Sqrt(colorCoordXYZxy.Y / yn);

        double hunterL = 100 * y100;
        double hunterA = ka * (colorCoordXYZxy.X / xn - colorCoordXYZxy.Y / yn) / y100;
        double hunterB = kb * (colorCoordXYZxy.Y / yn - colorCoordXYZxy.Z / zn) / y100;

        return LabChFromLab(hunterL, hunterA, hunterB);
    }

    /// <summary>
    /// Converts X,Y,Z-Coordinates to Standard-RGB-Values.
    /// </summary>
    /// <param name="colorCoordXYZxy">The X,Y,Z-coordinate to convert.</param>
    /// <param name="whitePoint">The according 'normed' whitepoint (.</param>
    /// <returns>The standard-RGB-value.</returns>
    public static IColorCoordRGB StandardRGBFromXYZ(IColorCoordXYZxy colorCoordXYZxy, IColorCoordXYZxy whitePoint)
    {
        Check.ArgumentNullCheck(colorCoordXYZxy, "colorCoordXYZxy", nameof(StandardRGBFromXYZ));
        Check.ArgumentNullCheck(whitePoint, "whitePoint", nameof(StandardRGBFromXYZ));

        bool outofrgbgamut = false;

        // adapt to the D65 whitepoint of sRGB
        if (FloatingPointExtensions.NotEqual(D652Whitepoint.x, whitePoint.x) ||
            FloatingPointExtensions.NotEqual(D652Whitepoint.y, whitePoint.y))
        {
            colorCoordXYZxy = FullChromaticAdaption(colorCoordXYZxy, whitePoint, D652Whitepoint);
        }

        // XYZ to RGB
        double[] tristimulusValue = colorCoordXYZxy.GetXyzArray().Times(0.01);
        double[] rgb = LinAl.Times(sRGBMatrixInverse, tristimulusValue);

        double[] standardRgb = new double[3];
        for (int k = 0; k < 3; k++)
        {
            // Piecewise sRGB transfer: linear near black, then the 1/2.4 power curve. Negative
            // linear values always fall into the linear branch, which keeps Math.Pow away from
            // negative bases.
            if (FloatingPointExtensions.LessOrEqual(rgb[k], 0.0031308))
            {
                standardRgb[k] = (12.92 * rgb[k]);
            }
            else
            {
                standardRgb[k] = (1.055 * Math.Pow(rgb[k], 0.4166666666666667) - 0.055);
            }

            // The out-of-gamut flag is set before clamping, so callers can tell a clipped colour
            // from an exact one. NaN is flagged as well.
            if (standardRgb[k] < 0 || standardRgb[k] > 1 || double.IsNaN(standardRgb[k]))
            {
                outofrgbgamut = true;
            }

            // Clamps to 0..1 so the rounded channels stay within 0..255.
            standardRgb[k] = Math.Max(0, Math.Min(1, standardRgb[k]));
        }

        // Scales to 8-bit channels. Example: 0.5 becomes 127.5, which rounds to 128 under banker's
        // rounding.
        LinAl.TimesInPlace(standardRgb, 255);
        int r = (int)Math.Round(standardRgb[0]); // r
        int g = (int)Math.Round(standardRgb[1]); // g
        int b = (int)Math.Round(standardRgb[2]); // b

        return new ColorCoordRGB(r, g, b, outofrgbgamut);
    }

    /// <summary>
    /// Converts XYZ to Beta-RGB
    /// </summary>
    /// <param name="colorCoordXYZxy">The color coordinate 'XYZxy' to convert.</param>
    /// <param name="whitePoint">The whitepoint to use for conversion.</param>
    /// <returns>RGB-color coordinate.</returns>
    public static IColorCoordRGB BetaRGBFromXYZ(IColorCoordXYZxy colorCoordXYZxy,
        IColorCoordXYZxy whitePoint) =>
        RGBFromXYZ(colorCoordXYZxy, whitePoint, BetaRgbMatrixInverse, D502Whitepoint);

    /// <summary>
    /// Converts XYZ to Adobe-RGB 1998
    /// </summary>
    /// <param name="colorCoordXYZxy">The color coordinate 'XYZxy' to convert.</param>
    /// <param name="whitePoint">The whitepoint to use for conversion.</param>
    /// <returns>RGB-color coordinate.</returns>
    public static IColorCoordRGB AdobeRGBFromXYZ(IColorCoordXYZxy colorCoordXYZxy,
        IColorCoordXYZxy whitePoint) =>
        RGBFromXYZ(colorCoordXYZxy, whitePoint, AdobeRgbMatrixInverse, D652Whitepoint);

    /// <summary>
    /// Converts XYZ to gamma-corrected RGB.
    /// </summary>
    /// <param name="colorCoordXYZxy">The color coordinate 'XYZxy' to convert.</param>
    /// <param name="colorWhitePoint">Color whitepoint for conversion.</param>
    /// <param name="rgbMatrixInverse">The inverse RGB calculation matrix to take.</param>
    /// <param name="rgbMatrixWhitePoint">Whitepoint of inverse RGB calculation matrix.</param>
    /// <param name="clipRgbGamut">If true, the RGB values will be clipped to range {0..1}.</param>
    /// <returns>RGB-color coordinate.</returns>
    public static IColorCoordRGB RGBFromXYZ(IColorCoordXYZxy colorCoordXYZxy,
        IColorCoordXYZxy colorWhitePoint,
        double[][] rgbMatrixInverse,
        IColorCoordXYZxy rgbMatrixWhitePoint,
        bool clipRgbGamut = true)
    {
        bool outofrgbgamut = false;

        // As in StandardRGBFromXYZ, the colour is adapted only when the chromaticities differ from
        // the matrix's white point. Beta RGB passes D50 here and Adobe RGB passes D65.
        if (FloatingPointExtensions.NotEqual(rgbMatrixWhitePoint.x, colorWhitePoint.x) ||
            FloatingPointExtensions.NotEqual(rgbMatrixWhitePoint.y, colorWhitePoint.y))
        {
            colorCoordXYZxy = FullChromaticAdaption(colorCoordXYZxy, colorWhitePoint, rgbMatrixWhitePoint);
        }

        // XYZ to RGB
        double[] tristimulusValue = colorCoordXYZxy.GetXyzArray().Times(0.01);
        double[] rgb = LinAl.Times(rgbMatrixInverse, tristimulusValue);

        double[] standardRgb = new double[3];
        for (int k = 0; k < 3; k++)
        {
            if (FloatingPointExtensions.LessOrEqual(rgb[k], 0.0031308))
            {
                standardRgb[k] = 12.92 * rgb[k];
            }
            else
            {
                standardRgb[k] = 1.055 * Math.Pow(rgb[k], 0.4166666666666667) - 0.055;
            }

            // Unlike StandardRGBFromXYZ, NaN does not set the flag. With clipRgbGamut false,
            // channel values can fall below 0 or exceed 255.
            if (standardRgb[k] < 0 || standardRgb[k] > 1)
            {
                outofrgbgamut = true;
                if (clipRgbGamut)
                {
                    standardRgb[k] = Math.Max(0, Math.Min(1, standardRgb[k]));
                }
            }
        }

        LinAl.TimesInPlace(standardRgb, 255);
        int r = (int)Math.Round(standardRgb[0]); // r
        int g = (int)Math.Round(standardRgb[1]); // g
        int b = (int)Math.Round(standardRgb[2]); // b

        return new ColorCoordRGB(r, g, b, outofrgbgamut);
    }

    /// <summary>
    /// Converts CIE L*a*b* to DIN99 L*a*b* according to DIN 6176.
    /// </summary>
    /// <param name="cieLabCh">The CieLabCh to convert.</param>
    /// <param name="kE99">The kE value (also -> DIN 6176)</param>
    /// <param name="kCH99">The kCh value (also -> DIN 6176)</param>
    /// <returns>)The converted DIN 99 L*a*b* color coordinate.</returns>
    public static IColorCoordLabCh DIN99LabChFromCIELabCh(IColorCoordLabCh cieLabCh, double kE99, double kCH99)
    {
        const double radiantAngle = 16 * DegreeToRadian;
        const double k = 0.7;

        //get the values
        double cieL = cieLabCh.L;
        double cieA = cieLabCh.a;
        double cieB = cieLabCh.b;

        //compute
        double f = Math.Cos(radiantAngle) * cieA + Math.Sin(radiantAngle) * cieB;
        double g = k * (-Math.Sin(radiantAngle) * cieA + Math.Cos(radiantAngle) * cieB);

        double cieC = Math.Sqrt(f * f + g * g);
        double h = Math.Atan2(g, f);

        // kCH99 and kE99 both divide chroma, while L99 is multiplied by kE99, as the DIN 6176
        // parameters require. Both must be non-zero.
        double c99 = Math.Log(1 + 0.045 * cieC) / (0.045 * kCH99 * kE99);
        double h99 = h * RadianToDegree;
        h99 = MakeHuePositive(h99);

        // a99 and b99 use the unshifted radian angle. Only the reported h99 is moved into [0,
        // 360).
        double a99 = c99 * Math.Cos(h);
        double b99 = c99 * Math.Sin(h);

        // With kE99=1, L=50 gives 105.509·ln(1.79) ≈ 61.4.
        return new ColorCoordLabCh(105.509 * Math.Log(1 + 0.0158 * cieL) * kE99, a99, b99, c99, h99);
    }

    /// <summary>
    /// CIEL*a*b* from given spectrum and stdIlluminant/stdObserver.
    /// </summary>
    /// <param name="spectrum">The spectrum-values use for determination.</param>
    /// <param name="bandpassCorrected">The bandpassCorrected calculation mode.</param>
    /// <returns>The CIELabCh-object.</returns>
    public IColorCoordinate ColorCoordFromSpectrum(double[] spectrum, BandpassCorrectedState bandpassCorrected)
        => ColorCoordFromSpectrum(spectrum, GetGlobalLight(spectrum.Length, bandpassCorrected), false, bandpassCorrected);

    public void SplitWhiteBlackColorPreview(string combinedColorPreview, out string overWhiteColorPreview, out string overBlackColorPreview)
        => SplitWhiteBlackColorPreviewInternal(combinedColorPreview, out overWhiteColorPreview, out overBlackColorPreview, false);

    public void SplitWhiteBlackColorPreviewForIngredient(string combinedColorPreview, out string overWhiteColorPreview, out string overBlackColorPreview) 
        => SplitWhiteBlackColorPreviewInternal(combinedColorPreview, out overWhiteColorPreview, out overBlackColorPreview, true);

    /// <summary>
    /// The combined string is split on ";" or, for ingredients, on ",". Each part gets ";"
    /// re-appended, so the outputs are always in the regular single-preview format. Example: "A;B;"
    /// gives white "A;" and black "B;". "A;" splits into ["A", ""], which leaves black empty.
    /// </summary>
    private void SplitWhiteBlackColorPreviewInternal(string combinedColorPreview, out string overWhiteColorPreview, out string overBlackColorPreview, bool inverseForIngredient)
    {
        overWhiteColorPreview = string.Empty;
        overBlackColorPreview = string.Empty;

        if (string.IsNullOrWhiteSpace(combinedColorPreview))
        {
            return;
        }

        char delimiterChar = inverseForIngredient ? ColorPreviewWhiteBlackForIngredientDelimiterChar : ColorPreviewWhiteBlackDelimiterChar;

        var splitted = combinedColorPreview.Split(delimiterChar);

        if (splitted.Length == 0)
        {
            return;
        }

        if (splitted.Length == 1)
        {
            // With no delimiter in the input, the whole string is treated as the over-white
            // preview and black stays empty.
            overWhiteColorPreview = $"{splitted[0]}{ColorPreviewWhiteBlackDelimiter}";
            return;
        }

        overWhiteColorPreview = $"{splitted[0]}{ColorPreviewWhiteBlackDelimiter}";
        // An empty second part stays empty instead of becoming a lone ";". Callers can therefore
        // test for a missing over-black preview with IsNullOrEmpty.
        overBlackColorPreview = string.IsNullOrEmpty(splitted[1])
            ? splitted[1]
            : $"{splitted[1]}{ColorPreviewWhiteBlackDelimiter}";
    }

    /// <summary>
    /// CIEL*a*b* from given spectrum and stdIlluminant/stdObserver.
    /// </summary>
    /// <param name="spectrum">The spectrum-values to use for determination.</param>
    /// <param name="light">The light to use.</param>
    /// <param name="specularIncluded">The Flag [true/false] if specular values included or not.</param>
    /// <param name="bandpassCorrected">The bandpassCorrected calculation mode.</param>
    /// <returns>The CIELabCh-object.</returns>
    public static IColorCoordinate ColorCoordFromSpectrum(double[] spectrum, ILight light, bool specularIncluded, BandpassCorrectedState bandpassCorrected)
    {
        //create 
        IColorCoordXYZxy cieXYZxy = XYZxyFromSpectrum(spectrum, light);
        IColorCoordXYZxy whitepoint = GetWhitePoint(light);

        IColorCoordLabCh cieLabCh = LabChFromXYZxy(cieXYZxy, whitepoint);

        IColorCoordRGB rgb;
        if (specularIncluded)
        {
            var bf = XYZxyFromSpectrum(SubtractGloss(spectrum, 0.04), light);
            rgb = StandardRGBFromXYZ(bf, whitepoint);
        }
        else
        {
            rgb = StandardRGBFromXYZ(cieXYZxy, whitepoint);
        }
        // The result records the observer and illuminant of the light it was computed with, not
        // the C/2° condition used for the Solvotia values.
        ColorCoordinate result = new(cieLabCh, cieXYZxy, rgb, whitepoint, light.StdObserver, light.StdIlluminant);

        // Add Solvotia Color Scale
        var labChExclGloss = LabChFromSpectrum(spectrum, LightFactory.GetInstance(SpectrumFormat.GetSpectrumFormatByValuesCount(spectrum.Length), StdIlluminantObserver.CTwoDegree, bandpassCorrected));
        result.SolvotiaColorScaleResult = solvotiaColorScaleCalculator.CalculateColorScaleSolvotia(labChExclGloss.ToLabChDto(IlluminantObserver.CTwo));
        result.SolvotiaColorScale = ColorCoordSolvotiaColorScaleInfoString(result.SolvotiaColorScaleResult);

        return result;
    }

    /// <summary>
    /// Calculate CIEL*a*b* from given CIE-XYZ.
    /// </summary>
    /// <param name="cieXYZxy">The XYZ-values to compute color-coordinate from.</param>
    /// <param name="light">The light to use.</param>
    public static IColorCoordinate ColorCoordFromXYZxy(IColorCoordXYZxy cieXYZxy, ILight light)
    {
        // calculate L*C*H
        IColorCoordXYZxy whiteTristXyz = GetWhitePoint(light);
        IColorCoordLabCh cieLabCh = LabChFromXYZxy(cieXYZxy, whiteTristXyz);
        IColorCoordRGB rgb = StandardRGBFromXYZ(cieXYZxy, whiteTristXyz);

        return new ColorCoordinate(cieLabCh, cieXYZxy, rgb, whiteTristXyz, light.StdObserver, light.StdIlluminant);
    }

    /// <summary>
    /// Create ColorCoordinate from Color values by internal LabCh.
    /// </summary>
    /// <param name="l">The L value.</param>
    /// <param name="a">The a value.</param>
    /// <param name="b">The b value.</param>
    /// <param name="light">The light to use.</param>
    public static IColorCoordinate ColorCoordFromLab(double l, double a, double b, ILight light) => ColorCoordFromLabCh(LabChFromLab(l, a, b), light);

    /// <summary>
    /// Create ColorCoordinate from Color values by internal LabCh.
    /// </summary>
    /// <param name="l">The L value.</param>
    /// <param name="a">The a value.</param>
    /// <param name="b">The b value.</param>
    /// <param name="bandpassCorrected">The bandpassCorrected calculation mode.</param>
    public static IColorCoordinate ColorCoordFromLab(double l, double a, double b, BandpassCorrectedState bandpassCorrected)
        => ColorCoordFromLabCh(LabChFromLab(l, a, b), GetGlobalLight(36, bandpassCorrected));

    /// <summary>
    /// Calculates CieXYZxy and RGB from CieLabCh.
    /// </summary>
    /// <param name="light">The light to use.</param>
    /// <param name="cieLabCh">The color coordinate 'LabCh' to convert.</param>
    /// <returns>A ColorCoordinate object.</returns>
    public static IColorCoordinate ColorCoordFromLabCh(IColorCoordLabCh cieLabCh, ILight light)
    {
        //calculate under given light norm
        IColorCoordXYZxy whitePoint = GetWhitePoint(light);
        IColorCoordXYZxy xYZxy = XYZxyFromLabCh(cieLabCh, whitePoint);
        IColorCoordRGB srgb = StandardRGBFromXYZ(xYZxy, whitePoint);

        return new ColorCoordinate(cieLabCh, xYZxy, srgb, whitePoint, light.StdObserver, light.StdIlluminant);
    }

    /// <summary>
    /// Fixed 3×3 product. The output is zeroed before summing, so vVector must not be the same
    /// array as xVector.
    /// </summary>
    internal static void MxV(double[][] matrix, double[] xVector, double[] vVector)
    {
        for (int index1 = 0; index1 < 3; ++index1)
        {
            vVector[index1] = 0.0;
            for (int index2 = 0; index2 < 3; ++index2)
                vVector[index1] += matrix[index1][index2] * xVector[index2];
        }
    }

    /// <summary>
    /// Calculates complete chromatic adaption.
    /// </summary>
    /// <param name="colorCoordinateFrom">The initial coordinate to use.</param>
    /// <param name="lightFrom">The light use for the initial coordinate.</param>
    /// <param name="lightTo">The light use for the given light</param>
    /// <returns>The adapted color coordinate.</returns>
    public static IColorCoordinate FullChromaticAdaption(IColorCoordLabCh colorCoordinateFrom, ILight lightFrom, ILight lightTo)
    {
        IColorCoordXYZxy whitePointFrom = GetWhitePoint(lightFrom);
        IColorCoordXYZxy whitePointTo = GetWhitePoint(lightTo);
        IColorCoordXYZxy result = FullChromaticAdaption(XYZxyFromLabCh(colorCoordinateFrom, whitePointFrom), whitePointFrom, whitePointTo);

        return ColorCoordFromXYZxy(result, lightTo);
    }

    /// <summary>
    /// Calculates complete chromatic adaption.
    /// To see: https://de.wikipedia.org/wiki/Farbkonstanz
    /// </summary>
    /// <returns>The adapted color coordinate.</returns>
    public static IColorCoordXYZxy FullChromaticAdaption(IColorCoordXYZxy colorCoordinateFrom, IColorCoordXYZxy whitePointFrom, IColorCoordXYZxy whitePointTo)
    {
        double[] vector1 = new double[3];
        double[] vector2 = new double[3];
        double[] vector3 = new double[3];
        double[] vVector1 = new double[3];
        double[] vVector2 = new double[3];
        double[] vVector3 = new double[3];

        // multiply initial color value by matrix m to get L, M, S  values
        vVector1[0] = colorCoordinateFrom.X;
        vVector1[1] = colorCoordinateFrom.Y;
        vVector1[2] = colorCoordinateFrom.Z;
        // The colour and both white points have to go through the same M, otherwise the
        // per-channel ratios below would not be comparable.
        MxV(M, vVector1, vector1);

        // multiply initial whitepoint by matrix m to get L, M, S  values
        vVector2[0] = whitePointFrom.X;
        vVector2[1] = whitePointFrom.Y;
        vVector2[2] = whitePointFrom.Z;
        MxV(M, vVector2, vector2);

        // multiply new whitepoint by matrix m to get L, M, S  values
        vVector3[0] = whitePointTo.X;
        vVector3[1] = whitePointTo.Y;
        vVector3[2] = whitePointTo.Z;
        MxV(M, vVector3, vector3);

        // compute change in applied illuminant, expressed in LMS space
        vector1[0] *= vector3[0] / vector2[0];
        vector1[1] *= vector3[1] / vector2[1];
        vector1[2] *= vector3[2] / vector2[2];

        // multiply final color value by inverse matrix M1, to get X,Y,Z  values
        MxV(M1, vector1, vVector1);

        return XYZxyFromXYZ(vVector1[0], vVector1[1], vVector1[2]);
    }

    /// <summary>
    /// Computes CieXYZxy-coordinate from color-coordinate-'X','Y' and 'Z'-value.
    /// </summary>
    /// <param name="x">'X'-value.</param>
    /// <param name="y">'Y'-value.</param>
    /// <param name="z">'Z'-value.</param>
    /// <param name="light">The light to use.</param>
    /// <returns>CieXYZxy-coordinate.</returns>
    public static IColorCoordinate ColorCoordFromXyz(double x, double y, double z, ILight light)
    {
        IColorCoordXYZxy xYZ = XYZxyFromXYZ(x, y, z);

        return ColorCoordFromXYZxy(xYZ, light);
    }

    /// <summary>
    /// Calculate the limit of the delta e in the first step of DIN 6175 Part 1.
    /// </summary>
    /// <param name="stdObserver">Observer.</param>
    /// <param name="stdIlluminant">Illuminant.</param>
    /// <param name="xy">Color coordinates of resulting color.</param>
    /// <returns>The limit of delta e in DIN 6176 Part 1.</returns>
    public static double DeltaELimitDin6175Part1(StdObserver stdObserver, StdIlluminant stdIlluminant, IColorCoordXYZxy xy)
    {
        double d;
        double x = xy.x;
        double y = xy.y;
        // Only D65 with the 10° observer has limits. The same StdObserver/StdIlluminant instances
        // are required because comparison is by reference. Every other condition returns -1.
        if (ReferenceEquals(stdObserver, StdObserver.TenDegree) && ReferenceEquals(stdIlluminant, StdIlluminant.D65))
        {
            // The inner chromaticity box is tested first, so a point inside it gets 0.3 even if it
            // also meets a later region's condition.
            if (FloatingPointExtensions.GreaterOrEqual(y, 0.22) && FloatingPointExtensions.LessOrEqual(y, 0.37) && FloatingPointExtensions.LessOrEqual(x, 0.38) && FloatingPointExtensions.GreaterOrEqual(x, 0.3))
            {
                d = 0.3;
            }
            else
            {
                if (
                    FloatingPointExtensions.LessOrEqual(y, -2.268 * x + 1.043) && FloatingPointExtensions.LessOrEqual(x, 0.279)
                    ||
                    FloatingPointExtensions.LessOrEqual(y, 0.41) && FloatingPointExtensions.LessOrEqual(x, 0.45)
                    ||
                    FloatingPointExtensions.LessOrEqual(y, 0.3))
                {
                    d = 0.5;
                }
                else
                {
                    // Points outside the 0.5 regions get 0.9 in the wedge bounded by these three
                    // lines and 0.7 everywhere else.
                    d = FloatingPointExtensions.GreaterOrEqual(y, 0.3) && FloatingPointExtensions.GreaterOrEqual(y, -x + 0.9) && FloatingPointExtensions.LessOrEqual(y, 1.343 * x - 0.09) ? 0.9 : 0.7;
                }
            }
        }
        else
        {
            d = -1;
        }

        return d;
    }

    #endregion

    #region Whiteness/Yellowness/Tint

    /// <summary>
    /// Calculates Whiteness according to selected TechnicalNorm.
    /// </summary>
    /// <param name="stdIlluminant">Illuminant.</param>
    /// <param name="stdObserver">Observer.</param>
    /// <param name="colorCoordXYZxy">The colors to determine whiteness of.</param>
    /// <param name="whitePoint">The whitepoint.</param>
    /// <param name="targetNorm">The TechnicalNorm to use.</param>
    /// <param name="conformedNorms">All known TechnicalNorms having the same definition as <i>targetNorm</i> and therefor including it.</param>
    /// <returns>Whiteness.</returns>
    public static double Whiteness(StdIlluminant stdIlluminant,
        StdObserver stdObserver,
        IColorCoordXYZxy colorCoordXYZxy,
        IColorCoordXYZxy whitePoint,
        TechnicalNorm targetNorm,
        out TechnicalNorm[] conformedNorms)
    {
        // The returned conformedNorms is the same shared static array instance, so callers must
        // not modify it. An unsupported norm throws instead of returning NaN.
        if (NormsConformedByWhitenessCie.Contains(targetNorm))
        {
            conformedNorms = NormsConformedByWhitenessCie;
            return WhitenessCie(stdIlluminant, colorCoordXYZxy, whitePoint);
        }
        if (NormsConformedByWhitenessBerger.Contains(targetNorm))
        {
            conformedNorms = NormsConformedByWhitenessBerger;
            return WhitenessBerger(stdIlluminant, stdObserver, colorCoordXYZxy);
        }
        throw new ApplicationException("Whiteness not supported for " + targetNorm);
    }

    /// <summary>
    /// Calculates Whiteness according to  CIE 15:2004.
    /// valid for CIE Illuminant D65, D50 and C
    /// </summary>
    /// <param name="stdIlluminant">Illuminant.</param>
    /// <param name="colorCoordXYZxy">The colors to determine whiteness of.</param>
    /// <param name="whitePoint">The whitepoint.</param>
    /// <returns>Whiteness of color according to CIE 15:2004.</returns>
    internal static double WhitenessCie(StdIlluminant stdIlluminant,
        IColorCoordXYZxy colorCoordXYZxy,
        IColorCoordXYZxy whitePoint)
    {
        double x = colorCoordXYZxy.x;
        double y = colorCoordXYZxy.y;
        double Y = colorCoordXYZxy.Y;
        double xn = whitePoint.x;
        double yn = whitePoint.y;
        // Uses the chromaticities (x, y), not the tristimulus values of the white point. A sample
        // with the white point's chromaticity gets W = Y, for example 90. Illuminants outside D65,
        // D50 and C give NaN.
        if (IlluminantsForWhichWhitenessCieIsDefined.Contains(stdIlluminant))
        {
            return Y + 800.0 * (xn - x) + 1700.0 * (yn - y);
        }
        return double.NaN;
    }

    /// <summary>
    /// Calculates ABerger.
    /// valid for CIE Illuminant D65 with 2° and 10° observers
    /// </summary>
    /// <param name="stdIlluminant">Illuminant.</param>
    /// <param name="stdObserver">Observer.</param>
    /// <param name="colorCoordXYZxy">The colors to determine.</param>
    /// <returns>Berger-Whiteness.</returns>
    public static double WhitenessBerger(StdIlluminant stdIlluminant,
        StdObserver stdObserver,
        IColorCoordXYZxy colorCoordXYZxy)
    {
        Check.ArgumentNullCheck(stdIlluminant, nameof(stdIlluminant), nameof(WhitenessBerger));
        Check.ArgumentNullCheck(stdObserver, nameof(stdObserver), nameof(WhitenessBerger));
        Check.ArgumentNullCheck(colorCoordXYZxy, nameof(colorCoordXYZxy), nameof(WhitenessBerger));

        // Illuminant and observer are compared by reference against the shared instances. Any
        // illuminant other than D65, or an observer other than 2°/10°, gives NaN instead of
        // throwing.
        if (!ReferenceEquals(StdIlluminant.D65, stdIlluminant))
        {
            return double.NaN;
        }
        if (ReferenceEquals(stdObserver, StdObserver.TenDegree))
        {
            return colorCoordXYZxy.Y + 3.448 * colorCoordXYZxy.Z - 3.904 * colorCoordXYZxy.X;
        }
        if (ReferenceEquals(stdObserver, StdObserver.TwoDegree))
        {
            return colorCoordXYZxy.Y + 3.440 * colorCoordXYZxy.Z - 3.895 * colorCoordXYZxy.X;
        }
        return double.NaN;
    }

    /// <summary>
    /// Calculates 'Yellowness' according to selected TechnicalNorm.
    /// </summary>
    /// <param name="stdObserver">Observer.</param>
    /// <param name="stdIlluminant">Illuminant.</param>
    /// <param name="colorCoordXYZxy">The colors to determine.</param>
    /// <param name="targetNorm">The TechnicalNorm to use.</param>
    /// <param name="conformedNorms">All known TechnicalNorms having the same definition as <i>targetNorm</i> and therefor including it.</param>
    /// <returns>Yellowness of color.</returns>
    public static double Yellowness(StdObserver stdObserver,
        StdIlluminant stdIlluminant,
        IColorCoordXYZxy colorCoordXYZxy,
        TechnicalNorm targetNorm,
        out TechnicalNorm[] conformedNorms)
    {
        // Checked in order. A norm would go to the first list that contains it, so the lists must
        // not overlap.
        if (NormsConformedByYellownessAstm1925Rev70.Contains(targetNorm))
        {
            conformedNorms = NormsConformedByYellownessAstm1925Rev70;
            return YellownessAstm1925Rev70(stdIlluminant, colorCoordXYZxy);
        }

        if (NormsConformedByYellownessAstmE313Rev73.Contains(targetNorm))
        {
            conformedNorms = NormsConformedByYellownessAstmE313Rev73;
            return YellownessAstmE313Rev73(stdIlluminant, colorCoordXYZxy);
        }

        if (NormsConformedByYellownessAstmE313Rev96.Contains(targetNorm))
        {
            conformedNorms = NormsConformedByYellownessAstmE313Rev96;
            return YellownessAstmE313Rev96(stdObserver, stdIlluminant, colorCoordXYZxy);
        }

        throw new ApplicationException("Yellowness Index not supported for " + targetNorm);
    }

    /// <summary>
    /// Calculates 'Yellowness' according to ASTM D1925-70 / ASTM D1925-73.
    /// valid for CIE Illuminant C
    /// </summary>
    /// <param name="stdIlluminant">Illuminant.</param>
    /// <param name="colorCoordXYZxy">The colors to determine.</param>
    /// <returns>Yellowness of color.</returns>
    public static double YellownessAstm1925Rev70(StdIlluminant stdIlluminant,
        IColorCoordXYZxy colorCoordXYZxy)
    {
        if (ReferenceEquals(stdIlluminant, StdIlluminant.C))
        {
            // Only defined for illuminant C. Y=0 gives an infinite or NaN result, since Y is the
            // divisor.
            return 100 * (1.28 * colorCoordXYZxy.X - 1.06 * colorCoordXYZxy.Z) / colorCoordXYZxy.Y;
        }
        return double.NaN;
    }

    /// <summary>
    /// Calculates 'Yellowness' according to ASTM E313-73.
    /// valid for CIE Illuminant C
    /// </summary>
    /// <param name="stdIlluminant">Illuminant.</param>
    /// <param name="colorCoordXYZxy">The colors to determine.</param>
    /// <returns>Yellowness of color.</returns>
    public static double YellownessAstmE313Rev73(StdIlluminant stdIlluminant,
        IColorCoordXYZxy colorCoordXYZxy)
    {
        if (ReferenceEquals(stdIlluminant, StdIlluminant.C))
        {
            // Only defined for illuminant C. Example: Z=Y gives 100·(1-0.847) = 15.3.
            return 100 * (1 - 0.847 * colorCoordXYZxy.Z / colorCoordXYZxy.Y);
        }
        return double.NaN;
    }

    /// <summary>
    /// Calculates 'Yellowness' according to ASTM E313-96, E313-05 or E313-15.
    /// valid for
    ///     2° observer with CIE Illuminant D65 and Illuminant C
    /// or
    ///     10° observer with CIE Illuminant D65 and Illuminant C
    /// </summary>
    /// <param name="stdObserver">Observer.</param>
    /// <param name="stdIlluminant">Illuminant.</param>
    /// <param name="colorCoordXYZxy">The colors to determine.</param>
    /// <returns>Yellowness of color.</returns>
    public static double YellownessAstmE313Rev96(StdObserver stdObserver,
        StdIlluminant stdIlluminant,
        IColorCoordXYZxy colorCoordXYZxy)
    {
        double a;
        double b;
        // The coefficients depend on both observer and illuminant. Any pairing other than 2°/10°
        // with D65/C gives NaN.
        if (ReferenceEquals(stdObserver, StdObserver.TwoDegree))
        {
            if (ReferenceEquals(stdIlluminant, StdIlluminant.D65))
            {
                a = 1.2985;
                b = 1.1335;
            }
            else if (ReferenceEquals(stdIlluminant, StdIlluminant.C))
            {
                a = 1.2769;
                b = 1.0592;
            }
            else
            {
                return double.NaN;
            }
        }
        else if (ReferenceEquals(stdObserver, StdObserver.TenDegree))
        {
            if (ReferenceEquals(stdIlluminant, StdIlluminant.D65))
            {
                a = 1.3013;
                b = 1.1498;
            }
            else if (ReferenceEquals(stdIlluminant, StdIlluminant.C))
            {
                a = 1.2871;
                b = 1.0781;
            }
            else
            {
                return double.NaN;
            }
        }
        else
        {
            return double.NaN;
        }

        // A neutral sample whose ratio a·X equals b·Z scores 0. Positive values mean X outweighs Z
        // under these weights.
        return 100 * (a * colorCoordXYZxy.X - b * colorCoordXYZxy.Z) / colorCoordXYZxy.Y;
    }

    /// <summary>
    /// Calculates 'Tinting' according to ASTM E313-05.
    ///
    /// Caution: conformance is doubtful (method was removed in ASTM E313-15. Because a retain of the method is not our responsiblity, we
    ///                                   prefer to keep this algorithm intact and leave it to the user to judge if he deems conformance).
    /// </summary>
    /// <param name="stdObserver">Observer.</param>
    /// <param name="stdIlluminant">Illuminant.</param>
    /// <param name="colorCoordXYZxy">The colors to determine.</param>
    /// <returns>Tinting.</returns>
    internal static double TintingAstmE313Rev05(StdObserver stdObserver,
        StdIlluminant stdIlluminant,
        IColorCoordXYZxy colorCoordXYZxy)
    {
        double k;
        double l;
        double xn;
        double yn;
        // Chromaticities here are fixed per observer and illuminant rather than taken from a
        // measured white point. Unsupported combinations give NaN.
        if (ReferenceEquals(stdObserver, StdObserver.TwoDegree))
        {
            k = 1000;
            l = 650;
            if (ReferenceEquals(stdIlluminant, StdIlluminant.D65))
            {
                xn = 0.3127;
                yn = 0.329;
            }
            else if (ReferenceEquals(stdIlluminant, StdIlluminant.D50))
            {
                xn = 0.3457;
                yn = 0.3585;
            }
            else if (ReferenceEquals(stdIlluminant, StdIlluminant.C))
            {
                xn = 0.3101;
                yn = 0.3161;
            }
            else
            {
                return double.NaN;
            }
        }
        else if (ReferenceEquals(stdObserver, StdObserver.TenDegree))
        {
            k = 900;
            l = 650;
            if (ReferenceEquals(stdIlluminant, StdIlluminant.D65))
            {
                xn = 0.3138;
                yn = 0.331;
            }
            else if (ReferenceEquals(stdIlluminant, StdIlluminant.D50))
            {
                xn = 0.3477;
                yn = 0.3595;
            }
            else if (ReferenceEquals(stdIlluminant, StdIlluminant.C))
            {
                xn = 0.3104;
                yn = 0.3191;
            }
            else
            {
                return double.NaN;
            }
        }
        else
        {
            return double.NaN;
        }

        // A sample at the fixed white chromaticity scores 0.
        return k * (xn - colorCoordXYZxy.x) - l * (yn - colorCoordXYZxy.y);
    }

    /// <summary>
    /// Calculates 'Tinting' for assessment of the tint color attribute of a nearly white sample
    /// </summary>
    /// <param name="stdObserver">Observer.</param>
    /// <param name="stdIlluminant">Illuminant.</param>
    /// <param name="colorCoordXYZxy">The colors to determine.</param>
    /// <param name="whitePoint">The blank or reference sample whitepoint.</param>
    /// <returns>Tinting.</returns>
    internal static double TintingCie(StdObserver stdObserver,
        StdIlluminant stdIlluminant,
        IColorCoordXYZxy colorCoordXYZxy,
        IColorCoordXYZxy whitePoint)
    {
        double x = colorCoordXYZxy.x;
        double y = colorCoordXYZxy.y;
        double xn = whitePoint.x;
        double yn = whitePoint.y;
        // Tinting is valid for D65 conditions only.
        if (ReferenceEquals(stdIlluminant, StdIlluminant.D65))
        {
            if (ReferenceEquals(stdObserver, StdObserver.TwoDegree))
            {
                return 1000.0 * (xn - x) - 650.0 * (yn - y);
            }
            if (ReferenceEquals(stdObserver, StdObserver.TenDegree))
            {
                return 900.0 * (xn - x) - 650.0 * (yn - y);
            }
        }
        return double.NaN;
    }

    /// <summary>
    /// Calculates 'Jetness' according to selected TechnicalNorm.
    /// </summary>
    /// <param name="colorCoordXYZxy">The colors to determine.</param>
    /// <param name="targetNorm">The TechnicalNorm to use.</param>
    /// <param name="conformedNorms">All known TechnicalNorms having the same definition as <i>targetNorm</i> and therefor including it.</param>
    /// <returns>Jetness of color.</returns>
    public static double JetnessMy(IColorCoordXYZxy colorCoordXYZxy,
        TechnicalNorm targetNorm,
        out TechnicalNorm[] conformedNorms)
    {
        // Only DIN 55979 (1989) is accepted. Any other norm throws and leaves conformedNorms
        // unassigned.
        if (!NormsConformedByJetnessMyDin55979Rev1989.Contains(targetNorm))
            throw new ApplicationException("Jetness M_Y not supported for " + targetNorm);

        conformedNorms = NormsConformedByJetnessMyDin55979Rev1989;
        return JetnessMyDin55979Rev1989(colorCoordXYZxy);
    }

    /// <summary>
    /// Calculates 'Jetness' according to DIN 55979 rev. 1989.
    /// For Correct values: set range in LightFactory.GetIlluminant initial Array
    /// According to DIN 55979 these values should be spectral reflection values in range 400..700 nm with resulation of 10 nm
    /// </summary>
    /// <param name="colorCoordXYZxy">The colors to determine.</param>
    /// <returns>Jetness of color.</returns>
    internal static double JetnessMyDin55979Rev1989(IColorCoordXYZxy colorCoordXYZxy) =>
        100 * Math.Log10(100 / colorCoordXYZxy.Y);

    /// <summary>
    /// Calculates 'Jetness' according to Doll:1999.
    /// For Correct values: set range in LightFactory.GetIlluminant initial Array
    /// According to DIN 55979 these values should be spectral reflection values in range 400..700 nm with resulation of 10 nm
    /// </summary>
    /// <param name="colorCoordXYZxy">The colors to determine.</param>
    /// <returns>JetnesMc of color.</returns>
    public static double JetnessMc(IColorCoordXYZxy colorCoordXYZxy) =>
        100 * (Math.Log10(94.81 / colorCoordXYZxy.X) - Math.Log10(107.34 / colorCoordXYZxy.Z) +
               Math.Log10(100 / colorCoordXYZxy.Y));

    /// <summary>
    /// Calculates the Difference between Mc-and My-value.
    /// </summary>
    /// <returns>The Jetness DM-Value.</returns>
    public static double JetnessDm(double jetnessMy, double jetnessMc) => jetnessMc - jetnessMy;

    /// <summary>
    /// Get the global light, built using the spectrum quantity from the first overwhite spectrum.
    /// </summary>
    /// <param name="overwhiteSpectra">The overwhite spectra, using the first one to take the spectrum format.</param>
    /// <returns>The light with the correct spectrum format.</returns>
    public ILight GetGlobalLight(IList<Spectrum> overwhiteSpectra) => GetGlobalLight(overwhiteSpectra.First());
    /// <summary>
    /// Get the light with the spectrum format of the given spectrum.
    /// </summary>
    /// <param name="overwhiteSpectrum">The spectrum.</param>
    /// <returns>The light.</returns>
    public ILight GetGlobalLight(Spectrum overwhiteSpectrum) => GetGlobalLight(overwhiteSpectrum.SpectralData.Length, overwhiteSpectrum.SpectrumCondition?.GetBandpassCorrectedState() ?? default);

    ILight IColorCoordinateCalculator.GetGlobalLight(int spectrumFormat, BandpassCorrectedState bandpassCorrected) => GetGlobalLight(spectrumFormat, bandpassCorrected);

    /// <summary>
    /// The observer and illuminant come from ColorimetryGlobals. Only the length and bandpass state
    /// come from the caller. An unsupported length throws before any light is built.
    /// </summary>
    public static ILight GetGlobalLight(int spectrumFormat, BandpassCorrectedState bandpassCorrected)
    {
        if(!IsValidSpectrumLength(spectrumFormat))
        {
            throw new ApplicationException($"Not supported spectrum format, number of values: {spectrumFormat}.");
        }
        return LightFactory
            .GetInstance(spectrumFormat, 
                StdObserver.FromInt((int)ColorimetryGlobals.OBSERVER), StdIlluminant.FromString(ColorimetryGlobals.ILLUMINANT), bandpassCorrected);
    }
    
    /// <summary>
    /// Create ColorCoordinate from GenericGradingSpectrum.
    /// </summary>
    /// <returns>A ColorCoordinate instance.</returns>
    public IColorCoordinate ColorCoordFromSpectrum(Spectrum spectrum)
    {
        // SpectrumCondition must be set. Gloss inclusion is decided by GlossComputer from the
        // spectrum itself.
        return ColorCoordFromSpectrum(spectrum.SpectralData, GetGlobalLight(spectrum), GlossComputer.Gloss(spectrum), spectrum.SpectrumCondition!.GetBandpassCorrectedState());
    }

    IColorCoordinate IColorCoordinateCalculator.ColorCoordFromSpectrum(ReadOnlyColibriSpectrum spectrum, ILight light, BandpassCorrectedState bandpassCorrected) => ColorCoordFromSpectrum(spectrum, light, bandpassCorrected);

    public static IColorCoordinate ColorCoordFromSpectrum(ReadOnlyColibriSpectrum spectrum, ILight light, BandpassCorrectedState bandpassCorrected)
    {
        var specularIncluded = spectrum.IsGlossIncluded;
        return ColorCoordFromSpectrum([.. spectrum], light, specularIncluded, bandpassCorrected);
    }

    /// <summary>
    /// Create ColorCoordinate from GenericGradingSpectrum.
    /// </summary>
    /// <param name="spectrum">The spectrum.</param>
    /// <param name="light">The light.</param>
    /// <returns>A ColorCoordinate instance.</returns>
    public IColorCoordinate ColorCoordFromSpectrum(Spectrum spectrum, ILight light)
    {
        return ColorCoordFromSpectrum(spectrum.SpectralData, light, GlossComputer.Gloss(spectrum), spectrum.SpectrumCondition!.GetBandpassCorrectedState());
    }

    /// <summary>
    /// Create ColorCoordinate from GenericGradingSpectrum.
    /// </summary>
    /// <param name="spectrum">The spectrum.</param>
    /// <param name="stdIlluminant">The illuminant to use for calcultaion.</param>
    /// <param name="stdObserver">The observer to use for calcultaion.</param>
    /// <param name="bandpassCorrected">The bandpassCorrected calculation mode.</param>
    /// <returns>A ColorCoordinate instance.</returns>
    public IColorCoordinate ColorCoordFromSpectrum(Spectrum spectrum, StdIlluminant stdIlluminant, StdObserver stdObserver, BandpassCorrectedState bandpassCorrected)
    {
        double[] spectrumValues = spectrum.SpectralData;
        ILight light = LightFactory.GetInstance(spectrumValues.Length, stdObserver.Observer, stdIlluminant.Illuminant, bandpassCorrected);

        return ColorCoordFromSpectrum(spectrum, light);
    }

    #endregion

    /// <summary>
    /// Uses the RGB already stored in the coordinate, which may come from the gloss-subtracted
    /// spectrum.
    /// </summary>
    string IColorCoordinateCalculator.ColorPreviewDefault(IColorCoordinate colorCoordinate) => ColorPreview(colorCoordinate.StandardRgb);

    /// <summary>
    /// Calculate a color preview from the given measurement.
    /// </summary>
    /// <param name="measurement">The measurement.</param>
    /// <param name="stdIlluminantObserver">The illuminant and observer to use for the calculation.</param>
    /// <param name="bandpassCorrected">The bandpassCorrected calculation mode.</param>
    /// <returns>The color preview.</returns>
    public string ColorPreview(Measurement measurement, StdIlluminantObserver stdIlluminantObserver, BandpassCorrectedState bandpassCorrected)
    {
        var first = measurement.SpectraOverWhite
            .FirstOrDefault();
        if (first == null)
        {
            return "";
        }

        List<double[]> spectraOverWhite;
        // With several over-white spectra (multi-angle), they are ordered by Sequence and no
        // over-black part is passed. Only a single-spectrum measurement contributes its optional
        // over-black spectrum.
        if (measurement.SpectraOverWhite.Count > 1)
        {
            spectraOverWhite = measurement.SpectraOverWhite
                .OrderBy(i => i.Sequence)
                .Select(j => j.SpectralData)
                .ToList();

            return ColorPreview(spectraOverWhite,
                [],
                stdIlluminantObserver, bandpassCorrected);
        }

        // The over-black list always has one entry here, possibly null. Its count of 1 makes the
        // white/black delimiter appear even when no over-black colour exists, giving "A;".
        return ColorPreview([first.SpectralData], [first.OverblackSpectrum?.SpectralData], stdIlluminantObserver,
            bandpassCorrected);
    }

    public string ColorPreview(List<double[]> spectraOverWhite, List<double[]?> spectraOverBlack, StdIlluminantObserver stdIlluminantObserver, BandpassCorrectedState bandpassCorrected)
    {
        Check.ArgumentNullCheck(spectraOverWhite, nameof(spectraOverWhite), nameof(ColorPreview));
        Check.ArgumentNullCheck(spectraOverBlack, nameof(spectraOverBlack), nameof(ColorPreview));
        Check.ArgumentNullCheck(stdIlluminantObserver, nameof(stdIlluminantObserver), nameof(ColorPreview));

        List<IColorCoordRGB> rgbsOverWhite = [];
        // One white point, taken from the default max-range format, serves every spectrum in the
        // preview. Each spectrum's own length still selects the light used for its XYZ values.
        IColorCoordXYZxy whitePoint = GetWhitePoint(LightFactory.GetInstance(SpectrumFormat.NewDefaultMaxRange.ValuesCount,
            stdIlluminantObserver.Observer,
            stdIlluminantObserver.Illuminant,
            bandpassCorrected));

        foreach (double[] spectrum in spectraOverWhite)
        {
            rgbsOverWhite.Add(StandardRGBFromXYZ(XYZxyFromSpectrum(spectrum,
                    stdIlluminantObserver.Illuminant,
                    stdIlluminantObserver.Observer,
                    bandpassCorrected),
                whitePoint));
        }
        List<IColorCoordRGB> rgbsOverBlack = [];
        foreach (double[]? spectrum in spectraOverBlack)
        {
            // Null over-black spectra are skipped. The delimiter decision below depends on the
            // list count, not on how many colours were produced.
            if (spectrum != null) //none possible (and also not needed) for reflection
            {
                rgbsOverBlack.Add(StandardRGBFromXYZ(XYZxyFromSpectrum(spectrum,
                        stdIlluminantObserver.Illuminant,
                        stdIlluminantObserver.Observer,
                        bandpassCorrected),
                    whitePoint));
            }
        }
        // Passing null when the black list is empty suppresses the white/black delimiter. A
        // non-empty list made up only of nulls still emits it.
        return ColorPreview(rgbsOverWhite, spectraOverBlack.Count > 0 ? rgbsOverBlack : null);
    }

    /// <summary>
    /// Create one color preview string with switchted over white and black colors. 
    /// For using in the ingredients dialog only, not as regular color preview.
    /// </summary>
    /// <param name="overWhite">Color value over white</param>
    /// <param name="overBlack">Optional color value over black</param>
    /// <returns>String in '[{Value}],[{Value}];[{Value}],[{Value}];' format</returns>
    public string ColorPreviewForIngredient(IColorCoordRGB overWhite, IColorCoordRGB? overBlack = null)
    {
        IColorCoordRGB[] overWhiteArray = [overWhite];
        IColorCoordRGB[]? overBlackArray = overBlack == null ? null : [overBlack];

        return ColorPreviewInternal(overWhiteArray, overBlackArray, true);
    }

    /// <summary>
    /// Create one color preview string.
    /// </summary>
    /// <param name="colorCoordRgb">Color value </param>
    /// <returns>String in '[{Value}];' format</returns>
    public string ColorPreview(IColorCoordRGB colorCoordRgb)
    {
        List<IColorCoordRGB> colorCoordinates = [];
        colorCoordinates.Add(colorCoordRgb);

        return string.Concat([
            ColorPreview(colorCoordinates)
        ]);
    }

    /// <summary>
    /// Create one color preview string with separated white and black colors. 
    /// Color from angle 25 & 75 for white / color from angle 110 for black
    /// </summary>
    /// <param name="colorCoordinates">Color values over white</param>
    /// <param name="colorCoordinatesOverBlack">Optional color values over black</param>
    /// <returns>String in '[{Value}],[{Value}];[{Value}],[{Value}];' format</returns>
    public string ColorPreview(ICollection<IColorCoordRGB> colorCoordinates, ICollection<IColorCoordRGB>? colorCoordinatesOverBlack = null) 
        => ColorPreviewInternal(colorCoordinates, colorCoordinatesOverBlack, false);

    /// <summary>
    /// Builds the preview string: over-white values joined by commas, then a white/black delimiter
    /// and the over-black values, always ending in ";". Example: white [A, B] and black [C] give
    /// "A,B;C;". The ingredient form with white [A] and black [C] gives "A,C;". White [A] with no
    /// black list gives "A;".
    /// </summary>
    private string ColorPreviewInternal(ICollection<IColorCoordRGB> colorCoordinates, ICollection<IColorCoordRGB>? colorCoordinatesOverBlack, bool reverseForIngredient)
    {
        List<string> list = [];

        var remainingCounter = colorCoordinates.Count - 1;
        foreach (var colorCoordRgb in colorCoordinates)
        {
            // Null entries are skipped, but the counter is only decremented for entries that are
            // written. A null at the end can therefore leave a trailing comma, which the
            // end-of-list step replaces with ";".
            if (colorCoordRgb == null)
            {
                continue;
            }

            list.Add(GetIntRGB(colorCoordRgb).ToString());
            if (remainingCounter != 0) list.Add(ColorPreviewMultiAngleDelimiter);

            --remainingCounter;
        }

        if (colorCoordinatesOverBlack != null)
        {
            remainingCounter = colorCoordinatesOverBlack.Count - 1;
            // Ingredient previews separate white from black with a comma instead of ";". A reader
            // has to know which form it holds, because the comma is also the multi-angle
            // delimiter.
            var delimiter = reverseForIngredient ? ColorPreviewWhiteBlackForIngredientDelimiter : ColorPreviewWhiteBlackDelimiter;
            list.Add(delimiter);

            foreach (var colorCoordRgb in colorCoordinatesOverBlack)
            {
                if (colorCoordRgb == null)
                {
                    continue;
                }

                list.Add(GetIntRGB(colorCoordRgb).ToString());
                if (remainingCounter != 0) list.Add(ColorPreviewMultiAngleDelimiter);

                --remainingCounter;
            }
        }

        // The string must end in exactly one ";". A trailing multi-angle comma is turned into it,
        // a trailing ";" is kept as is, and anything else gets one appended. An empty, non-null
        // black list adds only the delimiter, so it yields the same string as no black list at
        // all.
        if (list.LastOrDefault() == ColorPreviewMultiAngleDelimiter)
        {
            list[^1] = ColorPreviewWhiteBlackDelimiter;
        }
        else if (list.LastOrDefault() != ColorPreviewWhiteBlackDelimiter)
        {
            list.Add(ColorPreviewWhiteBlackDelimiter);
        }

        return string.Concat(list);
    }

    /// <summary>
    /// Calculate a color preview from the given lab ch value.
    /// </summary>
    /// <param name="bandpassCorrected">The bandpassCorrected calculation mode.</param>
    public string ColorPreviewOfLabCh(IColorCoordLabCh colorCoordLabCh,
        StdIlluminant stdIlluminant,
        StdObserver stdObserver, BandpassCorrectedState bandpassCorrected)
    {
        // A 31-value light serves only as the white point source, both for back-converting the
        // LabCh and for the sRGB step.
        var wp = GetWhitePoint(LightFactory.GetInstance(31, stdObserver, stdIlluminant, bandpassCorrected));
        var rgb = StandardRGBFromXYZ(XYZxyFromLabCh(colorCoordLabCh, wp), wp);
        return ColorPreview(rgb);
    }

    public IColorCoordXYZxy XYZxyFromSpectrum(Spectrum spectrum, ILight light)
    {
        return XYZxyFromSpectrum(spectrum.SpectralData, light);
    }

    #region computations with generic grading spectra
    /// <summary>
    /// Calculate the MFX-Index.
    /// </summary>
    /// <param name="measurement">The measurement.</param>
    /// <param name="stdIlluminant">The illuminant to use.</param>
    /// <param name="stdObserver">The observer to use.</param>
    /// <returns>The MFX Index or Minus 1 (—1) if the values are not valid.</returns>
    /// <exception cref="InvalidEnumArgumentException">Thrown if the measurement is not valid.</exception>
    public double MfxIndex(Measurement measurement, StdIlluminant stdIlluminant, StdObserver stdObserver)
    {
        // A null measurement or a null over-white list throws. An empty list or a missing
        // condition gives NaN instead.
        if (measurement?.SpectraOverWhite == null)
        {
            throw new InvalidEnumArgumentException(nameof(measurement));
        }
        if (measurement.SpectraOverWhite.Count == 0 || measurement.SpectraOverWhite[0].SpectrumCondition == null)
        {
            return double.NaN;
        }
        // Only the d/8 SCI/SCE geometry gives a value. Sequence 1 holds the gloss-included
        // spectrum and 2 the gloss-excluded one. Other geometries give NaN.
        if (measurement.SpectraOverWhite[0].SpectrumCondition.GeometryType == GeometryType.GEOMETRY_D8_SCI_SCE)
        {
            const int sequence0GlossInc = 1;
            const int sequence0GlossExcl = 2;
            double[]? specGlossIncluded = measurement.GetSpectrum(sequence0GlossInc)!.SpectralData;
            double[]? specGlossExcluded = measurement.GetSpectrum(sequence0GlossExcl)!.SpectralData;
            return MfxIndex(specGlossIncluded, specGlossExcluded);
        }
        return double.NaN;
    }

    /// <summary>
    /// Calculate the MFX-Index.
    /// </summary>
    /// <param name="specGlossIncluded">The spectrum with gloss included.</param>
    /// <param name="specGlossExcluded">The spectrum without gloss.</param>
    /// <returns>The MFX Index or Minus 1 (—1) if the values are not valid.</returns>
    public double MfxIndex(double[] specGlossIncluded, double[] specGlossExcluded)
    {
        // A null input gives NaN, while a length mismatch gives -1. Callers have to treat both as
        // invalid.
        if (specGlossIncluded == null || specGlossExcluded == null)
        {
            return double.NaN;
        }
        int nValues = specGlossExcluded.Length;
        if (nValues != specGlossIncluded.Length)
        {
            return -1;
        }
        double u = 0.0;
        for (int i = 0; i < nValues; i++)
        {
            u += specGlossIncluded[i] - specGlossExcluded[i];
        }
        // Mean included-minus-excluded difference, divided by 0.04. Example: 31 values each 0.04
        // higher gives 1.0.
        u /= (0.04 * nValues);
        return u;
    }

    /// <summary>
    /// Computes and returns the metallic flop index according to the given measurement type.
    /// </summary>
    /// <param name="measurement">The measurement.</param>
    /// <param name="bandpassCorrected">The bandpassCorrected calculation mode.</param>
    /// <returns>The Flop Index or the Db value.</returns>
    /// <exception cref="InvalidEnumArgumentException">Thrown if the given measurement type is not supported.</exception>
    public double FlopIndex(Measurement measurement, StdIlluminant stdIlluminant, StdObserver stdObserver, BandpassCorrectedState bandpassCorrected)
    {
        if (measurement?.SpectraOverWhite == null)
        {
            throw new InvalidEnumArgumentException(nameof(measurement));
        }
        if (measurement.SpectraOverWhite.Count == 0 || measurement.SpectraOverWhite[0].SpectrumCondition == null)
        {
            return double.NaN;
        }

        var geometryType = measurement.SpectraOverWhite[0].SpectrumCondition.GeometryType;

        // Circular multi-angle geometries use the 25°/75° ratio, and planar ones use the
        // 15°/45°/110° formula. Any other geometry gives NaN.
        if (geometryType == GeometryType.GEOMETRY_MA3_Circular || geometryType == GeometryType.GEOMETRY_MA4_Circular)
        {
            var sequence25Deg = geometryType.GetSequenceFromAspecularAngle(25);
            var sequence75Deg = geometryType.GetSequenceFromAspecularAngle(75);

            double[]? spectrum25 = measurement.GetSpectrum(sequence25Deg)?.SpectralData;
            double[]? spectrum75 = measurement.GetSpectrum(sequence75Deg)?.SpectralData;

            return FlopIndexKonicaMinolta(stdIlluminant, stdObserver, spectrum25, spectrum75, bandpassCorrected);
        }

        if (geometryType == GeometryType.GEOMETRY_MA5_Planar || geometryType == GeometryType.GEOMETRY_MA6_Planar)
        {
            var sequence15Deg = geometryType.GetSequenceFromAspecularAngle(15);
            var sequence45Deg = geometryType.GetSequenceFromAspecularAngle(45);
            var sequence110Deg = geometryType.GetSequenceFromAspecularAngle(110);

            double[]? spectrum15 = measurement.GetSpectrum(sequence15Deg)?.SpectralData;
            double[]? spectrum45 = measurement.GetSpectrum(sequence45Deg)?.SpectralData;
            double[]? spectrum110 = measurement.GetSpectrum(sequence110Deg)?.SpectralData;

            return FlopIndexDuPontAlraLio(stdIlluminant, stdObserver, spectrum15, spectrum45, spectrum110, bandpassCorrected);
        }
        return double.NaN;
    }

    /// <summary>
    /// Compute the index according to DuPont/AlraLio.
    /// </summary>
    /// <param name="spectrum15">The angle spectrum to use.</param>
    /// <param name="spectrum45">The angle 45 spectrum to use.</param>
    /// <param name="spectrum110">The angle spectrum to use.</param>
    /// <param name="bandpassCorrected">The bandpassCorrected calculation mode.</param>
    /// <returns>The Flop flop index according to DuPont/AlraLio.</returns>
    private double FlopIndexDuPontAlraLio(StdIlluminant stdIlluminant, StdObserver stdObserver, double[]? spectrum15, double[]? spectrum45, double[]? spectrum110, BandpassCorrectedState bandpassCorrected)
    {
        // A missing angle gives NaN instead of throwing.
        if (spectrum15 == null || spectrum45 == null || spectrum110 == null)
        {
            return double.NaN;
        }

        IColorCoordLabCh lab15 = LabChFromSpectrum(spectrum15, stdIlluminant, stdObserver, bandpassCorrected);
        IColorCoordLabCh lab45 = LabChFromSpectrum(spectrum45, stdIlluminant, stdObserver, bandpassCorrected);
        IColorCoordLabCh lab110 = LabChFromSpectrum(spectrum110, stdIlluminant, stdObserver, bandpassCorrected);

        return FlopIndexDuPontAlraLio(lab15.L, lab45.L, lab110.L);
    }

    /// <summary>
    /// Compute the index according to Konica Minolta.
    /// </summary>
    /// <param name="spectrum25">The angle spectrum to use.</param>
    /// <param name="spectrum75">The angle spectrum to use.</param>
    /// <param name="bandpassCorrected">The bandpassCorrected calculation mode.</param>
    /// <returns>The Flop flop index according to Konica Minolta.</returns>
    private double FlopIndexKonicaMinolta(StdIlluminant stdIlluminant, StdObserver stdObserver, double[]? spectrum25, double[]? spectrum75, BandpassCorrectedState bandpassCorrected)
    {
        if (spectrum25 == null || spectrum75 == null)
        {
            return double.NaN;
        }

        var lab25 = LabChFromSpectrum(spectrum25, stdIlluminant, stdObserver, bandpassCorrected);
        var lab75 = LabChFromSpectrum(spectrum75, stdIlluminant, stdObserver, bandpassCorrected);

        return FlopIndexKonicaMinolta(lab25.L, lab75.L);
    }

    /// <summary>
    /// Computes the flop index according to Konica Minolta.
    /// The method uses the metallic flop index as decribed by Konica Minolta (patent JP 2009250930 A, grant date 2011-11-04).
    /// </summary>
    /// <param name="l25">The L* value measured at 25deg off of specular.</param>
    /// <param name="l75">The L* value measured at 75deg off of specular.</param>
    /// <returns>The Flop flop index according to Konica Minolta.</returns>
    public double FlopIndexKonicaMinolta(double l25, double l75)
    {
        // A ratio of lightness at two angles. Example: L25=80 and L75=40 give 2.0. L75=0 gives
        // infinity.
        return l25 / l75;
    }

    /// <summary>
    /// Computes the flop index according to DuPont/AlraLio.
    /// The method uses the metallic flop index as described by DuPont/AlraLio https://www.alralio.com/service-support/flop_index_what_is_it_and_how_do_you_measure_it
    /// </summary>
    /// <param name="l15">The L* value measured at 15deg off of specular.</param>
    /// <param name="l45">The L* value measured at 45deg off of specular.</param>
    /// <param name="l110">The L* value measured at 110deg off of specular.</param>
    /// <returns>The flop index according to  DuPont/AlraLio.</returns>
    public double FlopIndexDuPontAlraLio(double l15, double l45, double l110)
    {
        // l15 must be at least l110, because a negative base with a fractional exponent gives NaN.
        // Example: l15=100, l45=50, l110=20 give about 12.1.
        return 2.69 * Math.Pow(l15 - l110, 1.11) / Math.Pow(l45, 0.86);
    }

    #endregion

    public double CorrelatedHaze(double[] tSpectrumWhite, double[] tSpectrumBlack, StdIlluminant stdIlluminant, BandpassCorrectedState bandpassCorrected)
    {
        var stdObserver = StdObserver.TwoDegree;
        // Only C is kept as it is. Every other illuminant is replaced with A, and the observer is
        // always 2°.
        var ill = !ReferenceEquals(stdIlluminant, StdIlluminant.C) ? StdIlluminant.A : stdIlluminant;

        // Both spectra are resampled to the same default format, so inputs of different lengths
        // give comparable Y values.
        var format = SpectrumFormat.NewDefaultMaxRange;
        var tristimulusWhite = XYZxyFromSpectrum(spectrumHelper.ConvertSpectrumFormat(tSpectrumWhite, format), ill, stdObserver, bandpassCorrected);
        var tristimulusBlack = XYZxyFromSpectrum(spectrumHelper.ConvertSpectrumFormat(tSpectrumBlack, format), ill, stdObserver, bandpassCorrected);


        // Percentage of the over-black Y relative to the over-white Y, rounded to 2 decimals.
        // Example: 5 and 80 give 6.25.
        return Math.Round(100.0 * tristimulusBlack.Y / tristimulusWhite.Y, 2);
    }

    double IColorCoordinateCalculator.BrightnessIso2470(double[] spectrum) => BrightnessIso2470(spectrum);
    /// <summary>
    /// Calculates the ISO 2470 brightness from input spectrum values.
    /// </summary>
    /// <param name="spectrum">The spectrum with any number of values.</param>
    /// <returns>The R457 brightness of spectrum.</returns>
    public static double BrightnessIso2470(double[] spectrum)
    {
        // Resampled to 31 values first. Only the first 12 values are weighted.
        if (spectrum.Length != 31)
        {
            spectrum = SpectrumCalc.SpectrumHelper.ConvertSpectrumFormat(spectrum, 31);
        }
        double[] iso2470WeightningRatios =
        [
            1.0, 6.7, 18.2, 34.5, 57.6, 82.5, 100.0, 88.7, 53.1, 20.3, 5.6, 0.3
        ];
        int i = 0;
        double r457Brightness = 0.0;
        foreach (var weightningRatio in iso2470WeightningRatios)
        {
            r457Brightness += weightningRatio * spectrum[i];
            i++;
        }
        // The weights sum to 468.5, so dividing by 4.685 yields 100 times the weighted mean.
        // Example: a flat spectrum of 0.9 gives 90.
        r457Brightness /= 4.685;
        return r457Brightness;
    }
}
