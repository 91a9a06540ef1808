using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Constants;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Computation;
/// <summary>
/// Contains colors in different color spaces under one roof.
/// </summary>
public interface IColorCoordinate
{
    /// <summary>
    /// The lightness value
    /// </summary>
    double L { get; }

    /// <summary>
    /// The a value
    /// </summary>
    double a { get; }

    /// <summary>
    /// The b value
    /// </summary>
    double b { get; }

    /// <summary>
    /// The Chroma value
    /// </summary>
    double C { get; }

    /// <summary>
    /// The h value
    /// </summary>
    double h { get; }

    /// <summary>
    /// The X
    /// </summary>
    double X { get; }

    /// <summary>
    /// The Y
    /// </summary>
    double Y { get; }

    /// <summary>
    /// The Z
    /// </summary>
    double Z { get; }

    /// <summary>
    /// The x
    /// </summary>
    double x { get; }

    /// <summary>
    /// The y
    /// </summary>
    double y { get; }

    /// <summary>
    /// Red value
    /// </summary>
    int R { get; }

    /// <summary>
    /// Green value
    /// </summary>
    int G { get; }

    /// <summary>
    /// Blue value
    /// </summary>
    int B { get; }

    /// <summary>
    /// The Hunter L value.
    /// </summary>
    double LHunter { get; }

    /// <summary>
    /// The Hunter a value
    /// </summary>
    double aHunter { get; }

    /// <summary>
    /// The Hunter b value
    /// </summary>
    double bHunter { get; }

    /// <summary>
    /// Yellowness
    /// </summary>
    double YellownessAstmD1925Rev70 { get; }

    /// <summary>
    /// XYZ values and x, y from lab values.
    /// </summary>
    IColorCoordXYZxy XYZxy { get; }

    /// <summary>
    /// The cie lab values in CIElab coordinates
    /// </summary>
    IColorCoordLabCh LabCh { get; }

    /// <summary>
    /// The cie lab values in CIElab coordinates for use in a Hunter Gloss
    /// </summary>
    IColorCoordLabCh SelreRelCh { get; }

    /// <summary>
    /// Yellowness indices for the different editions of ASTM D1925 and E313; the editions give
    /// different values.
    /// </summary>
    double YellownessAstmD1925Rev75 { get; }

    double YellownessAstmE313Rev73 { get; }

    double YellownessAstmE313Rev84 { get; }

    double YellownessAstmE313Rev96 { get; }

    /// <summary>
    /// Opacity of the measured color.
    /// </summary>
    double Opacity { get; }

    /// <summary>
    /// CIE whiteness and tint, which are reported as a pair.
    /// </summary>
    double WhitenessCie { get; }

    double TintingCie { get; }

    /// <summary>
    /// Has to be calculated on the full color depth sample. This value is stored and is used for color approximation
    /// </summary>
    double ColorDepthCorrectionFactor { get; }

    /// <summary>
    /// The individual RGB color values as one single int.
    /// </summary>
    int RGB { get; }

    /// <summary>
    /// DeltaE Limit according to DIN 6175 Part 1
    /// </summary>
    double DeltaELimitDin6175Part1 { get; }

    /// <summary>
    /// For paper and board industry
    /// </summary>
    double JetnessMyDin55979Rev1989 { get; }

    /// <summary>
    /// For paper and board industry
    /// </summary>
    double TintIndexAstmE313Rev05 { get; }

    /// <summary>
    /// For automotive industry
    /// </summary>
    double MfxIndex { get; }

    /// <summary>
    /// For automotive industry
    /// </summary>
    double FlopIndex { get; }

    /// <summary>
    /// Jetness according to (MC) or Brightness Chort
    /// </summary>
    double JetnessMc { get; }

    /// <summary>
    /// Jetness according to (DM-Hoines)
    /// L < 25: "very black",
    /// 25 <= L < 35 : "black",
    /// 35 <= L < 40: "deep",
    /// 40 <= L < 50: ">neutral dark",
    /// 50 <= L < 60: "neutral",
    /// 60 <= L: "very neutral"
    /// L < 20,5 / 20,5 <= L < 31,5 / 31,5 <= L < 40 / 40 <= L < 50 / 50 <= L < 60.5 / 60.5 <= L 
    /// +/- 5 Points error allows
    /// DIN 55983
    /// </summary>
    double JetnessDm { get; }

    /// <summary>
    /// Undertone assessment according to DIN 55986
    /// L < 25: "very black",
    /// 25 <= L < 35 : "black",
    /// 35 <= L < 40: "deep",
    /// 40 <= L < 50: ">neutral dark",
    /// 50 <= L < 60: "neutral",
    /// 60 <= L: "very neutral"
    /// </summary>
    string UndertoneAssessment { get; }

    /// <summary>
    /// +/- 0.015 error allowed
    /// </summary>
    double Transparency { get; }

    /// <summary>
    /// Gets the contrast ratio, according to DIN 55987
    /// </summary>
    double Contrast { get; }

    /// <summary>
    /// Scale from 0 to 100 where 100 is the best value that can be achieved which means no color at all and equals the Berger value.
    /// </summary>
    double WhitenessBerger { get; }

    /// <summary>
    /// ASTM D1544 only works with bluish colors, and only makes sense with initial color hues. A short comparison table of values given in this ASTM and what is possible
    /// is found in ColorAssesmentCalculator.cs
    /// </summary>
    string SolvotiaColorScaleAstmD1544 { get; }

    /// <summary>
    /// Unlike the other values, the Solvotia scale result can be set, so it can be assigned after
    /// the color coordinate is created.
    /// </summary>
    string SolvotiaColorScale { get; set; }

    SolvotiaColorScaleResultDto SolvotiaColorScaleResult { get; set; }

    /// <summary>
    /// Light reflectance value according to ISO 2471 as percentage
    /// </summary>
    double LightReflectanceValue { get; }

    /// <summary>
    /// The standard RGB values in CIE RGBW
    /// </summary>
    IColorCoordRGB StandardRgb { get; }

    /// <summary>
    /// The standard RGB values as an integer: R + G * 256 + B * 256 * 256
    /// </summary>
    int SrgbInt { get; }

    /// <summary>
    /// The standard illuminant used to compute the color depending on stdIlluminantObserver
    /// </summary>
    StdIlluminant StdIlluminant { get; }

    /// <summary>
    /// The standard observer used to compute the color
    /// </summary>
    StdObserver StdObserver { get; }
}
