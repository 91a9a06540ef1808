/*
 * Holds one measured colour in several colour spaces and derives many indices from it on demand.
 * The internal constructor takes ready Lab/LCh, XYZ/xy and RGB coordinates plus white point,
 * observer and illuminant, while Init rebuilds the colour from a spectrum and a light through
 * ColorCoordinateCalculator. Each derived property fills a nullable backing field with ??= on
 * first read, so a value is computed once from XYZxy, LabCh, WhitePoint and the
 * illuminant/observer pair. Init clears those fields so the next read recomputes them for the new
 * data. The calculators in the static fields are built once and shared by every instance.
 */
namespace Selratia.Computation.Colorimetry.Implementations;

using Domain.Abstractions.Factory;
using Domain.Attributes.AttributeImplementation.YellownessWhiteness.Jetness;
using Domain.Constants;
using Domain.Converters;
using Domain.Interfaces.Computation;
using Compute.Abstractions.Common.Colorimetry;
using Compute.Abstractions.Common.Colorimetry.Interfaces;
using Compute.Services.Colorimetry;
using Spectrometer.Abstractions.Constants;

[Obsolete(
    "Please use IColorCoordinateLabCh or IColorCoordinateXYZxy etc. What is the Problem? ColorCoordinate most probably performs calculations you don't need.")]
public class ColorCoordinate : IColorCoordinate
{
    /// <summary>
    /// Built once for the type and shared by every instance and subclass; it wires a CIE coordinate
    /// calculator and a Delta E calculator into the scale calculator.
    /// </summary>
    protected static readonly ISolvotiaColorScaleCalculator SolvotiaColorScaleCalculator =
        new SolvotiaColorScaleCalculator(new CieCoordinateCalculator(), new DeltaECalculator());

    /// <summary>
    /// Shared chain used by UndertoneAssessment: the DM jetness calculator is composed from the Mc
    /// and DIN 55979 calculators and is wrapped by the verbal assessment.
    /// </summary>
    private static readonly IJetnessVerbalDmUndertoneAssessment jetnessVerbalDmUndertoneAssessment =
        new JetnessVerbalDmUndertoneAssessment(new JetnessDmCalculator(new JetnessMcCalculator(),
            new JetnessMyDin55979Rev1989Calculator()));

    private static readonly LightReflectanceValueCalculator lightReflectanceValueCalculator = new();
    /// <summary>
    /// Caches filled on first read of the matching property; null means not computed yet, so each
    /// value is computed at most once until Init clears it.
    /// </summary>
    private IColorCoordLabCh? cieLabCh;
    private IColorCoordXYZxy? cieXYZxy;
    private double? deltaELimitDin6175Part1;
    private int? rgb;

    private int? srgbInt;
    private IColorCoordRGB? standardRgb;
    private IColorCoordLabCh? selreRelCh;

    private string? undertoneAssessment;

    private double? whitenessBerger;
    private double? whitenessCie;

    private double? tintingCie;
    private double? yellownessAstmD1925Rev70;
    private double? yellownessAstmE313Rev73;
    private double? yellownessAstmE313Rev96;
    private double? tintIndexAstmE313Rev05;
    private double? jetnessMyDin55979Rev1989;
    private double? jetnessMc;
    private double? jetnessDm;
    private double? lightReflectanceValue;

    /// <summary>
    /// Stores the given coordinates as they are, without checking that the Lab/LCh and XYZ/xy
    /// values describe the same colour, so each derived index follows whichever of the two it
    /// reads.
    /// </summary>
    internal ColorCoordinate(
        IColorCoordLabCh colorCoordLabCh,
        IColorCoordXYZxy colorCoordXYZxy,
        IColorCoordRGB colorCoordStandardRgb,
        IColorCoordXYZxy whitePoint,
        StdObserver stdObserver,
        StdIlluminant stdIlluminant)
    {
        this.cieLabCh = colorCoordLabCh;
        this.cieXYZxy = colorCoordXYZxy;
        this.StandardRgb = colorCoordStandardRgb;
        this.WhitePoint = whitePoint;
        this.StdObserver = stdObserver;
        this.StdIlluminant = stdIlluminant;
        this.CalculateIndices();
    }

    public void Init(double[] spectrum, ILight light, bool gloss, BandpassCorrectedState bandpassCorrected)
    {
        // The cast throws InvalidCastException if the calculator returns an IColorCoordinate that
        // is not a ColorCoordinate; reading c.XYZxy below may itself trigger a computation inside
        // c.
        var c = (ColorCoordinate)ColorCoordinateCalculator.ColorCoordFromSpectrum(spectrum, light, gloss,
            bandpassCorrected);

        // Only XYZxy, StandardRgb and WhitePoint are taken from the computed coordinate, and
        // every value cached earlier in this instance is cleared so it is derived again.
        this.cieLabCh = null;
        this.selreRelCh = null;
        this.rgb = null;
        this.srgbInt = null;
        this.undertoneAssessment = null;
        this.whitenessBerger = null;
        this.whitenessCie = null;
        this.tintingCie = null;
        this.yellownessAstmD1925Rev70 = null;
        this.yellownessAstmE313Rev73 = null;
        this.yellownessAstmE313Rev96 = null;
        this.tintIndexAstmE313Rev05 = null;
        this.jetnessMyDin55979Rev1989 = null;
        this.jetnessMc = null;
        this.jetnessDm = null;
        this.deltaELimitDin6175Part1 = null;
        this.lightReflectanceValue = null;
        this.XYZxy = c.XYZxy;
        this.WhitePoint = ColorCoordinateCalculator.GetWhitePoint(light);
        this.StandardRgb = c.StandardRgb;
        this.CalculateIndices();
        // Illuminant and observer come from the light, so the cleared whiteness, yellowness, tint,
        // jetness and limit values are computed for this light when next read.
        this.StdIlluminant = light.StdIlluminant;
        this.StdObserver = light.StdObserver;
    }
    
    public IColorCoordXYZxy WhitePoint { get; protected set; }
    public StdIlluminant StdIlluminant { get; private set; }
    public StdObserver StdObserver { get; private set; }
    protected bool SpecularIncluded { get; set; }

    /// <summary>
    /// LabCh and XYZxy are each derived from the other, so at least one of cieLabCh and cieXYZxy
    /// must be non-null before either is read; the internal constructor sets both, and Init sets
    /// XYZxy after clearing LabCh.
    /// </summary>
    public IColorCoordLabCh LabCh
    {
        get => this.cieLabCh ??=
            ColorCoordinateCalculator.LabChFromXYZxy(this.XYZxy, this.WhitePoint);

        private set => this.cieLabCh = value;
    }

    public IColorCoordXYZxy XYZxy
    {
        get => this.cieXYZxy ??=
            ColorCoordinateCalculator.XYZxyFromLabCh(this.LabCh, this.WhitePoint);

        private set => this.cieXYZxy = value;
    }

    public IColorCoordRGB StandardRgb
    {
        get => this.standardRgb ??= ColorCoordinateCalculator.StandardRGBFromXYZ(this.XYZxy, this.WhitePoint);

        private set => this.standardRgb = value;
    }

    /// <summary>
    /// SrgbInt and RGB are computed the same way from StandardRgb but are cached in separate
    /// fields.
    /// </summary>
    public int SrgbInt
    {
        get => this.srgbInt ??= ColorCoordinateCalculator.GetIntRGB(this.StandardRgb);

        private set => this.srgbInt = value;
    }

    public int RGB
    {
        get => this.rgb ??= ColorCoordinateCalculator.GetIntRGB(this.StandardRgb);

        private set => this.rgb = value;
    }

    public IColorCoordLabCh SelreRelCh
    {
        get => this.selreRelCh ??= ColorCoordinateCalculator.SelreRelChFromXYZxy(this.XYZxy, this.WhitePoint);

        private set => this.selreRelCh = value;
    }
    
    /// <summary>
    /// On first read JetnessDm is computed (which also fills the DIN 55979 and Mc caches), passed
    /// through the shared assessment and then mapped by the attribute helper. Because of ??=, a
    /// null result, or a null set through the public setter, is computed again on the next read.
    /// </summary>
    public string? UndertoneAssessment
    {
        get =>
            this.undertoneAssessment ??= AttrJetnessVerbalDmUndertoneAssessment.UndertoneAssessment(
                jetnessVerbalDmUndertoneAssessment.UndertoneAssessment(this.JetnessDm));

        set => this.undertoneAssessment = value;
    }

    /// <summary>
    /// Unlike WhitenessCie, this uses the observer but not the white point.
    /// </summary>
    public double WhitenessBerger
    {
        get => this.whitenessBerger ??=
            ColorCoordinateCalculator.WhitenessBerger(this.StdIlluminant, this.StdObserver, this.XYZxy);

        private set => this.whitenessBerger = value;
    }

    public double WhitenessCie
    {
        get => this.whitenessCie ??=
            ColorCoordinateCalculator.WhitenessCie(this.StdIlluminant, this.XYZxy, this.WhitePoint);

        private set => this.whitenessCie = value;
    }

    public double TintingCie
    {
        get => this.tintingCie ??=
            ColorCoordinateCalculator.TintingCie(this.StdObserver, this.StdIlluminant, this.XYZxy, this.WhitePoint);

        private set => this.tintingCie = value;
    }

    public double YellownessAstmD1925Rev70
    {
        get => this.yellownessAstmD1925Rev70 ??=
            ColorCoordinateCalculator.YellownessAstm1925Rev70(this.StdIlluminant, this.XYZxy);

        private set => this.yellownessAstmD1925Rev70 = value;
    }
    
    /// <summary>
    /// Stored value only: nothing here computes it and Init does not reset it, so it stays 0 until
    /// a caller sets it.
    /// </summary>
    public double YellownessAstmD1925Rev75 { get; set; }
    
    public double YellownessAstmE313Rev73
    {
        get => this.yellownessAstmE313Rev73 ??=
            ColorCoordinateCalculator.YellownessAstmE313Rev73(this.StdIlluminant, this.XYZxy);

        private set => this.yellownessAstmE313Rev73 = value;
    }

    public double YellownessAstmE313Rev96
    {
        get => this.yellownessAstmE313Rev96 ??=
            ColorCoordinateCalculator.YellownessAstmE313Rev96(this.StdObserver, this.StdIlluminant, this.XYZxy);

        private set => this.yellownessAstmE313Rev96 = value;
    }
    
    /// <summary>
    /// Stored value only, like YellownessAstmD1925Rev75; Init leaves it unchanged.
    /// </summary>
    public double YellownessAstmE313Rev84 { get; set; }

    public double TintIndexAstmE313Rev05
    {
        get => this.tintIndexAstmE313Rev05 ??=
            ColorCoordinateCalculator.TintingAstmE313Rev05(this.StdObserver, this.StdIlluminant, this.XYZxy);

        private set => this.tintIndexAstmE313Rev05 = value;
    }

    public double JetnessMyDin55979Rev1989
    {
        get => this.jetnessMyDin55979Rev1989 ??=
            ColorCoordinateCalculator.JetnessMyDin55979Rev1989(this.XYZxy);

        private set => this.jetnessMyDin55979Rev1989 = value;
    }

    public double JetnessMc
    {
        get => this.jetnessMc ??= ColorCoordinateCalculator.JetnessMc(this.XYZxy);
        private set => this.jetnessMc = value;
    }

    /// <summary>
    /// Reading this also fills the DIN 55979 and Mc jetness caches, since it is computed from those
    /// two properties.
    /// </summary>
    public double JetnessDm
    {
        get => this.jetnessDm ??=
            ColorCoordinateCalculator.JetnessDm(this.JetnessMyDin55979Rev1989, this.JetnessMc);

        private set => this.jetnessDm = value;
    }

    public double DeltaELimitDin6175Part1
    {
        get => this.deltaELimitDin6175Part1 ??=
            ColorCoordinateCalculator.DeltaELimitDin6175Part1(this.StdObserver, this.StdIlluminant, this.XYZxy);

        private set => this.deltaELimitDin6175Part1 = value;
    }

    /// <summary>
    /// Uses an explicit HasValue check instead of ??= because the illuminant/observer pair must
    /// first be converted to the compute-side type. After Init, for example, the first read runs L,
    /// then LabCh from XYZxy and WhitePoint, then this calculation.
    /// </summary>
    public double LightReflectanceValue
    {
        get
        {
            if (this.lightReflectanceValue.HasValue)
            {
                return this.lightReflectanceValue.Value;
            }

            var stdIlluminantObserver =
                StdIlluminantObserver.TryFromIllAndObs(this.StdIlluminant, this.StdObserver);

            // A new mapper is requested from the service locator each time the value is computed;
            // a cached value skips this.
            var mapper = ServiceLocator
                .ObjectFactory
                .Create<IStdIlluminantObserverMapper>();

            var illuminantObserver = mapper.ToCompute(stdIlluminantObserver);

            // Assigning through the private setter stores the value and returns it in one
            // expression.
            return this.LightReflectanceValue = lightReflectanceValueCalculator.CalculateLightReflectanceValue(this.L,
                illuminantObserver);
        }

        private set => this.lightReflectanceValue = value;
    }

    /// <summary>
    /// Each pass-through reads its source coordinate, so the first one read may trigger LabCh,
    /// XYZxy, SelreRelCh or StandardRgb to be computed.
    /// </summary>
    public double L => this.LabCh.L;

    public double a => this.LabCh.a;

    public double b => this.LabCh.b;

    public double C => this.LabCh.C;

    public double h => this.LabCh.h;

    public double X => this.XYZxy.X;

    public double Y => this.XYZxy.Y;

    public double Z => this.XYZxy.Z;

    public double x => this.XYZxy.x;

    public double y => this.XYZxy.y;

    /// <summary>
    /// Components of SelreRelCh, which is computed from XYZxy and WhitePoint.
    /// </summary>
    public double LHunter => this.SelreRelCh.L;

    public double aHunter => this.SelreRelCh.a;

    public double bHunter => this.SelreRelCh.b;

    public int R => this.StandardRgb.R;

    public int G => this.StandardRgb.G;

    public int B => this.StandardRgb.B;

    /// <summary>
    /// Leaves every coordinate field null and sets no white point, illuminant or observer.
    /// </summary>
    protected ColorCoordinate()
    {
    }

    /// <summary>
    /// Stored values that no code here computes or resets.
    /// </summary>
    public double Opacity { get; set; }
    public double MfxIndex { get; set; }
    public double FlopIndex { get; set; }
    public double Transparency { get; set; }
    public double Contrast { get; set; }

    /// <summary>
    /// The null! initialisers only silence nullable warnings; these properties hold null until
    /// assigned.
    /// </summary>
    public string SolvotiaColorScaleAstmD1544 { get; protected set; } = null!;
    public string SolvotiaColorScale { get; set; } = null!;
    public SolvotiaColorScaleResultDto SolvotiaColorScaleResult { get; set; } = null!;
    public double ColorDepthCorrectionFactor { get; protected set; }

    /// <summary>
    /// This only resets SolvotiaColorScale to an empty string. SolvotiaColorScaleAstmD1544 and
    /// SolvotiaColorScaleResult keep whatever they held before.
    /// </summary>
    protected void CalculateIndices()
    {
        this.SolvotiaColorScale = "";
    }
}
