using System.Collections.Generic;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Constants;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Constants;
using BandpassCorrectedState = Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState;

namespace Selratia.Domain.Interfaces.Computation;

/// <summary>
/// Calculates
/// </summary>
public interface IColorCoordinateCalculator
{
    /// <summary>
    /// returns B g ^ 8 r = 255 color int
    /// </summary>
    int GetIntRGB(IColorCoordRGB colorCoordRgb);

    /// <summary>
    /// The Html Hexadecimal color is given like #RRGGBB or in HTMLColor values (https://www.w3schools.com/html/html_colors_hex.asp)
    /// </summary>
    string GetHtmlHexadecimalColor(int rgb);

    /// <summary>
    /// The Html Hexadecimal color is given like #RRGGBB or in HTMLColor values (https://www.w3schools.com/html/html_colors_hex.asp)
    /// </summary>
    string GetHtmlHexadecimalColor(int r, int g, int b);

    /// <summary>
    /// Converts the integer rgb value to IColorCoordRGB. The integer is often used in the Enterprise database
    /// since it only uses one number instead of 3. Check out Recipe.ColorPreview property.
    /// </summary>
    IColorCoordRGB GetRGBFromInt(int intRgb);

    /// <summary>
    /// Converts a string consisting out of r, g, b values seperated with ';' like 255;255;255 to
    /// IColorCoordRgb.
    /// </summary>
    IColorCoordRGB GetRGBFromString(string colibriColorPreview);

    /// <summary>
    /// Creates ColorCoordinate from LabCh, RGB calculated directly nach CIELab to CIEXYZ
    /// </summary>
    IColorCoordinate ColorCoordFromLabCh(IColorCoordLabCh cieLabCh, ILight light);

    /// <summary>
    /// Creates ColorCoordinate from LabCh, RGB calculated directly nach CIELab to CIEXYZ
    /// </summary>
    IColorCoordinate ColorCoordFromLab(double l, double a, double b, ILight light);

    /// <summary>
    /// Creates ColorCoordinate from LabCh, RGB calculated directly nach CIELab to CIEXYZ
    /// </summary>
    IColorCoordinate ColorCoordFromLab(double l, double a, double b, BandpassCorrectedState bandpassCorrected);

    /// <summary>
    /// Creates ColorCoordinate from LabCh, RGB calculated directly nach CIELab to CIEXYZ
    /// </summary>
    IColorCoordinate ColorCoordFromXyz(double x, double y, double z, ILight light);

    /// <summary>
    /// Illuminant, observer and bandpass state must match how the spectrum was measured, or the
    /// color will be wrong.
    /// </summary>
    IColorCoordXYZxy XYZxyFromSpectrum(double[] spectrum, StdIlluminant stdIlluminant, StdObserver stdObserver, BandpassCorrectedState bandpassCorrected);

    IColorCoordLabCh LabChFromSpectrum(double[] spectrum, StdIlluminant stdIlluminant, StdObserver stdObserver, BandpassCorrectedState bandpassCorrected);

    IColorCoordXYZxy XYZxyFromSpectrum(double[] spectrum, ILight light);


    /// <summary>
    /// x and y are derived from X, Y and Z; for example X=Y=Z=10 gives x=y=1/3.
    /// </summary>
    IColorCoordXYZxy XYZxyFromXYZ(double cieX, double cieY, double cieZ);

    /// <summary>
    /// Rebuilds XYZ from Y and the chromaticity x, y.
    /// </summary>
    IColorCoordXYZxy XYZxyFromYxy(double cieY, double x, double y);

    IColorCoordLabCh LabChFromXYZxy(IColorCoordXYZxy colorCoordXYZxy, StdIlluminant stdIlluminant, StdObserver stdObserver, BandpassCorrectedState bandpassCorrected);

    IColorCoordLabCh LabChFromLab(double l, double a, double b);

    IColorCoordLabCh LabChFromRGB(int r, int g, int b);

    /// <summary>
    /// Extracts the LabCh values from a given JobMeasurement
    /// </summary>
    /// <param name="measurement">The JobMeasurement to extract the LabCh values from</param>
    /// <param name="stdIlluminant">the chosen illuminant</param>
    /// <param name="stdObserver">The chosen observer</param>
    /// <returns>A collection containing all LabCh values calculated from the measurement</returns>
    IList<IColorCoordLabCh> LabChValuesFromJobMeasurment(JobMeasurement measurement, StdIlluminant stdIlluminant, StdObserver stdObserver);

    /// <summary>
    /// Extracts the LabCh values from a given JobMeasurementData.
    /// </summary>
    /// <param name="measurement">The measurement</param>
    /// <param name="stdIlluminant">the chosen illuminant</param>
    /// <param name="stdObserver">The chosen observer</param>
    /// <returns>A collection containing all LabCh values calculated from the measurement</returns>
    IList<IColorCoordLabCh> LabChValuesFromJobMeasurment(AbstractJobMeasurementData measurement, StdIlluminant stdIlluminant, StdObserver stdObserver);

    /// <summary>
    /// Converts L, C and h to Lab, using a = C cos h and b = C sin h.
    /// </summary>
    IColorCoordLabCh LabChFromLCh(double l, double cieC, double h);

    /// <summary>
    /// Hue angle derived from a and b.
    /// </summary>
    double GetLowerH(double a, double b);

    /// <summary>
    /// Chroma is the square root of a squared plus b squared; for example a=3 and b=4 give C=5.
    /// </summary>
    double GetC(double a, double b);

    double GetA(double cieC, double cieh);

    double GetB(double cieC, double cieh);

    /// <summary>
    /// The white point must come from the same illuminant and observer that the Lab values were
    /// computed with.
    /// </summary>
    IColorCoordXYZxy XYZxyFromLabCh(IColorCoordLabCh colorCoordLabCh, IColorCoordXYZxy whitePoint);

    IColorCoordLabCh LabChFromXYZxy(IColorCoordXYZxy colorCoordXYZxy, IColorCoordXYZxy whitePoint);

    /// <summary>
    /// White point of the reference illuminant and observer.
    /// </summary>
    IColorCoordXYZxy GetWhitePoint(ILight light);

    IColorCoordXYZxy GetWhitePoint(StdIlluminant stdIlluminant, StdObserver stdObserver, BandpassCorrectedState bandpassCorrected);

    IColorCoordXYZxy GetWhitePoint(StdIlluminantObserver stdIlluminantObserver, BandpassCorrectedState bandpassCorrected);

    /// <summary>
    /// SelreRel also depends on the white point you pass in.
    /// </summary>
    IColorCoordLabCh SelreRelChFromXYZxy(IColorCoordXYZxy colorCoordXYZxy, IColorCoordXYZxy whitePoint);

    IColorCoordRGB StandardRGBFromXYZ(IColorCoordXYZxy colorCoordXYZxy, IColorCoordXYZxy whitePoint);

    IColorCoordRGB BetaRGBFromXYZ(IColorCoordXYZxy colorCoordXYZxy, IColorCoordXYZxy whitePoint);

    IColorCoordRGB AdobeRGBFromXYZ(IColorCoordXYZxy colorCoordXYZxy, IColorCoordXYZxy whitePoint);

    /// <summary>
    /// Converts CIELab to DIN99
    /// </summary>
    /// <param name="cieLabCh">the color in CIELab</param>
    /// <param name="kE99">Before calling this method, the calcConstants method must have been called and it's parameter kE99 then given to this method</param>
    /// <param name="kCH99">Before calling this method, the calcConstants method must have been called and it's parameter kCH99 then given to this method</param>
    IColorCoordLabCh DIN99LabChFromCIELabCh(IColorCoordLabCh cieLabCh, double kE99, double kCH99);

    /// <summary>
    /// specularIncluded states whether the spectrum was measured with the gloss included.
    /// </summary>
    IColorCoordinate ColorCoordFromSpectrum(double[] spectrum, ILight light, bool specularIncluded, BandpassCorrectedState bandpassCorrected);

    IColorCoordinate ColorCoordFromSpectrum(ReadOnlyColibriSpectrum spectrum, ILight light, BandpassCorrectedState bandpassCorrected);

    IColorCoordinate ColorCoordFromXYZxy(IColorCoordXYZxy cieXYZxy, ILight light);

    /// <summary>
    /// Adapts a color from one light to another so that it appears the same under the new light.
    /// </summary>
    IColorCoordinate FullChromaticAdaption(IColorCoordLabCh colorCoordinateFrom, ILight lightFrom, ILight lightTo);

    double DeltaELimitDin6175Part1(StdObserver stdObserver, StdIlluminant stdIlluminant, IColorCoordXYZxy xy);

    /// <summary>
    /// conformedNorms lists the norms the result conforms to, which need not be the target norm.
    /// </summary>
    double Whiteness(
        StdIlluminant stdIlluminant,
        StdObserver stdObserver,
        IColorCoordXYZxy colorCoordXYZxy,
        IColorCoordXYZxy whitePoint,
        TechnicalNorm targetNorm,
        out TechnicalNorm[] conformedNorms);

    /// <summary>
    /// Berger whiteness runs up to 100 for an ideal white.
    /// </summary>
    double WhitenessBerger(StdIlluminant stdIlluminant, StdObserver stdObserver,
        IColorCoordXYZxy colorCoordXYZxy);

    /// <summary>
    /// Like Whiteness, this reports which norms were met through conformedNorms.
    /// </summary>
    double Yellowness(
        StdObserver stdObserver,
        StdIlluminant stdIlluminant,
        IColorCoordXYZxy colorCoordXYZxy,
        TechnicalNorm targetNorm,
        out TechnicalNorm[] conformedNorms);

    double YellownessAstm1925Rev70(StdIlluminant stdIlluminant, IColorCoordXYZxy colorCoordXYZxy);

    double YellownessAstmE313Rev73(StdIlluminant stdIlluminant, IColorCoordXYZxy colorCoordXYZxy);

    double YellownessAstmE313Rev96(StdObserver stdObserver, StdIlluminant stdIlluminant, IColorCoordXYZxy colorCoordXYZxy);

    /// <summary>
    /// Returns the preview as a string of RGB values.
    /// </summary>
    string ColorPreview(Measurement measurement, StdIlluminantObserver stdIlluminantObserver, BandpassCorrectedState bandpassCorrected);

    /// <summary>
    /// Over-white and over-black spectra are combined into a single preview string.
    /// </summary>
    string ColorPreview(List<double[]> spectraOverWhite, List<double[]> spectraOverBlack,
        StdIlluminantObserver stdIlluminantObserver, BandpassCorrectedState bandpassCorrected);

    /// <summary>
    /// Preview under the default settings.
    /// </summary>
    string ColorPreviewDefault(IColorCoordinate colorCoordinate);

    /// <summary>
    /// Calculates a color preview from a lab value
    /// </summary>
    /// <returns>one rgb value, from 0-255, seperated by semicolon</returns>
    string ColorPreviewOfLabCh(IColorCoordLabCh colorCoordLabCh, StdIlluminant stdIlluminant, StdObserver stdObserver, BandpassCorrectedState bandpassCorrected);

	/// <summary>
	/// Overload that takes the stored spectrum entity in place of a raw array.
	/// </summary>
	IColorCoordXYZxy XYZxyFromSpectrum(Selratia.Domain.DbEntities.SampleAggregate.Spectrum spectrum, ILight light);

	/// <summary>
	/// Needs to have M48, D65 and WLS400_700. Takes the WLS most represented in the list
	/// </summary>
	ILight GetGlobalLight(Selratia.Domain.DbEntities.SampleAggregate.Spectrum overwhiteSpectrum);
    /// <summary>
    /// The light is chosen from the spectra as a group.
    /// </summary>
    ILight GetGlobalLight(IList<Selratia.Domain.DbEntities.SampleAggregate.Spectrum> overwhiteSpectra);

    ILight GetGlobalLight(int spectrumFormat, BandpassCorrectedState bandpassCorrected);

	/// <summary>
	/// Uses the light of the spectrum itself.
	/// </summary>
	IColorCoordinate ColorCoordFromSpectrum(Selratia.Domain.DbEntities.SampleAggregate.Spectrum spectrum);
    IColorCoordinate ColorCoordFromSpectrum(Selratia.Domain.DbEntities.SampleAggregate.Spectrum spectrum, StdIlluminant stdIlluminant, StdObserver stdObserver, BandpassCorrectedState bandpassCorrected);

	IColorCoordinate ColorCoordFromSpectrum(Selratia.Domain.DbEntities.SampleAggregate.Spectrum spectrum, ILight light);

	/// <summary>
	/// Adaptation worked out directly from the two white points.
	/// </summary>
	IColorCoordXYZxy FullChromaticAdaption(IColorCoordXYZxy colorCoordinateFrom, IColorCoordXYZxy whitePointFrom, IColorCoordXYZxy whitePointTo);

    /// <summary>
    /// Packs R, G and B into one int.
    /// </summary>
    int GetIntRGB(int r, int g, int b);

    IColorCoordRGB GetRgb(int r, int g, int b);
    string ColorPreview(IColorCoordRGB colorCoordRgb);

    /// <summary>
    /// The over-black color is optional and defaults to null.
    /// </summary>
    string ColorPreviewForIngredient(IColorCoordRGB overWhite, IColorCoordRGB overBlack = null);

    string ColorPreview(ICollection<IColorCoordRGB> colorCoordinates,
        ICollection<IColorCoordRGB> colorCoordinatesOverBlack = null);

    /// <summary>
    /// Flop index from lightness measured at two angles.
    /// </summary>
    double FlopIndexKonicaMinolta(double l25, double l75);
    /// <summary>
    /// Flop index from lightness measured at three angles.
    /// </summary>
    double FlopIndexDuPontAlraLio(double l15, double l45, double l110);
    /// <summary>
    /// Haze calculated from transmission spectra over white and over black.
    /// </summary>
    double CorrelatedHaze(
        double[] tSpectrumWhite,
        double[] tSpectrumBlack,
        StdIlluminant stdIlluminant, BandpassCorrectedState bandpassCorrected);

    
    /// <summary>
    /// from p 46 Multi-Flux Color measurement 
    /// </summary>
    double MfxIndex(
        Measurement measurement,
        StdIlluminant stdIlluminant,
        StdObserver stdObserver);

    /// <summary>
    /// from p 46 Multi-Flux Color measurement 
    /// </summary>
    double MfxIndex(double[] specGlossIncluded, double[] specGlossExcluded);

    /// <summary>
    /// Flop index worked out from a multi-angle measurement.
    /// </summary>
    double FlopIndex(
        Measurement measurement,
        StdIlluminant stdIlluminant,
        StdObserver stdObserver, BandpassCorrectedState bandpassCorrected);

	//created to fit with the former method using 10deg
    IColorCoordinate ColorCoordFromSpectrum(double[] spectrum, BandpassCorrectedState bandpassCorrected);

	/// <summary>
	/// The reverse of the combined preview: it splits one combined string back into over-white and
	/// over-black parts.
	/// </summary>
	void SplitWhiteBlackColorPreview(string combinedColorPreview, out string overWhiteColorPreview, out string overBlackColorPreview);
    /// <summary>
    /// Variant for ingredient previews, which are built by ColorPreviewForIngredient.
    /// </summary>
    void SplitWhiteBlackColorPreviewForIngredient(string combinedColorPreview, out string overWhiteColorPreview, out string overBlackColorPreview);
    /// <summary>
    /// Brightness worked out from the spectrum.
    /// </summary>
    double BrightnessIso2470(double[] spectrum);
    IColorCoordXYZxy GetWhitePoint(Selratia.Compute.Abstractions.Enums.IlluminantObserver illuminantObserver);
}
