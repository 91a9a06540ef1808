/*
 * Turns a reflectance spectrum into a ColorCoordinateDS and exposes its values as typed properties
 * and as attributes looked up by name. The constructor computes one row through
 * CalculateColorCoordinateDs; SetMultiAngleSpectrum replaces the dataset with one row per measured
 * sequence and writes an MFX or flop index onto every row. The opacity, inverse opacity,
 * transparency and contrast methods compute from extra spectra and store the result in row 0. The
 * named properties read and write the row chosen by defaultRow and call Changed only when a value
 * really changes. Static helpers map attribute names to column names, captions and descriptions,
 * using lazily built caches shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Colorimetry;
using Selratia.Computation.Colorimetry;
using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Reporting;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Biz.Spectrum;

/// <summary>
/// Both interfaces are served from the same dataset, so the typed properties, the string lookups
/// and ColorCoordinateDS always see the same values.
/// </summary>
public class ColorCoordinateImpl : BOImpl, IColorCoordinateLegacy, IColorCoordinateData
{
    /// <summary>
    /// Set once by the constructor; the shorter constructor passes an empty name.
    /// </summary>
    private readonly string name;
    /// <summary>
    /// Column names of a fresh ColorCoordinate table, filled on the first GetAttributes call and
    /// shared by every instance afterwards.
    /// </summary>
    private static List<string> attributes;
    /// <summary>
    /// Set view of the cached column names, built on the first HasAttribute call, so each lookup is
    /// a hash check rather than a list scan.
    /// </summary>
    private static HashSet<string> attributesTable;
    /// <summary>
    /// Indexed by the ColorCoordinate enum value through AttributeName, so entry order must match
    /// the enum exactly; for example ColorCoordinate.MFXIndex is 28 and AttributeNames[28] is
    /// "MFXIndex".
    /// </summary>
    public static readonly string[] AttributeNames =
    [
        "Light",
        "Observer",
        "L",
        "a",
        "b",
        "C",
        "h",
        "X",
        "Y",
        "Z",
        "x",
        "y",
        "R",
        "G",
        "B",
        "L_hunter",
        "a_hunter",
        "b_hunter",
        "YI_ASTM_D1925_75",
        "YI_ASTM_E313_84",
        "YI_ASTM_E313_96",
        "Opacity",
        "WhitenessIndex_CIE",
        "ColorDepthCorrectionFactor",
        "RGB",
        "dE_Limit_DIN6175_1",
        "JETNESS_MY",
        "TI_ASTM_E313_05",
        "MFXIndex",
        "FlopIndex",
        "JETNESS_MC",
        "JETNESS_DM",
        "UNDERTONE_ASSESSMENT",
        "Transparency",
        "Contrast",
        "WhitenessBerger",
        "SolvotiaColorScaleASTM_D1544",
        "LRV",
        "InverseOpacity",
        "DL",
        "DA",
        "DB",
        "DC",
        "DH",
        "DE",
        "DE_94",
        "DL_HUNTER",
        "DA_HUNTER",
        "DE_CMC",
        "DB_HUNTER",
        "DE_HUNTER",
        "DE_2000",
        "DL_CMC",
        "DC_CMC",
        "DH_CMC",
        "DE_DIN99",
        "DL_2000",
        "DC_2000",
        "DH_2000",
        "DE_CAM02",
        "L_RD",
        "L_C",
        "A_C",
        "B_C",
        "C_C",
        "H_C",
        "L10_D",
        "A10_D",
        "B10_D",
        "C10_D",
        "H10_D",
        "LH_C",
        "AH_C",
        "BH_C",
        "LU10_D",
        "UU10_D",
        "VU10_D",
        "D_LAB_D50",
        "LW_C",
        "AW_C",
        "BW_C",
        "CW_C",
        "HW_C",
        "WB10",
        "WBU10",
        "YC_3",
        "DELTA_YI",
        "YI10",
        "WI313C",
        "D_LAB",
        "D_LAB_C",
        "dLab_dSb_Sa_substrate",
        "WAVELENGTH_MIN",
        "WAVELENGTH_MAX",
        "WAVELENGTH_OFFSET",
        "WAVELENGTH_COUNT",
        "WAVELENGTH_STEP",
        "WAVELENGTH_INTERVAL",
        "INTEGRATION_NUMBER",
        "INTEGRATION_TIME",
        "INTEGRATION_TYPE",
        "INTEGRATION_TIME_EFF",
        "Y_MIN",
        "Y_MAX",
        "Y_OFFSET",
        "TRANSPARENCY_OPACITY",
        "REFLECTANCE",
        "lStar_e",
        "aStar_e",
        "bStar_e",
        "C_e",
        "h_e",
        "X_e",
        "Y_e",
        "Z_e"
    ];
    /// <summary>
    /// Each member's value is its position in AttributeNames; a new member needs a matching entry
    /// at the same index, otherwise AttributeName returns the wrong name or indexes past the end of
    /// the array.
    /// </summary>
    public enum ColorCoordinate
    {
        Light               =  0,
        Observer            =  1,
        L                   =  2,
        a                   =  3,
        b                   =  4,
        C                   =  5,
        h                   =  6,
        X                   =  7,
        Y                   =  8,
        Z                   =  9,
        x                   = 10,
        y                   = 11,
        R                   = 12,
        G                   = 13,
        B                   = 14,
        L_hunter            = 15,
        a_hunter            = 16,
        b_hunter            = 17,
        YI_ASTM_D1925_75    = 18,
        YI_ASTM_E313_84     = 19,
        YI_ASTM_E313_96     = 20,
        Opacity             = 21,
        WhitenessIndex_CIE  = 22,
        ColorDepthCorrectionFactor = 23,
        RGB                 = 24,
        dE_Limit_DIN6175_1  = 25,
        JETNESS_MY          = 26,
        TI_ASTM_E313_05     = 27,
        MFXIndex            = 28,
        FlopIndex           = 29,
        JETNESS_MC          = 30,
        JETNESS_DM          = 31,
        UNDERTONE_ASSESSMENT= 32,
        Transparency        = 33,
        Contrast            = 34,
        WhitenessBerger     = 35,
        SolvotiaColorScaleASTM_D1544 = 36,
        LRV                 = 37,
        InverseOpacity      = 38,
        DL = 39,
        DA = 40,
        DB = 41,
        DC = 42,
        DH = 43,
        DE = 44,
        DE_94 = 45,
        DL_HUNTER = 46,
        DA_HUNTER = 47,
        DE_CMC = 48,
        DB_HUNTER = 49,
        DE_HUNTER = 50,
        DE_2000 = 51,
        DL_CMC = 52,
        DC_CMC = 53,
        DH_CMC = 54,
        DE_DIN99 = 55,
        DL_2000 = 56,
        DC_2000 = 57,
        DH_2000 = 58,
        DE_CAM02 = 59,
        L_RD = 60,
        L_C = 61,
        A_C = 62,
        B_C = 63,
        C_C = 64,
        H_C = 65,
        L10_D = 66,
        A10_D = 67,
        B10_D = 68,
        C10_D = 69,
        H10_D = 70,
        LH_C = 71,
        AH_C = 72,
        BH_C = 73,
        LU10_D = 74,
        UU10_D = 75,
        VU10_D = 76,
        D_LAB_D50 = 77,
        LW_C = 78,
        AW_C = 79,
        BW_C = 80,
        CW_C = 81,
        HW_C = 82,
        WB10 = 83,
        WBU10 = 84,
        YC_3 = 85,
        DELTA_YI = 86,
        YI10 = 87,
        WI313C = 88,
        D_LAB = 89,
        D_LAB_C = 90,
        dLab_dSb_Sa_substrate = 91,
        WAVELENGTH_MIN = 92,
        WAVELENGTH_MAX = 93,
        WAVELENGTH_OFFSET = 94,
        WAVELENGTH_COUNT = 95,
        WAVELENGTH_STEP = 96,
        WAVELENGTH_INTERVAL = 97,
        INTEGRATION_NUMBER = 98,
        INTEGRATION_TIME = 99,
        INTEGRATION_TYPE = 100,
        INTEGRATION_TIME_EFF = 101,
        Y_MIN = 102,
        Y_MAX = 103,
        Y_OFFSET = 104,
        TRANSPARENCY_OPACITY = 105,
        REFLECTANCE = 106,
        lStar_e = 107,
        aStar_e = 108,
        bStar_e = 109,
        C_e = 110,
        h_e = 111,
        X_e = 112,
        Y_e = 113,
        Z_e = 114,
    }


    /// <summary>
    /// Reference spectrum from the constructor; its length is the target length every later
    /// spectrum is resampled to, and SpectrumData wraps it.
    /// </summary>
    private readonly double[]           spectrum;
    /// <summary>
    /// Illuminant and observer used for every coordinate calculation of this instance; also exposed
    /// as IIlluminantObserver.
    /// </summary>
    private readonly ICoordCalcCondition coordCalcCondition;
    /// <summary>
    /// Not readonly because SetMultiAngleSpectrum replaces it with a descriptor built from sequence
    /// 1.
    /// </summary>
    private ISpectrumDescriptor              spectrumDescriptor;
    /// <summary>
    /// Passed to every coordinate, light and difference calculation, so all results of one instance
    /// share the same bandpass treatment.
    /// </summary>
    private readonly BandpassCorrectedState  bandpassCorrectedState;
    /// <summary>
    /// Holds exactly one row after construction and one row per requested sequence after
    /// SetMultiAngleSpectrum; row 0 also carries opacity, transparency and contrast.
    /// </summary>
    private ColorCoordinateDS colorCoordinateDs;

    /// <summary>
    /// Delegates with an empty name; all other work happens in the main constructor.
    /// </summary>
    public ColorCoordinateImpl(double[] spectrum, ISpectrumDescriptor spectrumDescriptor, ICoordCalcCondition coordCalcCondition, double[] whitebase, ColorDepthLevel targetColorDepth, BandpassCorrectedState bandpassCorrectedState)
        : this(spectrum, spectrumDescriptor, coordCalcCondition, whitebase, targetColorDepth, "", bandpassCorrectedState)
    {
    }

    /// <summary>
    /// White reference handed to ColorCoordinateEx.GetColorCoordinateDs together with the color
    /// depth level.
    /// </summary>
    private readonly double[] whitebase;
    /// <summary>
    /// Requested color depth; AUTO makes CalculateColorCoordinateDs search for the nearest standard
    /// for each spectrum.
    /// </summary>
    private readonly ColorDepthLevel   targetColorDepth;

    /// <summary>
    /// NaN until SetMultiAngleSpectrum finds a D8 geometry with exactly two sequences; reset to NaN
    /// on every call.
    /// </summary>
    private double mfxIndex = double.NaN;
    /// <summary>
    /// NaN until SetMultiAngleSpectrum finds a supported multi-angle geometry with the matching
    /// sequence count; reset on every call.
    /// </summary>
    private double flopIndex = double.NaN;
    /// <summary>
    /// Color depth actually used for the most recent calculation: targetColorDepth, or the standard
    /// found when that is AUTO.
    /// </summary>
    private ColorDepthLevel actualColorDepthStandard = ColorDepthLevel.DEFAULT;

    /// <summary>
    /// Every field must be assigned before CalculateColorCoordinateDs runs, because that method
    /// reads spectrum, spectrumDescriptor, coordCalcCondition, whitebase, targetColorDepth and
    /// bandpassCorrectedState.
    /// </summary>
    public ColorCoordinateImpl(double[] spectrum, ISpectrumDescriptor spectrumDescriptor, ICoordCalcCondition coordCalcCondition, double[] whitebase, ColorDepthLevel targetColorDepth, string name, BandpassCorrectedState bandpassCorrectedState)
    {
        this.spectrum          = spectrum;
        this.coordCalcCondition    = coordCalcCondition;
        this.spectrumDescriptor = spectrumDescriptor;
        this.whitebase         = whitebase;
        this.targetColorDepth  = targetColorDepth;
        this.name              = name;
        this.bandpassCorrectedState = bandpassCorrectedState;

        // The new instance starts with exactly one row; CalculateColorCoordinateDs throws if the
        // dataset it gets back has any other row count.
        colorCoordinateDs = CalculateColorCoordinateDs(spectrum);

        // set these values back to NaN
        colorCoordinateDs.ColorCoordinate[0].Opacity = double.NaN;
        // After this, only CalculateOpacity and CalculateInverseOpacity put a number into these
        // two columns.
        colorCoordinateDs.ColorCoordinate[0].InverseOpacity = double.NaN;
    }

    /// <summary>
    /// Resamples the input to the reference length, settles the color depth standard, then computes
    /// a single-row dataset. For example, a 31-point spectrum with a 401-point reference is
    /// converted to 401 points first, matching the light instance built from spectrum.Length.
    /// </summary>
    private ColorCoordinateDS CalculateColorCoordinateDs(double[] theSpectrum)
    {
        if (theSpectrum.Length != spectrum.Length)
        {
            theSpectrum = SpectrumHelper.ConvertSpectrumFormat(theSpectrum, spectrum.Length);
        }

        // Starts from the requested level on each call, so an AUTO result left by an earlier
        // spectrum does not carry over to the next one.
        actualColorDepthStandard = targetColorDepth;

        if (targetColorDepth == ColorDepthLevel.AUTO)
        {
            // This calculator and its dependencies are built fresh on each AUTO call and are used
            // only for the nearest-standard search below.
            var particle = new ColorStrengthCalculator(new ColorStrengthCalculatorStateless(new KubelkaMunkTransform(), new ColorDepthCalculator(new KubelkaMunkTransform(), new LightFactory()), new LightFactory(), new SpectrumHelper()));
            // The light table is sized to the reference length, which is why the input spectrum
            // was resampled above.
            var light = LightFactory.GetInstance(spectrum.Length, coordCalcCondition.Observer, coordCalcCondition.Illuminant, bandpassCorrectedState);
            // Specular-included measurements count as SPIN and all others as SPEX, taken from the
            // current descriptor.
            var measType = spectrumDescriptor.GlossIncluded ? SpecularType.SPIN : SpecularType.SPEX;
            // The same spectrum fills both spectrum slots; every other slot except the light is
            // left null.
            IColorStrengthParameters parameter = new ColorStrengthParameters(new ReadOnlyColibriSpectrum(theSpectrum, measType, false, false),
                new ReadOnlyColibriSpectrum(theSpectrum, measType, false, false), null, null, null, null, null, 
                light, null, null, null, null);

            particle.ColorStrengthParameters = parameter;
            // The nearest standard is cast to ColorDepthLevel and replaces the requested AUTO
            // level for the calculation below.
            actualColorDepthStandard = (ColorDepthLevel)particle.GetNearestColorDepthStandard(light, 
                new ReadOnlyColibriSpectrum(theSpectrum, measType, false, false));
        }           

        var newColorCoordinateDs = ColorCoordinateEx.GetColorCoordinateDs(theSpectrum, spectrumDescriptor, coordCalcCondition, whitebase, actualColorDepthStandard, bandpassCorrectedState);
        // Callers index row 0 of the result, and SetMultiAngleSpectrum merges one row per
        // sequence, so any other row count is rejected with an exception.
        if (newColorCoordinateDs.ColorCoordinate.Count != 1)
        {
            throw new Exception("ColorCoordinateImpl needs a color coordinate DS with a single row");
        }
        return newColorCoordinateDs;
    }

    /// <summary>
    /// Stays at its default until SetMultiAngleSpectrum sets it from sequence 1;
    /// GetAttributeAsString checks it for null before using it.
    /// </summary>
    private GeometryType geometry;
    public GeometryType Geometry => geometry;

    /// <summary>
    /// Reflects the last spectrum processed, so after SetMultiAngleSpectrum with AUTO it is the
    /// standard found for the last sequence in the list.
    /// </summary>
    public ColorDepthLevel ActualColorDepthStandard => actualColorDepthStandard;

    /// <summary>
    /// Uses sequence 1 as the default, which makes row 0 the row behind ColorCoordinateRow and the
    /// named properties.
    /// </summary>
    public void SetMultiAngleSpectrum(ISpectrumCollection multiAngleSpectrum, int[] sequences)
    {
            SetMultiAngleSpectrum(multiAngleSpectrum, sequences, 1);
    }

    /// <summary>
    /// Rows are appended in the order of sequences, but the flop lookups below use a sequence
    /// number minus one as the row index, so the two agree only when sequences lists 1..n in
    /// ascending order. defaultSequence must lie between 1 and the number of sequences, because
    /// ColorCoordinateRow indexes with it directly.
    /// </summary>
    public void SetMultiAngleSpectrum(ISpectrumCollection multiAngleSpectrum, int[] sequences, int defaultSequence)
    {
        // Starting a new dataset drops every earlier row, including opacity, transparency and
        // contrast values stored in row 0.
        colorCoordinateDs = new ColorCoordinateDS();


        mfxIndex = double.NaN;
        flopIndex = double.NaN;


        var hasCoordinates = false;
        var seqAspecularAngle15 = 0;
        var seqAspecularAngle25 = 0;
        var seqAspecularAngle45 = 0;
        var seqAspecularAngle75 = 0;
        var seqAspecularAngle110 = 0;

        // One-based sequence number converted to a zero-based row index; GetColorCoordinateRow
        // also falls back to this row for out-of-range requests.
        defaultRow = defaultSequence - 1;

        foreach (var sequence in sequences)
        {
            var spectrum = multiAngleSpectrum.GetSpectrum(sequence);
            // Each call resamples to the reference length and, under AUTO, reassigns
            // actualColorDepthStandard for this spectrum.
            var colorCoordinateSingleDs = CalculateColorCoordinateDs(spectrum.YData);
            // Appends this sequence's single row to the combined dataset.
            colorCoordinateDs.Merge(colorCoordinateSingleDs);

        }

        // Geometry and descriptor always come from sequence 1, whatever the sequences list holds;
        // the loop above ran with the previous descriptor, and the new one applies to later
        // calculations.
        var firstSpectrum = multiAngleSpectrum.GetSpectrum(1);
        geometry = firstSpectrum.Geometry;
        spectrumDescriptor = new SpectrumDescriptorImpl(firstSpectrum);
        // D8 instruments get an MFX index only when exactly two sequences were requested, and it
        // is computed from sequences 1 and 2 by number.
        if (geometry == GeometryType.GEOMETRY_D8_SCI_SCE ||
            geometry == GeometryType.GEOMETRY_D8)
        {
            if (sequences.Length==2)
            {
                var next = multiAngleSpectrum.GetSpectrum(2);

                mfxIndex = ColorimetricCalculator.MfxIndex(firstSpectrum.YData, next.YData);
            }
        }
        else if (geometry == GeometryType.GEOMETRY_MA3_Circular)
        {
            // Each multi-angle geometry is accepted only when the sequence count equals its angle
            // count (3, 4, 5 or 6); otherwise hasCoordinates stays false and the flop index stays
            // NaN.
            if (sequences.Length == 3)
            {
                seqAspecularAngle25 = GeometryType.GEOMETRY_MA3_Circular.GetSequenceFromAspecularAngle(25);
                seqAspecularAngle45 = GeometryType.GEOMETRY_MA3_Circular.GetSequenceFromAspecularAngle(45);
                seqAspecularAngle75 = GeometryType.GEOMETRY_MA3_Circular.GetSequenceFromAspecularAngle(75);
                hasCoordinates = true;
            }
        }
        else if (geometry == GeometryType.GEOMETRY_MA4_Circular)
        {
            if (sequences.Length == 4)
            {
                seqAspecularAngle25 = GeometryType.GEOMETRY_MA4_Circular.GetSequenceFromAspecularAngle(25);
                seqAspecularAngle45 = GeometryType.GEOMETRY_MA4_Circular.GetSequenceFromAspecularAngle(45);
                seqAspecularAngle75 = GeometryType.GEOMETRY_MA4_Circular.GetSequenceFromAspecularAngle(75);
                hasCoordinates = true;
            }
        }
        else if (geometry == GeometryType.GEOMETRY_MA5_Planar)
        {
            if (sequences.Length == 5)
            {
                seqAspecularAngle15 = GeometryType.GEOMETRY_MA5_Planar.GetSequenceFromAspecularAngle(15);
                seqAspecularAngle45 = GeometryType.GEOMETRY_MA5_Planar.GetSequenceFromAspecularAngle(45);
                seqAspecularAngle110 = GeometryType.GEOMETRY_MA5_Planar.GetSequenceFromAspecularAngle(110);
                hasCoordinates = true;
            }
        }
        else if (geometry == GeometryType.GEOMETRY_MA6_Planar)
        {
            if (sequences.Length == 6)
            {
                seqAspecularAngle15 = GeometryType.GEOMETRY_MA6_Planar.GetSequenceFromAspecularAngle(15);
                seqAspecularAngle45 = GeometryType.GEOMETRY_MA6_Planar.GetSequenceFromAspecularAngle(45);
                seqAspecularAngle110 = GeometryType.GEOMETRY_MA6_Planar.GetSequenceFromAspecularAngle(110);
                hasCoordinates = true;
            }
        }

        if (hasCoordinates)
        {
            // Circular geometries compute flop from L at 25 and 75 degrees aspecular with
            // FlopIndexKonicaMinolta; planar ones use L at 15, 45 and 110 degrees with
            // FlopIndexDuPontAlraLio.
            if (geometry == GeometryType.GEOMETRY_MA3_Circular ||
                 geometry == GeometryType.GEOMETRY_MA4_Circular)
            {
                // The sequence number returned for an angle is converted to a row index by
                // subtracting one.
                var L25 = colorCoordinateDs.ColorCoordinate[seqAspecularAngle25 - 1].L;
                var L75 = colorCoordinateDs.ColorCoordinate[seqAspecularAngle75 - 1].L;

                flopIndex = ColorCoordinateCalculator.FlopIndexKonicaMinolta(L25, L75);
            }
            else if (geometry == GeometryType.GEOMETRY_MA5_Planar ||
                      geometry == GeometryType.GEOMETRY_MA6_Planar)
            {
                var L15 = colorCoordinateDs.ColorCoordinate[seqAspecularAngle15 - 1].L;
                var L45 = colorCoordinateDs.ColorCoordinate[seqAspecularAngle45 - 1].L;
                var L110 = colorCoordinateDs.ColorCoordinate[seqAspecularAngle110 - 1].L;

                flopIndex = ColorCoordinateCalculator.FlopIndexDuPontAlraLio(L15, L45, L110);
            }
        }

        // Add MFX and Flop as independent columns
        for (var i = 0; i < sequences.Length; i++)
        {
            // Every row receives the same MFX and flop values, NaN where none was computed, so any
            // row can report them on its own.
            colorCoordinateDs.ColorCoordinate[i].MFXIndex = mfxIndex;
            colorCoordinateDs.ColorCoordinate[i].FlopIndex = flopIndex;
        }
    }


    /// <summary>
    /// Stores the result in row 0, not in the defaultRow row that OpacityProp reads; the two
    /// coincide when the default sequence is 1.
    /// </summary>
    public double CalculateOpacity(ISpectrumLegacy overWhite, ISpectrumLegacy overBlack)
    {
        var opacity = ColorCoordinateEx.CalculateOpacity(overWhite, overBlack);
        colorCoordinateDs.ColorCoordinate[0].Opacity = opacity;
        return opacity;
    }

    /// <summary>
    /// Same pattern as CalculateOpacity: compute through ColorCoordinateEx, store in row 0, return
    /// the value.
    /// </summary>
    public double CalculateInverseOpacity(ISpectrumLegacy overWhite, ISpectrumLegacy overBlack)
    {
        var inverseOpacity = ColorCoordinateEx.CalculateInverseOpacity(overWhite, overBlack);
        colorCoordinateDs.ColorCoordinate[0].InverseOpacity = inverseOpacity;
        return inverseOpacity;
    }

    /// <summary>
    /// Computes with Transparency, stores the result in row 0 and returns it, NaN included.
    /// </summary>
    public double CalculateTransparency(ISpectrumLegacy overWhite, ISpectrumLegacy overBlack, ISpectrumLegacy substrateOverWhite, ICoordCalcCondition illuminantObserver)
    {
        var transparency = Transparency(overWhite, overBlack, substrateOverWhite, illuminantObserver);
        colorCoordinateDs.ColorCoordinate[0].Transparency = transparency;
        return transparency;
    }

    /// <summary>
    /// Resolved once when the type is initialised; if ServiceLocator.ObjectFactory is null at that
    /// moment, the null-conditional call leaves this field null for the lifetime of the process.
    /// </summary>
    private static readonly ColorimetricCalculator ColorimetricCalculator = ServiceLocator.ObjectFactory?.Create<ColorimetricCalculator>();
    private static readonly IColorCoordinateCalculator ColorCoordinateCalculator = ServiceLocator.ObjectFactory?.Create<IColorCoordinateCalculator>();


    /// <summary>
    /// Returns NaN unless all three spectra are given and the substrate Y is not near zero. The
    /// coordinates use the illuminantObserver argument, not this instance's condition. Example: Y
    /// over white 60, over black 20, substrate 80 gives sqrt(40 × (10000/80 − 20)) = sqrt(40 × 105)
    /// ≈ 64.8; a negative product makes Math.Sqrt return NaN.
    /// </summary>
    public double Transparency(ISpectrumLegacy overWhite, ISpectrumLegacy overBlack, ISpectrumLegacy substrateOverWhite, ICoordCalcCondition illuminantObserver)
    {
        var transparency = double.NaN;

        if (overWhite != null && overBlack != null && substrateOverWhite != null)
        {
            ISpectrumDescriptor spec = new SpectrumDescriptorImpl(overWhite);
            var coordOver = ColorCoordinateEx.GetColorCoordinateDs(overWhite.YData, spec, illuminantObserver, bandpassCorrectedState);
            spec = new SpectrumDescriptorImpl(overBlack);
            var coordGrove = ColorCoordinateEx.GetColorCoordinateDs(overBlack.YData, spec, illuminantObserver, bandpassCorrectedState);
            spec = new SpectrumDescriptorImpl(substrateOverWhite);
            var coordWhiteside = ColorCoordinateEx.GetColorCoordinateDs(substrateOverWhite.YData, spec, illuminantObserver, bandpassCorrectedState);

            var rtOver = coordOver.ColorCoordinate[0].Y;
            var rtGrove = coordGrove.ColorCoordinate[0].Y;
            var rtWhiteSide = coordWhiteside.ColorCoordinate[0].Y;

            // Guards the 10000 / rtWhiteSide division against a zero or near-zero substrate Y.
            if (Math.Abs(rtWhiteSide) > 1e-7)
            {
                transparency = Math.Sqrt((rtOver - rtGrove)*(10000/rtWhiteSide - rtGrove));
            }
        }

        return transparency;
    }

    /// <summary>
    /// Reads row 0; NaN means CalculateContrast was never called or the row holds no contrast
    /// value.
    /// </summary>
    public double Contrast
    {
        get
        {
            if (!colorCoordinateDs.ColorCoordinate[0].IsContrastNull())
            {
                return colorCoordinateDs.ColorCoordinate[0].Contrast;
            }
            return double.NaN;
        }
    }

    /// <summary>
    /// Computes with GetContrast and stores the result in row 0 so the Contrast property and the
    /// attribute lookups can report it.
    /// </summary>
    public double CalculateContrast(ISpectrumLegacy overWhite, ISpectrumLegacy overBlack, ICoordCalcCondition illuminantObserver)
    {
        var contrast = GetContrast(overWhite, overBlack, illuminantObserver);
        colorCoordinateDs.ColorCoordinate[0].Contrast = contrast;
        return contrast;
    }

    /// <summary>
    /// Builds a one-entry illuminant table from condition and returns dE of the first
    /// color-difference row between the over-white and over-black spectra; NaN when either spectrum
    /// is null. Nothing is stored here.
    /// </summary>
    public double GetContrast(ISpectrumLegacy overWhite, ISpectrumLegacy overBlack, ICoordCalcCondition condition)
    {
        var contrast = double.NaN;

        if (overWhite != null && overBlack != null)
        {
            var illuminant = new IlluminantDS();
            illuminant.Illuminant.AddIlluminantRow(condition.Illuminant, condition.Observer, true);

            contrast = ColorimetricCalculator.GetColorDifference(overWhite.YData, new SpectrumDescriptorImpl(overWhite), overBlack.YData, new SpectrumDescriptorImpl(overBlack), illuminant, condition, null, null, bandpassCorrectedState, bandpassCorrectedState).ColorDifference[0].dE;
        }

        return contrast;
    }

    public ColorCoordinateDS ColorCoordinateDS => colorCoordinateDs;

    #region named row

    /// <summary>
    /// A row outside 0..Count-1 falls back to the default row; for example, with three rows a
    /// request for row 5 returns row defaultRow.
    /// </summary>
    private ColorCoordinateDS.ColorCoordinateRow GetColorCoordinateRow(int row)
    {
        if (row < 0 || row > colorCoordinateDs.ColorCoordinate.Count - 1)
        {
            return colorCoordinateDs.ColorCoordinate[defaultRow];
        }

        return colorCoordinateDs.ColorCoordinate[row];
    }

    /// <summary>
    /// Every named property below reads and writes this row, so changing defaultRow redirects all
    /// of them.
    /// </summary>
    public ColorCoordinateDS.ColorCoordinateRow ColorCoordinateRow => colorCoordinateDs.ColorCoordinate[defaultRow];

    /// <summary>
    /// Zero until SetMultiAngleSpectrum sets it from its defaultSequence argument.
    /// </summary>
    private int defaultRow = 0;

    #endregion

    /// <summary>
    /// Created once per instance and exposed as OID.
    /// </summary>
    private readonly Guid guid = SequentialGuidCreator.NewGuid();

    #region row attribute only

    /// <summary>
    /// Case-sensitive lookup against the dataset's column names, so "l" does not match "L".
    /// </summary>
    public static bool HasAttribute(string attribute)
    {
        if (attributesTable == null)
        {
            attributesTable = new HashSet<string>(GetAttributes());
        }

        return attributesTable.Contains(attribute);
    }

    /// <summary>
    /// Returns the shared cached list itself, so a caller that changes it changes what every later
    /// call and HasAttribute sees.
    /// </summary>
    public static List<string> GetAttributes()
    {
        if (attributes == null)
        {
            var enumerator = new ColorCoordinateDS().ColorCoordinate.Columns.GetEnumerator();
            attributes = [];

            while (enumerator.MoveNext())
            {
                // Column order follows the ColorCoordinate table definition, not AttributeNames.
                attributes.Add(((DataColumn)enumerator.Current)?.ColumnName);
            }
        }

        return attributes;
    }

    public string GetAttributeAsString(string attribute, string format)
    {
        return GetAttributeAsString(attribute, format, 0);
    }

    /// <summary>
    /// Multi-angle data, or D8 data with more than one row, returns per-angle values except for MFX
    /// and flop, which are identical on every row. A positive sequence selects row sequence−1,
    /// falling back to row 0 when out of range and to an empty string when there are no rows; zero
    /// or a negative value joins every row with '\n', for example "50.1\n45.2\n40.0" with format
    /// "F1".
    /// </summary>
    public string GetAttributeAsString(string attribute, string format, int getMultiAngleSequence)
    {
        // ugly hack for D8 to behave like multi angle for specific attributes
        if (geometry != null && (geometry.IsMultiAngle ||
                                 ((geometry == GeometryType.GEOMETRY_D8 && colorCoordinateDs.ColorCoordinate.Count > 1))))
            {
                if (AttributeName(ColorCoordinate.MFXIndex) != attribute &&
                    AttributeName(ColorCoordinate.FlopIndex) != attribute)
                {
                    if (getMultiAngleSequence > 0)
                    {
                        ColorCoordinateDS.ColorCoordinateRow singleRow;
                        if (colorCoordinateDs.ColorCoordinate.Count >= getMultiAngleSequence)
                        {
                            singleRow = colorCoordinateDs.ColorCoordinate[getMultiAngleSequence - 1];
                        }
                        else if (colorCoordinateDs.ColorCoordinate.Count > 0)
                        {
                            singleRow = colorCoordinateDs.ColorCoordinate[0];
                        }
                        else
                        {
                            return "";
                        }
                        
                        return CreateStringValue(singleRow[attribute], format);
                    }

                    var multiAngleStringBuilder = new System.Text.StringBuilder();
                    var first = true;
                    foreach (var coord in colorCoordinateDs.ColorCoordinate)
                    {
                        if (first)
                        {
                            first = false;
                        }
                        else
                        {
                            multiAngleStringBuilder.Append('\n');
                        }
                        multiAngleStringBuilder.Append(CreateStringValue(coord[attribute], format));
                    }

                    return multiAngleStringBuilder.ToString();
                }
            }

        // Single-angle data, and the MFX and flop attributes, come from the default row only.
        return CreateStringValue(ColorCoordinateRow[attribute], format);

    }

    /// <summary>
    /// Only double values use the format string; every other value, including int columns, uses its
    /// own ToString.
    /// </summary>
    private static string CreateStringValue(object value, string format)
    {
        if (value is double)
        {
            return ((double)value).ToString(format);
        }
        else
        {
            return value.ToString();
        }
    }

    /// <summary>
    /// A positive sequence returns at most one value taken from row sequence−1, with out-of-range
    /// rows falling back to the default row; otherwise every row is read in order. Only double and
    /// int values are added, ints widened to double, so the list can be shorter than the row count.
    /// </summary>
    public List<double> GetAttributeAsDouble(string attribute, int getMultiAngleSequence)
    {
        var listOfDouble = new List<double>();
        if (getMultiAngleSequence > 0)
        {
            var value = GetColorCoordinateRow(getMultiAngleSequence - 1)[attribute];
            if (value is double)
            {
                listOfDouble.Add((double)value);
            }

            if (value is int)
            {
                listOfDouble.Add((int)value);
            }

            return listOfDouble;
        }

        for (var i = 0; i < (ColorCoordinateDS.ColorCoordinate.Count); i++)
        {
            var value = GetColorCoordinateRow(i)[attribute];
            if (value is double)
            {
                listOfDouble.Add((double)value);
            }

            if (value is int)
            {
                listOfDouble.Add((int)value);
            }
        }

        return listOfDouble;
    }

    /// <summary>
    /// Reads the default row; any value that is neither double nor int, such as a null column or a
    /// string, gives NaN.
    /// </summary>
    public double GetAttributeAsDouble(string attribute)
    {
        var value = ColorCoordinateRow[attribute];
        if (value is double)
        {
            return (double)value;
        }
        else if (value is int)
        {
            return (int)value;
        }

        return double.NaN;
    }

    /// <summary>
    /// Looks up the literal "Coord " plus the mapped name and falls back to that name when the
    /// lookup returns its key unchanged. For example "R" maps to "R_RGB", the key becomes "Coord
    /// R_RGB", and without a translation the caption is "R_RGB".
    /// </summary>
    public static string GetCaption(string attribute)
    {
        attribute = GetAttributeName(attribute);

        var caption = "Coord " + attribute;
        var literal = Literals.Instance.GetLiteral(caption);
        return literal == caption ? attribute : literal;
    }

    /// <summary>
    /// Only R, G and B are renamed, to R_RGB, G_RGB and B_RGB, for literal keys; all other names
    /// pass through unchanged.
    /// </summary>
    private static string GetAttributeName(string attribute)
    {
        if ("R" == attribute)
        {
            attribute = "R_RGB";
        }
        else if ("G" == attribute)
        {
            attribute = "G_RGB";
        }
        else if ("B" == attribute)
        {
            attribute = "B_RGB";
        }

        return attribute;
    }

    /// <summary>
    /// Uses the "CoordDescription " literal key; when it has no translation the description falls
    /// back to the caption.
    /// </summary>
    public static string GetDescription(string attribute)
    {
        var description = "CoordDescription " + GetAttributeName(attribute);

        var literal = Literals.Instance.GetLiteral(description);
        return literal == description ? GetCaption(attribute) : literal;
    }

    /// <summary>
    /// The enum value is used directly as the array index, so this relies on the enum and
    /// AttributeNames staying aligned.
    /// </summary>
    public static string AttributeName(ColorCoordinate coord)
    {
        return AttributeNames[(int)coord];
    }

    #endregion

    #region IColorCoordinate Members

    /// <summary>
    /// The calculation condition is returned as is, under its illuminant and observer interface.
    /// </summary>
    public IIlluminantObserver IIlluminantObserver => coordCalcCondition;

    /// <summary>
    /// A null column reads as an empty string; the setter writes and raises Changed only when the
    /// new value differs from the stored one.
    /// </summary>
    public string Light
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsLightNull() ? "" : ColorCoordinateRow.Light;
        [DebuggerStepThrough]
        set
        {
            if (value != ColorCoordinateRow.Light)
            {
                ColorCoordinateRow.Light = value;
                Changed("Light");
            }
        }
    }

    public string Illuminant => Light;

    /// <summary>
    /// A null observer reads as 0; ints are compared exactly before writing.
    /// </summary>
    public int Observer
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsObserverNull() ? 0 : ColorCoordinateRow.Observer;
        [DebuggerStepThrough]
        set
        {
            if (value != ColorCoordinateRow.Observer)
            {
                ColorCoordinateRow.Observer = value;
                Changed(nameof(Observer));
            }
        }
    }

    /// <summary>
    /// Differences below 1e-7 are ignored: setting 50.00000005 over 50 neither writes nor raises
    /// Changed. If either value is NaN the comparison fails, so the write and Changed always
    /// happen.
    /// </summary>
    public double L
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsLNull() ? 0 : ColorCoordinateRow.L;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.L) < 0.0000001))
            {
                ColorCoordinateRow.L = value;
                Changed(nameof(L));
            }
        }
    }

    public double a
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsaNull() ? 0 : ColorCoordinateRow.a;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.a) < 0.0000001))
            {
                ColorCoordinateRow.a = value;
                Changed(nameof(a));
            }
        }
    }

    public double b
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsbNull() ? 0 : ColorCoordinateRow.b;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.b) < 0.0000001))
            {
                ColorCoordinateRow.b = value;
                Changed("b");
            }
        }
    }

    public double C
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsCNull() ? 0 : ColorCoordinateRow.C;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.C) < 0.0000001))
            {
                ColorCoordinateRow.C = value;
                Changed("C");
            }
        }
    }

    public double h
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IshNull() ? 0 : ColorCoordinateRow.h;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.h) < 0.0000001))
            {
                ColorCoordinateRow.h = value;
                Changed("h");
            }
        }
    }

    public double X
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsXNull() ? 0 : ColorCoordinateRow.X;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.X) < 0.0000001))
            {
                ColorCoordinateRow.X = value;
                Changed(nameof(X));
            }
        }
    }

    public double Y
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsYNull() ? 0 : ColorCoordinateRow.Y;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.Y) < 0.0000001))
            {
                ColorCoordinateRow.Y = value;
                Changed(nameof(Y));
            }
        }
    }

    public double Z
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsZNull() ? 0 : ColorCoordinateRow.Z;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.Z) < 0.0000001))
            {
                ColorCoordinateRow.Z = value;
                Changed(nameof(Z));
            }
        }
    }

    public double x
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsxNull() ? 0 : ColorCoordinateRow.x;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.x) < 0.0000001))
            {
                ColorCoordinateRow.x = value;
                Changed("x");
            }
        }
    }

    public double y
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsyNull() ? 0 : ColorCoordinateRow.y;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.y) < 0.0000001))
            {
                ColorCoordinateRow.y = value;
                Changed("y");
            }
        }
    }

    /// <summary>
    /// Returns the name given to the constructor, empty when the shorter constructor was used.
    /// </summary>
    public string Name => name;

    /// <summary>
    /// A new report object wrapping the constructor's reference spectrum is created on every read.
    /// </summary>
    public ISpectrumData SpectrumData => new SpectrumReport(spectrum);

    /// <summary>
    /// R, G and B are integer columns, so their setters compare exactly with no tolerance.
    /// </summary>
    public int R
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsRNull() ? 0 : ColorCoordinateRow.R;
        [DebuggerStepThrough]
        set
        {
            if (value != ColorCoordinateRow.R)
            {
                ColorCoordinateRow.R = value;
                Changed(nameof(R));
            }
        }
    }

    public int G
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsGNull() ? 0 : ColorCoordinateRow.G;
        [DebuggerStepThrough]
        set
        {
            if (value != ColorCoordinateRow.G)
            {
                ColorCoordinateRow.G = value;
                Changed(nameof(G));
            }
        }
    }

    public int B
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsBNull() ? 0 : ColorCoordinateRow.B;
        [DebuggerStepThrough]
        set
        {
            if (value != ColorCoordinateRow.B)
            {
                ColorCoordinateRow.B = value;
                Changed(nameof(B));
            }
        }
    }

    public double L_hunter
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsL_hunterNull() ? 0 : ColorCoordinateRow.L_hunter;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.L_hunter) < 0.0000001))
            {
                ColorCoordinateRow.L_hunter = value;
                Changed("L_hunter");
            }
        }
    }

    public double a_hunter
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.Isa_hunterNull() ? 0 : ColorCoordinateRow.a_hunter;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.a_hunter) < 0.0000001))
            {
                ColorCoordinateRow.a_hunter = value;
                Changed("a_hunter");
            }
        }
    }

    public double b_hunter
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.Isb_hunterNull() ? 0 : ColorCoordinateRow.b_hunter;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.b_hunter) < 0.0000001))
            {
                ColorCoordinateRow.b_hunter = value;
                Changed("b_hunter");
            }
        }
    }

    public double YI_ASTM_D1925_75
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsYI_ASTM_D1925_75Null() ? 0 : ColorCoordinateRow.YI_ASTM_D1925_75;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.YI_ASTM_D1925_75) < 0.0000001))
            {
                ColorCoordinateRow.YI_ASTM_D1925_75 = value;
                Changed("YI_ASTM_D1925_75");
            }
        }
    }

    public double YI_ASTM_E313_84
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsYI_ASTM_E313_84Null() ? 0 : ColorCoordinateRow.YI_ASTM_E313_84;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.YI_ASTM_E313_84) < 0.0000001))
            {
                ColorCoordinateRow.YI_ASTM_E313_84 = value;
                Changed("YI_ASTM_E313_84");
            }
        }
    }

    public double YI_ASTM_E313_96
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsYI_ASTM_E313_96Null() ? 0 : ColorCoordinateRow.YI_ASTM_E313_96;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.YI_ASTM_E313_96) < 0.0000001))
            {
                ColorCoordinateRow.YI_ASTM_E313_96 = value;
                Changed("YI_ASTM_E313_96");
            }
        }
    }

    /// <summary>
    /// Named with a suffix so the property does not clash with the Opacity column name; Changed
    /// still reports "Opacity".
    /// </summary>
    public double OpacityProp
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsOpacityNull() ? 0 : ColorCoordinateRow.Opacity;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.Opacity) < 0.0000001))
            {
                ColorCoordinateRow.Opacity = value;
                Changed("Opacity");
            }
        }
    }

    public double WhitenessIndex_CIE
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsWhitenessIndex_CIENull() ? 0 : ColorCoordinateRow.WhitenessIndex_CIE;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.WhitenessIndex_CIE) < 0.0000001))
            {
                ColorCoordinateRow.WhitenessIndex_CIE = value;
                Changed("WhitenessIndex_CIE");
            }
        }
    }

    public double ColorDepthCorrectionFactor
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsColorDepthCorrectionFactorNull() ? 0 : ColorCoordinateRow.ColorDepthCorrectionFactor;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.ColorDepthCorrectionFactor) < 0.0000001))
            {
                ColorCoordinateRow.ColorDepthCorrectionFactor = value;
                Changed("ColorDepthCorrectionFactor");
            }
        }
    }

    public int RGB
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsRGBNull() ? 0 : ColorCoordinateRow.RGB;
        [DebuggerStepThrough]
        set
        {
            if (value != ColorCoordinateRow.RGB)
            {
                ColorCoordinateRow.RGB = value;
                Changed("RGB");
            }
        }
    }

    /// <summary>
    /// The column is dE_Limit_DIN6175_1, but the change notification uses the property name
    /// DELimitDIN6175_1.
    /// </summary>
    public double DELimitDIN6175_1
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsdE_Limit_DIN6175_1Null() ? 0 : ColorCoordinateRow.dE_Limit_DIN6175_1;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.dE_Limit_DIN6175_1) < 0.0000001))
            {
                ColorCoordinateRow.dE_Limit_DIN6175_1 = value;
                Changed("DELimitDIN6175_1");
            }
        }
    }

    public double JETNESS_MY
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsJETNESS_MYNull() ? 0 : ColorCoordinateRow.JETNESS_MY;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.JETNESS_MY) < 0.0000001))
            {
                ColorCoordinateRow.JETNESS_MY = value;
                Changed("JETNESS_MY");
            }
        }
    }

    public double TI_ASTM_E313_05
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsTI_ASTM_E313_05Null() ? 0 : ColorCoordinateRow.TI_ASTM_E313_05;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.TI_ASTM_E313_05) < 0.0000001))
            {
                ColorCoordinateRow.TI_ASTM_E313_05 = value;
                Changed("TI_ASTM_E313_05");
            }
        }
    }

    /// <summary>
    /// A null column reads as 0, but the NaN that SetMultiAngleSpectrum writes when no index was
    /// computed is a stored value and reads back as NaN.
    /// </summary>
    public double MFXIndex
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsMFXIndexNull() ? 0 : ColorCoordinateRow.MFXIndex;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.MFXIndex) < 0.0000001))
            {
                ColorCoordinateRow.MFXIndex = value;
                Changed("MFXIndex");
            }
        }
    }

    public double FlopIndex
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsFlopIndexNull() ? 0 : ColorCoordinateRow.FlopIndex;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.FlopIndex) < 0.0000001))
            {
                ColorCoordinateRow.FlopIndex = value;
                Changed("FlopIndex");
            }
        }
    }

    public double JETNESS_MC
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsJETNESS_MCNull() ? 0 : ColorCoordinateRow.JETNESS_MC;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.JETNESS_MC) < 0.0000001))
            {
                ColorCoordinateRow.JETNESS_MC = value;
                Changed("JETNESS_MC");
            }
        }
    }

    public double JETNESS_DM
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsJETNESS_DMNull() ? 0 : ColorCoordinateRow.JETNESS_DM;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.JETNESS_DM) < 0.0000001))
            {
                ColorCoordinateRow.JETNESS_DM = value;
                Changed("JETNESS_DM");
            }
        }
    }

    /// <summary>
    /// A null column reads as an empty string; strings are compared exactly before writing.
    /// </summary>
    public string UNDERTONE_ASSESSMENT
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsUNDERTONE_ASSESSMENTNull() ? "" : ColorCoordinateRow.UNDERTONE_ASSESSMENT;
        [DebuggerStepThrough]
        set
        {
            if (value != ColorCoordinateRow.UNDERTONE_ASSESSMENT)
            {
                ColorCoordinateRow.UNDERTONE_ASSESSMENT = value;
                Changed(nameof(UNDERTONE_ASSESSMENT));
            }
        }
    }

    /// <summary>
    /// Reads the default row, while CalculateTransparency writes row 0; Changed reports
    /// "Transparency".
    /// </summary>
    public double TransparencyProp
    {
        [DebuggerStepThrough]
        get => ColorCoordinateRow.IsTransparencyNull() ? 0 : ColorCoordinateRow.Transparency;
        [DebuggerStepThrough]
        set
        {
            if (!(Math.Abs(value - ColorCoordinateRow.Transparency) < 0.0000001))
            {
                ColorCoordinateRow.Transparency = value;
                Changed("Transparency");
            }
        }
    }

    /// <summary>
    /// One after construction; after SetMultiAngleSpectrum, the number of rows merged from the
    /// requested sequences.
    /// </summary>
    public int NumberOfAngles => colorCoordinateDs.ColorCoordinate.Count;
    /// <summary>
    /// Returns the per-instance sequential GUID, not a value taken from the dataset.
    /// </summary>
    public override Guid OID => this.guid;

    // Like the other wrappers of Selratia.Biz (ExpertSystemParametersImpl, ...).
    public override bool Save()
    {
        throw new NotImplementedException();
    }

    public override DataRowState RowState => throw new NotImplementedException();

    #endregion
}
