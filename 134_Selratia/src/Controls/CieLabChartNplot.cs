/*
 * Draws a CIELAB comparison on two NPlot surfaces: a square a*b* plane and a narrow L* strip
 * beside it. Each surface shows a standard, measured (physical) samples and predicted samples,
 * along with tolerance ellipses and bands. Data enters through the Standard, Physical and
 * Predicted setters and through SetResult, SetSequence and SetPhysicalSamples, which turn spectra
 * into Coordinates and MultiLightSample lists using the current limit's coordinate calculation
 * condition. UpdateView then clears both surfaces and rebuilds every plot from those lists, from
 * the limit values set by UpdateLimitValues and from the chart mode; SetSize lays the surfaces
 * out, and Repaint or GetImage render them into a Graphics. Redrawing is skipped while
 * suppressUpdate or inInit is set, so bulk loaders raise suppressUpdate, assign their state, then
 * restore it and redraw once.
 */
namespace Selratia.Controls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Printing;
    using System.Linq;
    using System.Windows.Forms;
    using Selratia.Biz.Datasets;
    using Selratia.Biz.Interfaces;
    using Selratia.BusinessObject;
    using Selratia.Colorimetry;
    using Selratia.Computation.Colorimetry;
    using Selratia.Spectrometer;
    using Selratia.Spectrometer.Abstractions;
    using Selratia.Spectrometer.Abstractions.Interfaces;
    using Selratia.Domain.Abstractions;
    using Selratia.Domain.Abstractions.Factory;
    using NPlot;
    using Selratia.Domain;
    using Selratia.Domain.Constants;
    using Selratia.Framework;
    using Selratia.Framework.Enum;
    using Selratia.Localization.Abstractions;
    using Selratia.NPlotPlus;
    using Selratia.Print;
    using Selratia.Services;
    using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

    /// <summary>
    /// Implements IRepaintable for rendering and ISupportInitialize; between BeginInit and EndInit
    /// no redraw happens, and EndInit triggers exactly one UpdateView.
    /// </summary>
    public class CieLabChartNplot : IRepaintable, ISupportInitialize
    {
        /// <summary>
        /// Logger resolved once per type through the service locator; it is null when
        /// ServiceLocator.ObjectFactory is null, which is why its single use is written as
        /// Log?.Error.
        /// </summary>
        private static readonly Framework.Interfaces.IColibriLogger Log = ServiceLocator.ObjectFactory?.CreateLogger<CieLabChartNplot>();

        /// <summary>
        /// Instrument type service handed to BusinessLayerHelper when the Standard setter ranks the
        /// standard's spectra against a physical sample's spectrum conditions; like Log it is null
        /// when no object factory exists.
        /// </summary>
        private static readonly Spectrometer.Abstractions.Interfaces.IInstrumentTypeService InstrumentTypeService = ServiceLocator.ObjectFactory?.Create<Spectrometer.Abstractions.Interfaces.IInstrumentTypeService>();

        /// <summary>
        /// Shared one-element label array holding an empty string, assigned to TextData of every
        /// point plot that must show no text next to its marker.
        /// </summary>
        private static readonly string[] NoText = new[] { "" };
        /// <summary>
        /// Pen width used for every line, ellipse outline and reference line on both charts.
        /// </summary>
        private const float LineWidth = 1f;

        /// <summary>
        /// Colour for the zone between the inner borderline tolerance and the outer limit, copied
        /// channel by channel from the Passed constants into a System.Drawing.Color; used for the
        /// outer ellipse ring and the outer L* bands.
        /// </summary>
        private Color colorBorderline = Color.FromArgb(Passed.BORDERLINE_COLOR.A, Passed.BORDERLINE_COLOR.R, Passed.BORDERLINE_COLOR.G, Passed.BORDERLINE_COLOR.B);
        /// <summary>
        /// Colour for the inner, passed zone: the inner ellipse outline and fill and the middle L*
        /// band.
        /// </summary>
        private Color colorPassed = Color.FromArgb(Passed.PASSED_COLOR.A, Passed.PASSED_COLOR.R, Passed.PASSED_COLOR.G, Passed.PASSED_COLOR.B);

        /// <summary>
        /// Half-transparent edge indicator colours drawn by DrawIndicators: red on the +a* side,
        /// blue at −b*, green at −a*, and yellow (alpha 200) at +b*.
        /// </summary>
        private readonly Color colorRedIndicator = Color.FromArgb(125, Color.Red);
        private readonly Color colorBlueIndicator = Color.FromArgb(125, Color.Blue);
        private readonly Color colorGreenIndicator = Color.FromArgb(125, Color.Green);
        private readonly Color colorYellowIndicator = Color.FromArgb(200, Color.Yellow);

        /// <summary>
        /// Coordinates of the standard at the displayed angle; centre of the tolerance ellipses, of
        /// the asterisk markers and of the delta axes. The field is readonly, so the Standard
        /// setter updates it through SetCoordinates instead of replacing it.
        /// </summary>
        private readonly Coordinates standardCoords;
        /// <summary>
        /// The standard's sample at the displayed angle, used by the metamerism and colour
        /// inconstancy plots; metamerism code reads only element 0 of it.
        /// </summary>
        private readonly List<MultiLightSample> standardSamples;
        /// <summary>
        /// One Coordinates entry per angle of the chosen standard spectrum, in enumeration order,
        /// used to draw the standard's multi-angle trace.
        /// </summary>
        private IList<Coordinates> standardMultiAngleCoords;

        private ISample physical;
        /// <summary>
        /// Physical samples to plot, one per loaded sample or sequence at the displayed angle;
        /// indexOfSelected is a position in this list.
        /// </summary>
        private readonly List<MultiLightSample> physicalSamples;
        /// <summary>
        /// Per-sample lists of per-angle Coordinates, built alongside physicalSamples;
        /// PlotMultiAnglePhysical indexes it with indexOfSelected as well.
        /// </summary>
        private List<IList<Coordinates>> physicalMultiAngleCoords;

        private ISample predicted;
        private readonly List<MultiLightSample> predictedSamples;
        /// <summary>
        /// Per-angle coordinates of the predicted sample, filled by the Predicted setter and
        /// scanned by PlotAbChartAxis.
        /// </summary>
        private IList<Coordinates> predictedMultiAngleCoords;

        private IDependentStandard dependentStandard;
        private ISlot slot;
        private ILimit limit;
        private ICoordCalcCondition coordCalcCondition;
        /// <summary>
        /// Illuminant names used by the metamerism and colour inconstancy plots and by the
        /// multi-light min/max scans. GetCoordCalcCondition rebuilds it, AddMissingLights extends
        /// it, and Clear sets it back to null, which turns those plots off.
        /// </summary>
        private IList<string> multiColorLights;
        /// <summary>
        /// While true, UpdateView returns at once; the constructor sets it, so nothing is drawn
        /// until Autoupdate is set to true.
        /// </summary>
        private bool suppressUpdate;
        /// <summary>
        /// True between BeginInit and EndInit; also makes UpdateView return at once.
        /// </summary>
        private bool inInit;

        private bool showLegend = true;
        private bool showLabels;
        /// <summary>
        /// True when the last load had more than MaxLabeledSamples entries; PlotSample then passes
        /// the inverse to its markers and moves L* labels to RightRight.
        /// </summary>
        private bool hideLabelsDueToLargeNumber;
        private bool showSampleEllipses;
        private bool showAbsolute;
        /// <summary>
        /// Selects which plots UpdateView builds: colour coordinates with tolerance regions,
        /// metamerism, or colour inconstancy.
        /// </summary>
        private CIELABCHART_MODE chartMode;

        private bool highlightSelected = true;
        /// <summary>
        /// Outer tolerance value for the current delta type. A value of zero makes UpdateView skip
        /// the filled tolerance regions, and PlotLChartAxis always spans at least 1.2 times it on
        /// each side of the centre L*.
        /// </summary>
        private double eLimit;
        /// <summary>
        /// Inner borderline tolerance used for the inner ellipse and the inner L* band for delta
        /// types other than Lab and LCH.
        /// </summary>
        private double eBorderLine;
        /// <summary>
        /// L* level at which the inner a*b* ellipse is computed; the Standard setter sets it to the
        /// standard's L*, and LLevel can override it.
        /// </summary>
        private double lLevelOfStandard;
        private DELTA_TYPE deltaType;
        private int pointSize = 6;
        /// <summary>
        /// Number of points requested from Colordiff.Getab for each ellipse.
        /// </summary>
        private int ellipseResolution;
        /// <summary>
        /// Bounds of three ellipses: row 0 the inner borderline ellipse, row 1 the outer limit
        /// ellipse, row 2 the selected sample's ellipse. PlotAbChartAxis reads columns 0 to 3 as
        /// min a*, max a*, min b*, max b* and treats zero entries as unset.
        /// </summary>
        private readonly double[][] plotSize;
        /// <summary>
        /// L* band limits from Colordiff.GetL: plotL1 at the outer limit, plotL2 at the borderline.
        /// The code treats element 0 as the upper and element 1 as the lower value.
        /// </summary>
        private double[] plotL1;
        private double[] plotL2;
        /// <summary>
        /// Six factors passed to Colordiff. For CMC, ΔE94 and ΔE2000 the first two or three hold
        /// the parametric weighting factors; for Lab and LCH all six hold lower and upper limits of
        /// each of the three axes, in pairs.
        /// </summary>
        private readonly double[] k;
        /// <summary>
        /// Inner counterparts of the six Lab/LCH per-axis limits, used with a tolerance of 1 for
        /// the inner ellipse and inner L* band in those two modes.
        /// </summary>
        private readonly double[] ki;
        /// <summary>
        /// Title text built by UpdateLimitValues from the delta type, its factors and the
        /// illuminant/observer; PlotTitles shows it in colour coordinate mode.
        /// </summary>
        private string title;
        /// <summary>
        /// Caller-supplied title from ChartTitle; PlotTitles prefixes it to the computed title only
        /// when a single fixed angle is shown.
        /// </summary>
        private string myTitle = "";

        private static readonly System.Drawing.FontFamily FontFamily = new FontFamily("Arial");
        private bool swapAxes;
        private bool showAllColors;
        /// <summary>
        /// Position in physicalSamples of the selected sample, or −1 for none; that sample is drawn
        /// highlighted and supplies the sample ellipse and the multi-angle trace.
        /// </summary>
        private int indexOfSelected = -1;
        /// <summary>
        /// Label groups shared by every point plot added to the a*b* and L* charts; UpdateView
        /// empties both before rebuilding.
        /// </summary>
        private readonly PointPlotGroup abPointPlotGroup;
        private readonly PointPlotGroup lPointPlotGroup;

        /// <summary>
        /// Fixed colour per illuminant name for metamerism and colour inconstancy markers, filled
        /// once by the static constructor.
        /// </summary>
        private static readonly IDictionary<string, Color> LightNameColors;
        /// <summary>
        /// Random generator that UpdateView re-seeds with 0 on each call; XAxisLValue reads it for
        /// horizontal jitter on the L* strip.
        /// </summary>
        private Random rnd;
        /// <summary>
        /// Taken from the slot geometry; in absolute mode a multi-angle slot suppresses the sample
        /// markers, chroma guides, ellipses and L* bands.
        /// </summary>
        private bool isMultiAngle;
        public const int AllAngles = -1;
        /// <summary>
        /// AllAngles (−1) plots the spectrum whose Sequence equals its geometry's DefaultSequence;
        /// a value of 0 or more picks that position in the spectrum enumeration and makes
        /// PlotMultiAngleTrace plot only that single point.
        /// </summary>
        private readonly int defaultAngleToShow = -1;
        /// <summary>
        /// Indicator items added by DrawIndicators, kept so the next call can remove exactly these
        /// from the a*b* surface before adding new ones.
        /// </summary>
        private readonly IList<IDrawable> indicatorsDrawables = new List<IDrawable>();
        /// <summary>
        /// When non-empty, PlotSamples skips physical samples whose spectrum's SampleOid is not in
        /// the set.
        /// </summary>
        private HashSet<Guid> selectedSampleOids = null;

        static CieLabChartNplot()
        {
            // Colours are handed out in the order GetAllIlluminants returns names and repeat after
            // the 14 entries, e.g. the 15th illuminant gets Red again because k % colors.Length
            // wraps to 0.
            LightNameColors = new Dictionary<string, Color>();
            Color[] colors = new Color[]{ Color.Red, Color.Yellow, Color.Green, Color.Cyan, Color.LightGreen, Color.Firebrick, 
                Color.Navy, Color.Orchid, Color.DeepPink, Color.Orange, Color.Goldenrod, Color.FromArgb(240, 64, 64), Color.LightGray, Color.Gray };
            int k = 0;
            foreach (var illum in new LightFactory().GetAllIlluminants()) {
                LightNameColors[illum] = colors[k % colors.Length];
                k++;
            }
        }

        /// <summary>
        /// The L* strip and the a*b* plane; either can be passed into the constructor, otherwise a
        /// new surface is created.
        /// </summary>
        private readonly SelectablePlotSurface2D chartL;
        private readonly SelectablePlotSurface2D chartAb;

        /// <summary>
        /// Last handler assigned through SelectHandler.
        /// </summary>
        private EventHandler selectHandler;

        /// <summary>
        /// Axis sides used when adding a*b* plots. Top/Right carry the absolute a*, b* ranges and
        /// Bottom/Left the delta ranges; UpdateView exchanges top with bottom and left with right
        /// when SwapAxes is true.
        /// </summary>
        private NPlot.PlotSurface2D.XAxisPosition abChartTop = NPlot.PlotSurface2D.XAxisPosition.Top;
        private NPlot.PlotSurface2D.XAxisPosition abChartBottom = NPlot.PlotSurface2D.XAxisPosition.Bottom;
        private NPlot.PlotSurface2D.YAxisPosition abChartLeft = NPlot.PlotSurface2D.YAxisPosition.Left;
        private NPlot.PlotSurface2D.YAxisPosition abChartRight = NPlot.PlotSurface2D.YAxisPosition.Right;
        /// <summary>
        /// Layout size last passed to SetSize or to the Width/Height setters; Repaint changes it
        /// for the duration of a draw and restores it afterwards.
        /// </summary>
        private int width;
        private int height;
        /// <summary>
        /// Font for axis labels and indicator texts; SetSize replaces it with 70 % of the computed
        /// title font size.
        /// </summary>
        private Font axisFont = new Font(FontFamily, 12, FontStyle.Regular, GraphicsUnit.Pixel);
        /// <summary>
        /// Which parts of the absolute and delta axes are shown, tested with Has for LABELS (axis
        /// names, Δ texts) and VALUES (tick numbers).
        /// </summary>
        private AXIS_TYPE absoluteLabels = AXIS_TYPE.BOTH;
        private AXIS_TYPE deltaLabels = AXIS_TYPE.BOTH;
        /// <summary>
        /// Sentinel start values for the min/max scans: minima start at +DefaultRange and maxima at
        /// −DefaultRange, so an unchanged pair means no data was found.
        /// </summary>
        private const double DefaultRange = 1000000;
        /// <summary>
        /// Above this many samples labels are hidden; it is also the draw order for centre and
        /// sample markers, so a highlighted sample, added with 101 or 102, lies above the rest.
        /// </summary>
        private const int MaxLabeledSamples = 100;

        /// <summary>
        /// Data source for SetSequence, which does nothing while it is null; set through QcData.
        /// </summary>
        private IQCData qcData = null;

        /// <summary>
        /// angleToShow chooses the displayed angle (see defaultAngleToShow). Only the L* surface
        /// gets fresh LinearAxis objects here; the a*b* axes are whatever the supplied or new
        /// surface already has.
        /// </summary>
        public CieLabChartNplot(int angleToShow = AllAngles, SelectablePlotSurface2D aChartL = null, SelectablePlotSurface2D aChartAb = null)
        {
            this.defaultAngleToShow = angleToShow;
            // A supplied surface is used as is, so its size, location and handlers remain those of
            // the caller's control.
            this.chartL = aChartL ?? new SelectablePlotSurface2D();
            this.chartAb = aChartAb ?? new SelectablePlotSurface2D();
            this.chartL.XAxis1 = new LinearAxis();
            this.chartL.XAxis2 = new LinearAxis();
            this.chartL.YAxis1 = new LinearAxis();
            this.chartL.YAxis2 = new LinearAxis();
            this.standardSamples = new List<MultiLightSample>();
            this.physicalSamples = new List<MultiLightSample>();
            this.predictedSamples = new List<MultiLightSample>();

            this.chartAb.SmoothingMode = SmoothingMode.AntiAlias;
            this.chartL.SmoothingMode = SmoothingMode.AntiAlias;
            // The L* strip shows only the Y value under the cursor, while the a*b* plane shows
            // both coordinates as axis values.
            this.chartL.ShowCoordinates = true;
            this.chartL.XAxisCoordMode = NPlot.Windows.PlotSurface2D.ShowCoordMode.None;
            this.chartL.YAxisCoordMode = NPlot.Windows.PlotSurface2D.ShowCoordMode.Value;
            this.chartAb.ShowCoordinates = true;
            this.chartAb.XAxisCoordMode = NPlot.Windows.PlotSurface2D.ShowCoordMode.Axis;
            this.chartAb.YAxisCoordMode = NPlot.Windows.PlotSurface2D.ShowCoordMode.Axis;

            this.standardCoords = new Coordinates();
            // Raised before PointSize is assigned below, because that setter calls UpdateView;
            // with this flag set the call returns at once and the chart stays empty until
            // Autoupdate is enabled.
            this.suppressUpdate = true;
            this.showLabels = false;
            // Defaults until a limit is applied: limit 1, borderline 0.8, standard L* 0 and delta
            // type UNKNOWN.
            this.eLimit = 1d;
            this.eBorderLine = 0.8d;
            this.lLevelOfStandard = 0d;
            this.deltaType = DELTA_TYPE.UNKNOWN;
            // All twelve plotSize entries start at zero, which PlotAbChartAxis treats as "no
            // ellipse bounds yet".
            this.plotSize = new double[3][];
            this.plotSize[0] = new double[4];
            this.plotSize[1] = new double[4];
            this.plotSize[2] = new double[4];
            // 361 points per ellipse.
            this.ellipseResolution = 361;
            this.PointSize = 6;
            // All six factors and inner factors start at 1, the value UpdateLimitValues also uses
            // for null limit columns.
            this.k = new[] { 1d, 1d, 1d, 1d, 1d, 1d };
            this.ki = new[] { 1d, 1d, 1d, 1d, 1d, 1d };
            this.abPointPlotGroup = new PointPlotGroup();
            this.lPointPlotGroup = new PointPlotGroup();
            // Labels on the L* strip keep their given positions instead of being rearranged.
            this.lPointPlotGroup.AutoArrangeLabels = false;
        }

        /// <summary>
        /// Applies the chart settings, then recomputes limit values and redraws.
        /// </summary>
        public void UpdateSettings(bool newSwapAxes, AXIS_TYPE newAbsoluteLabels, AXIS_TYPE newDeltaLabels, bool newShowAllColors, CIELABCHART_MODE newChartMode)
        {
            this.swapAxes = false;
            this.absoluteLabels = AXIS_TYPE.BOTH;
            this.deltaLabels = AXIS_TYPE.BOTH;
            // GetCoordCalcCondition is called only for its side effect of rebuilding
            // multiColorLights, which AddMissingLights extends when showAllColors is on; the
            // returned condition is discarded.
            if (this.showAllColors != newShowAllColors) {
                this.showAllColors = newShowAllColors;
                GetCoordCalcCondition();
            }
            this.chartMode = newChartMode;
            // Refreshes eLimit, eBorderLine, k, ki and title from the current limit so the redraw
            // uses the new mode with current values.
            this.UpdateLimits();
            this.UpdateView();
        }

        public Color BackgroundColor
        {
            // Sets both surfaces; the private BackColor reads it back from the a*b* surface, and
            // tick texts meant to vanish are painted in this colour.
            set { this.chartAb.BackColor = this.chartL.BackColor = value; }
        }


        /// <summary>
        /// Only a non-null slot changes isMultiAngle; assigning null keeps the previous value.
        /// </summary>
        private ISlot Slot
        {
            get { return this.slot; }
            set
            {
                this.slot = value;
                if (this.slot != null) {
                    this.isMultiAngle = this.slot.GeometryType.IsMultiAngle;
                }
            }
        }

        /// <summary>
        /// Loads the standard: picks one of its spectrum measurements, ensures a limit, computes
        /// coordinates for every angle and redraws. Every early exit still calls UpdateView, after
        /// standardSamples was cleared. Because it ranks spectra against the last physical sample,
        /// callers that load both set the physical samples first, as SetResult and SetSequence do.
        /// </summary>
        public IDependentStandard Standard
        {
            set {
                this.dependentStandard = value;
                this.standardSamples.Clear();
                if (this.dependentStandard == null) {
                    UpdateView();
                    return;
                }

                IEnumerator<ISpectrumMeas> isme;
                // Without a slot all measurements are considered, taken from the master standard
                // when the dependent standard has none of its own; with a slot only measurements
                // compatible with it are used.
                if (Slot == null) {
                    isme = this.dependentStandard.SpectrumMeasCollection.AllSpectrumMeasEnum;
                    if (!this.dependentStandard.HasSpectrumMeasCollection && this.dependentStandard.MasterStandard != null) {
                        isme = this.dependentStandard.MasterStandard.SpectrumMeasCollection.AllSpectrumMeasEnum;
                    }
                } else {
                    isme = this.dependentStandard.GetCompatibleSpectrumMeasEnum(Slot);
                }
                // This MoveNext only tests whether any measurement exists; the enumerator is
                // rewound with Reset before each later pass.
                if (!isme.MoveNext()) {
                    UpdateView();
                    return;
                }
                // A limit is chosen only when none is set: the standard's first limit, otherwise
                // the first of LimitImpl.GetSomeLimits. It is stored in this.limit, so later calls
                // keep it.
                if (this.limit == null) {
                    IList<ILimit> limits = this.dependentStandard.Limits;
                    if (limits.Count == 0) {
                        limits = LimitImpl.GetSomeLimits();
                    }

                    if (limits.Count == 0) {
                        UpdateView();
                        return;
                    }

                    this.limit = limits[0];

                    this.coordCalcCondition = new CoordCalcConditionImpl(this.limit);
                } else {
                    this.coordCalcCondition = this.limit.CoordCalcCondition;
                }

                // Update string variables to show in chart title
                this.deltaType = DELTA_TYPE.UNKNOWN;
                // Fallback values when no limit applies: limit 1, borderline 90 % of it, and the
                // first three factors 1.
                this.eLimit = 1d;
                this.eBorderLine = this.eLimit * 0.9d;
                this.k[0] = 1d;
                this.k[1] = 1d;
                this.k[2] = 1d;
                // The delta type is taken from the limit before UpdateLimitValues runs, because
                // that method switches on it. The borderline it sets is then replaced with eLimit
                // × BorderlinePercent / 100, e.g. 2.0 × 80 / 100 = 1.6.
                if (this.limit != null) {
                    var borderLinePercent = this.limit.BorderlinePercent / 100d;
                    var illuminantObserver = this.limit.IlluminantObserver.ToString();
                    this.deltaType = this.limit.DeltaType;
                    this.limit.AdjustInnerLimitsToBorderlinePercent();
                    UpdateLimitValues(this.limit, borderLinePercent, illuminantObserver);
                    this.eBorderLine = this.eLimit * borderLinePercent;
                }

                // Base limit if possible on the best matching spectrum
                ISpectrumMeas specMeas = null;
                // Starts at LEVEL_10 and is replaced only by a strictly lower warning level, so a
                // spectrum rated LEVEL_10 or above is not picked here and the first-measurement
                // rule below applies.
                var warningLevel = SPECTRUM_COMPATIBILITY_WARNING.LEVEL_10;

                // Compares against the spectrum conditions of the last physical sample; with no
                // physical samples this is null and the first measurement is used.
                var conditions = this.physicalSamples?.LastOrDefault()?.Spectrum?.SpectrumConditions;
                if (conditions != null) {
                    // The enumerator was already advanced by the emptiness test above, so it must
                    // be rewound before the scan.
                    isme.Reset();
                    while (isme.MoveNext()) {
                        var loopSpec = isme.Current; {
                            // BusinessLayerHelper rates how far each standard spectrum's
                            // conditions are from the sample's; the loop keeps the spectrum with
                            // the lowest level seen.
                            var level = BusinessLayerHelper.GetSpectrumConditionsWarningLevel(loopSpec?.SpectrumConditions, conditions, InstrumentTypeService, true);

                            if (level < warningLevel) {
                                specMeas = loopSpec;
                                warningLevel = level;
                            }
                        }
                    }
                }

                // If we still don't have a spectrum measure to work with simply take the first one
                if (specMeas == null) {
                    isme.Reset();
                    if (isme.MoveNext()) {
                        specMeas = isme.Current;
                    }
                }

                // Find spectrum legacy angles
                IEnumerator<ISpectrumLegacy> spectrumLegacys = specMeas?.OverWhiteSpectrum.SpectrumEnum;
                // Without a usable measurement the method returns before standardMultiAngleCoords
                // is replaced.
                if (spectrumLegacys == null) {
                    UpdateView();
                    return;
                }
                // i counts every enumerated entry, null ones included, so it matches the positions
                // that defaultAngleToShow refers to.
                this.standardMultiAngleCoords = new List<Coordinates>();
                var i = 0;
                while (spectrumLegacys.MoveNext()) {
                    var spectrumLegacy1 = spectrumLegacys.Current;
                    var isDefaultAngle = spectrumLegacy1 != null && spectrumLegacy1.Geometry.DefaultSequence == spectrumLegacy1.Sequence;

                    if (spectrumLegacy1 != null) {
                        // Each angle's coordinates under coordCalcCondition are collected for the
                        // multi-angle trace, whether or not the angle is displayed.
                        var colorCoordDS = spectrumLegacy1.GetColorCoordinate(this.coordCalcCondition);
                        this.standardMultiAngleCoords.Add(new Coordinates(colorCoordDS, this.deltaType));
                        // Only one angle becomes the standard sample: position defaultAngleToShow,
                        // or with AllAngles the spectrum whose Sequence equals its geometry's
                        // DefaultSequence. standardCoords and lLevelOfStandard follow that angle.
                        if (i == this.defaultAngleToShow || (this.defaultAngleToShow == AllAngles && isDefaultAngle)) {
                            var sample = new MultiLightSample(colorCoordDS, this.deltaType, 0);
                            sample.Spectrum = spectrumLegacy1;
                            sample.CoordCalcCondition = this.coordCalcCondition;
                            this.standardSamples.Add(sample);
                            this.standardCoords.SetCoordinates(colorCoordDS, this.deltaType);
                            this.lLevelOfStandard = this.standardCoords.L;
                        }
                    }

                    ++i;
                }

                // Rebuilds multiColorLights; the returned condition replaces the one used above
                // and is used by the next loaders.
                this.coordCalcCondition = GetCoordCalcCondition();

                UpdateView();
            }
        }

        /// <summary>
        /// Loads a list of samples measured in newSlot. indexes gives each plotted sample's display
        /// index, used as its label, and selectedIndex is looked up in it to find the highlighted
        /// one; for example indexes {4, 7, 9} with selectedIndex 7 gives indexOfSelected 1.
        /// </summary>
        public void SetPhysicalSamples(ISlot newSlot, ILimit newLimit, DELTA_TYPE newDeltaType, IList<ISample> samplesList, IList<int> indexes, int selectedIndex)
        {
            this.indexOfSelected = -1;
            this.physicalSamples.Clear();
            // Going through the Slot property also updates isMultiAngle.
            this.Slot = newSlot;
            this.limit = newLimit;
            var counter = 0;
            this.deltaType = newDeltaType;
            // deltaType is set first because UpdateLimitValues, called from UpdateLimits, switches
            // on it.
            this.UpdateLimits();
            if (samplesList.Count == 0) {
                UpdateView();
                return;
            }
            // When selectedIndex is not in indexes, nothing is selected.
            if (indexes.Contains(selectedIndex)) {
                this.indexOfSelected = indexes.IndexOf(selectedIndex);
            }
            this.physicalMultiAngleCoords = new List<IList<Coordinates>>();
            foreach (var loopSample in samplesList) {
                // Prefers measurements made in the slot, then any measurement; a sample with
                // neither is skipped and gets no entry in physicalMultiAngleCoords.
                var isme = loopSample.SpectrumMeasCollection.GetSpectrumMeasEnum(newSlot);
                if (!isme.MoveNext()) {
                    isme = loopSample.SpectrumMeasCollection.AllSpectrumMeasEnum;
                    if (!isme.MoveNext()) continue;
                }

                var coordLs = new List<Coordinates>();
                this.physicalMultiAngleCoords.Add(coordLs);

                // Only the first measurement found is used.
                var spectrumLegacys = isme.Current?.OverWhiteSpectrum.Spectrum;
#pragma warning disable IDE0031 // Use null propagation
                using (var specIter = spectrumLegacys?.GetEnumerator()) {
#pragma warning restore IDE0031 // Use null propagation
                    // Checked inside the using block so a null spectrum collection skips the
                    // sample; using accepts the resulting null enumerator.
                    if (spectrumLegacys == null) {
                        continue;
                    }
                    var spectrumCount = spectrumLegacys.Count;
                    this.hideLabelsDueToLargeNumber = spectrumCount > MaxLabeledSamples;

                    while (specIter.MoveNext()) {
                        var loopSpec = specIter.Current;
                        // Coordinates come from newLimit.CoordCalcCondition, so newLimit must be
                        // non-null once any sample has spectra.
                        var colorCoordDS = loopSpec?.GetColorCoordinate(newLimit.CoordCalcCondition);
                        coordLs.Add(new Coordinates(colorCoordDS, deltaType));

                        // Only the default-angle spectrum becomes a plotted sample. counter
                        // advances once per such sample, so indexes needs one entry for each of
                        // them, in the same order.
                        if (loopSpec != null && loopSpec.Geometry.DefaultSequence == loopSpec.Sequence) {
                            var sample = new MultiLightSample(colorCoordDS, deltaType, indexes[counter++]);
                            sample.Spectrum = loopSpec;
                            sample.CoordCalcCondition = newLimit.CoordCalcCondition;
                            this.physicalSamples.Add(sample);
                        }
                    }
                }
            }

            this.UpdateView();
        }

        /// <summary>
        /// Loads a single physical sample from its first spectrum measurement; its default-angle
        /// spectrum becomes physicalSamples[0] with index 0, and it is selected.
        /// </summary>
        public ISample Physical
        {
            set
            {
                this.indexOfSelected = -1;
                this.physicalSamples.Clear();
                this.physical = value;
                if (this.physical == null) {
                    this.UpdateView();
                    return;
                }

                // Also rebuilds multiColorLights; a null condition leaves the chart without
                // physical data.
                this.coordCalcCondition = GetCoordCalcCondition();
                if (this.coordCalcCondition == null) {
                    this.UpdateView();
                    return;
                }

                var iepsme = this.physical.SpectrumMeasCollection.AllSpectrumMeasEnum;
                if (!iepsme.MoveNext()) {
                    UpdateView();
                    return;
                }

                var spectrumSamples = iepsme.Current?.OverWhiteSpectrum.Spectrum;
                if (spectrumSamples == null) {
                    UpdateView();
                    return;
                }
                using (var iesis = spectrumSamples.GetEnumerator()) {
                    var spectrumCount = spectrumSamples.Count;
                    // Labels are hidden when the measurement has more than MaxLabeledSamples
                    // spectra.
                    this.hideLabelsDueToLargeNumber = spectrumCount > MaxLabeledSamples;
                    this.physicalMultiAngleCoords = new List<IList<Coordinates>>();
                    var coordinateList = new List<Coordinates>();
                    this.physicalMultiAngleCoords.Add(coordinateList);
                    while (iesis.MoveNext()) {
                        var spectrumLegacy = iesis.Current;
                        var isDefaultSequence = spectrumLegacy != null && spectrumLegacy.Geometry.DefaultSequence == spectrumLegacy.Sequence;
                        var colorCoordDS = spectrumLegacy?.GetColorCoordinate(this.coordCalcCondition);
                        coordinateList.Add(new Coordinates(colorCoordDS, this.deltaType));

                        if (isDefaultSequence) {
                            var sample = new MultiLightSample();
                            sample.SetCoordinates(colorCoordDS, this.deltaType);
                            sample.Spectrum = spectrumLegacy;
                            sample.CoordCalcCondition = this.coordCalcCondition;
                            // Index 0 serves as the label, and indexOfSelected 0 makes this sample
                            // the highlighted one.
                            sample.index = 0;
                            this.indexOfSelected = 0;
                            this.physicalSamples.Add(sample);
                        }
                    }
                }
                UpdateView();
            }
        }

        /// <summary>
        /// Loads one predicted sample like Physical, from its first measurement: the default-angle
        /// spectrum becomes the single predicted sample with index 0, and every angle goes into
        /// predictedMultiAngleCoords.
        /// </summary>
        public ISample Predicted
        {
            set {
                this.predictedSamples.Clear();
                this.predicted = value;
                if (this.predicted == null) {
                    UpdateView();
                    return;
                }

                this.coordCalcCondition = GetCoordCalcCondition();
                if (this.coordCalcCondition == null) {
                    UpdateView();
                    return;
                }

                var isme = this.predicted.SpectrumMeasCollection.AllSpectrumMeasEnum;
                if (!isme.MoveNext()) {
                    UpdateView();
                    return;
                }

                // A null first measurement leaves predictedMultiAngleCoords as it was and draws no
                // predicted sample.
                if (isme.Current != null) {
                    var ieIs = isme.Current.OverWhiteSpectrum.SpectrumEnum;
                    this.predictedMultiAngleCoords = new List<Coordinates>();
                    while (ieIs.MoveNext()) {
                        var loopSpec = ieIs.Current;
                        var isDefaultSequence = loopSpec != null && loopSpec.Geometry.DefaultSequence == loopSpec.Sequence;
                        var colorCoordDS = loopSpec?.GetColorCoordinate(this.coordCalcCondition);

                        this.predictedMultiAngleCoords.Add(new Coordinates(colorCoordDS, this.deltaType));

                        if (isDefaultSequence) {
                            var sample = new MultiLightSample(colorCoordDS, this.deltaType, 0);
                            sample.Spectrum = loopSpec;
                            sample.CoordCalcCondition = this.coordCalcCondition;
                            this.predictedSamples.Add(sample);
                        }
                    }
                }
                UpdateView();
            }
        }

        /// <summary>
        /// Returns the coordinate condition to use and, as a side effect, rebuilds
        /// multiColorLights. With a limit set the list holds that limit's illuminant; otherwise it
        /// holds each distinct illuminant of the standard's limits in order, the condition coming
        /// from the first limit. Without a standard or limits the default condition is returned and
        /// the list is left unchanged.
        /// </summary>
        private ICoordCalcCondition GetCoordCalcCondition()
        {
            ICoordCalcCondition ret;
            if (this.limit == null) {
                if (this.dependentStandard == null) {
                    return CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND;
                }

                var ieLIs = this.dependentStandard.LimitEnum;
                if (!ieLIs.MoveNext()) {
                    return CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND;
                }

                // The condition is taken from the first limit only; later limits contribute just
                // their illuminants.
                ret = new CoordCalcConditionImpl(ieLIs.Current);
                this.multiColorLights = new List<String>();
                this.multiColorLights.Add(ieLIs.Current?.IlluminantObserver.Illuminant);
                while (ieLIs.MoveNext()) {
                    var loopIllum = ieLIs.Current?.IlluminantObserver.Illuminant;
                    // Duplicates are skipped, so each illuminant appears once, in first-seen
                    // order.
                    if (!this.multiColorLights.Contains(loopIllum)) {
                        this.multiColorLights.Add(loopIllum);
                    }
                }
            } else {
                ret = this.limit.CoordCalcCondition;
                this.multiColorLights = new List<String>();
                this.multiColorLights.Add(this.limit.CoordCalcCondition.Illuminant);
            }
            // Runs on both branches, so ShowAllColors affects the list whether or not a limit is
            // set.
            this.AddMissingLights();
            return ret;
        }

        /// <summary>
        /// With showAllColors on, appends every active illuminant not yet listed, after the
        /// existing ones; does nothing while the list is null.
        /// </summary>
        private void AddMissingLights()
        {
            if (this.showAllColors && this.multiColorLights != null) {
                foreach (var illum in new LightFactory().GetActiveIlluminants()) {
                    if (!this.multiColorLights.Contains(illum)) {
                        this.multiColorLights.Add(illum);
                    }
                }
            }
        }

        public bool Autoupdate
        {
            // Returns whether updates are enabled, the inverse of the suppression flag.
            [System.Diagnostics.DebuggerStepThrough]
            get { return !this.suppressUpdate; }

            // Setting true clears suppressUpdate and redraws; setting false stops later redraws,
            // since UpdateView then returns early.
            set
            {
                this.suppressUpdate = !value;
                this.UpdateView();
            }
        }

        /// <summary>
        /// Labels are the sample index numbers shown next to physical and predicted points.
        /// </summary>
        public bool ShowLabels
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return this.showLabels; }

            set
            {
                this.showLabels = value;
                this.UpdateView();
            }
        }

        /// <summary>
        /// Switches between delta view, centred on the standard, and absolute a*, b*, L* axes
        /// centred on the origin and spanning 0..100 L*.
        /// </summary>
        public bool ShowAbsolute
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return this.showAbsolute; }

            set
            {
                this.showAbsolute = value;
                this.UpdateView();
            }
        }

        /// <summary>
        /// Adds a dark grey ellipse computed at the selected sample's L* with the outer limit.
        /// </summary>
        public bool ShowSampleEllipses
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return this.showSampleEllipses; }

            set
            {
                this.showSampleEllipses = value;
                this.UpdateView();
            }
        }

        /// <summary>
        /// Subscribes the handler to selection on both surfaces.
        /// </summary>
        public EventHandler SelectHandler
        {
            get { return this.selectHandler; }
            set
            {
                this.selectHandler = value;
                if (this.chartAb != null) {
                    this.chartAb.SelectHandler += this.selectHandler;
                }
                if (this.chartL != null) {
                    this.chartL.SelectHandler += this.selectHandler;
                }
            }
        }

        /// <summary>
        /// Only redraws; metamerism and colour inconstancy plots need multiColorLights to be built
        /// already.
        /// </summary>
        public CIELABCHART_MODE ChartMode
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return this.chartMode; }

            set
            {
                this.chartMode = value;
                this.UpdateView();
            }
        }

        public bool HighlightSelected
        {
            get
            {
                return this.highlightSelected;
            }
            set
            {
                this.highlightSelected = value;
                this.UpdateView();
            }
        }

        /// <summary>
        /// Inactive samples are shown only when a result sequence is given and that sequence is
        /// itself inactive.
        /// </summary>
        public void SetResult(IResult result, IResultSequence resultSequence, ILimit newLimit, ISlot newSlot)
        {
            var showInactiveSamples = resultSequence != null && !resultSequence.IsActive;
            this.SetResult(result, resultSequence, newLimit, newSlot, showInactiveSamples, null);
        }

        /// <summary>
        /// Loads every sequence of a result as physical samples, then the result's standard, with
        /// redraws suppressed until the end. For a swapped sequence, the dependent standard's (or
        /// its master's) measurement is plotted instead of the physical sample, with index 0, and
        /// the swapped sequence's physical sample becomes the standard.
        /// </summary>
        public void SetResult(IResult result, IResultSequence selectedResultSeq,
                ILimit newLimit, ISlot newSlot, bool showInactiveSamples,
                ResultSequenceListFilter filter)
        {
            // The previous flag is restored at the end; raising it here stops the Standard
            // setter's UpdateView from drawing a half-loaded chart.
            var update = this.suppressUpdate;
            this.suppressUpdate = true;
            this.indexOfSelected = -1;
            this.title = " ";
            this.Slot = newSlot;
            this.limit = newLimit;
            // Without a limit the default condition is used.
            this.coordCalcCondition = (newLimit == null) ?
                    CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND
            : newLimit.CoordCalcCondition;
            var swappedResult = result.Swapped;
            // Sequences are listed according to showInactiveSamples and the optional filter.
            var iersq = result.GetResultSequence(showInactiveSamples, filter);
            this.physicalSamples.Clear();
            this.physicalMultiAngleCoords = new List<IList<Coordinates>>();
            var resultCount = iersq.Count;
            // Labels are hidden for more than MaxLabeledSamples sequences.
            this.hideLabelsDueToLargeNumber = resultCount > MaxLabeledSamples;
            foreach (var loopSeq in iersq) {
                if (loopSeq.HasPhysicalSample) {
                    var sample = loopSeq.PhysicalSample;
                    if (swappedResult != null && swappedResult.Sequence == loopSeq.Sequence) {

                        var dStd = swappedResult.DependentStandard;
                        // The dependent standard's own measurement is used when it has one for the
                        // slot, otherwise its master standard, which can be null and then skips
                        // the sequence.
                        if (dStd.GetHasSpectrumMeasCollection(newSlot)) {
                            sample = dStd;
                        } else {
                            sample = dStd.MasterStandard;
                        }

                        if (sample == null) {
                            continue;
                        }
                    }

                    // Prefers measurements compatible with the slot, then any measurement; a
                    // sample with neither is skipped.
                    var ieSms = sample.GetCompatibleSpectrumMeasEnum(newSlot);
                    if (!ieSms.MoveNext()) {
                        ieSms = sample.SpectrumMeasCollection.AllSpectrumMeasEnum;
                        if (!ieSms.MoveNext()) {
                            continue;
                        }

                    }

                    var multiAngleColorCoords = new List<Coordinates>();
                    this.physicalMultiAngleCoords.Add(multiAngleColorCoords);
                    var ieIs = ieSms.Current?.OverWhiteSpectrum.SpectrumEnum;
                    var j = 0;
                    while (ieIs != null && ieIs.MoveNext()) {
                        var loopSpec = ieIs.Current;
                        var isDefaultSequence = loopSpec != null && loopSpec.Geometry.DefaultSequence == loopSpec.Sequence;
                        var colorCoordDS = loopSpec?.GetColorCoordinate(this.coordCalcCondition);
                        multiAngleColorCoords.Add(new Coordinates(colorCoordDS, this.deltaType));

                        // Same angle rule as the Standard setter; the plotted sample is labelled
                        // with its sequence number.
                        if (j == this.defaultAngleToShow || (this.defaultAngleToShow == AllAngles && isDefaultSequence)) {
                            var sampleData = new MultiLightSample(colorCoordDS, this.deltaType, loopSeq.Sequence);
                            if (swappedResult != null && swappedResult.Sequence == loopSeq.Sequence) {
                                sampleData.index = 0;
                            }
                            // Inactive sequences are flagged so PlotSample overlays them with an
                            // extra black plot.
                            sampleData.IsInactive = !loopSeq.IsActive;
                            sampleData.Spectrum = loopSpec;
                            sampleData.CoordCalcCondition = this.coordCalcCondition;
                            this.physicalSamples.Add(sampleData);
                        }

                        // Evaluated for every angle of the selected sequence; the last assignment
                        // happens after that sequence's sample was added, so it points at that
                        // sample.
                        if (selectedResultSeq != null && loopSeq.Sequence == selectedResultSeq.Sequence) {
                            this.indexOfSelected = this.physicalSamples.Count - 1;
                        }

                        ++j;
                    }
                }
            }

            // The standard is assigned last so the Standard setter can rank its spectra against
            // the physical samples just loaded.
            if (swappedResult == null) {
                this.Standard = result.DependentStandard;
            } else {
                this.Standard = (IDependentStandard)swappedResult.PhysicalSample;
            }
            this.suppressUpdate = update;

            this.UpdateView();
        }

        /// <summary>
        /// Display filter read by PlotSamples; null or empty shows all samples. Assigning it does
        /// not redraw.
        /// </summary>
        public HashSet<Guid> SelectedSampleOids { get => selectedSampleOids; set => selectedSampleOids = value; }

        /// <summary>
        /// Sets the colorimetry chart based on the sequence passed in.
        /// </summary>
        public void SetSequence(IResultSequence selSeq, ILimit newLimit)
        {
            // Does nothing until QcData has been set.
            if (this.qcData == null) {
                return;
            }
            var update = this.suppressUpdate;
            this.suppressUpdate = true;
            this.indexOfSelected = -1;
            this.title = " ";
            this.limit = newLimit;
            this.coordCalcCondition = (newLimit == null) ?
                    CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND
            : newLimit.CoordCalcCondition;

            // selSeq must be non-null; its dependent standard selects the result whose grid rows
            // are loaded.
            var selResult = this.qcData.GetResult(selSeq.DependentStandard);

            this.physicalSamples.Clear();
            this.physicalMultiAngleCoords = new List<IList<Coordinates>>();
            // Grid rows of that result for the current limit; standard rows and rows without
            // colour coordinates are skipped below.
            var resultGridDatas = this.qcData.GetPagedIResultGridData(selResult.OID, this.limit);
            var resultCount = 0;
            foreach (var loopData in resultGridDatas)
            {
                if (!loopData.IsStandardGridData && loopData.ColorCoordinate != null) {
                    var multiAngleColorCoords = new List<Coordinates>();
                    this.physicalMultiAngleCoords.Add(multiAngleColorCoords);
                    var colorCoordDS = loopData.ColorCoordinate.ColorCoordinateDS;
                    // Each row of the coordinate table is imported into its own one-row dataset so
                    // it becomes a separate per-angle Coordinates entry; ImportRow copies the row
                    // into the new table.
                    foreach (ColorCoordinateDS.ColorCoordinateRow row in colorCoordDS.ColorCoordinate) {
                        var tempColorCoorDs = new ColorCoordinateDS();
                        tempColorCoorDs.ColorCoordinate.ImportRow(row);
                        multiAngleColorCoords.Add(new Coordinates(tempColorCoorDs, this.deltaType));
                    }

                    // The full multi-row dataset goes into the MultiLightSample, labelled with the
                    // row's sequence number; its spectrum comes from the first compatible
                    // measurement, if there is one.
                    var sampleData = new MultiLightSample(colorCoordDS, this.deltaType, loopData.Sequence);
                    sampleData.IsInactive = false;
                    sampleData.CoordCalcCondition = this.coordCalcCondition;
                    var ieSms = loopData.PhysicalSample.GetCompatibleSpectrumMeasEnum(this.qcData.Slot);
                    if (ieSms.MoveNext()) {
                        sampleData.Spectrum = ieSms.Current?.DefaultOverWhiteSpectrum;
                    }
                    this.physicalSamples.Add(sampleData);
                    // The selected row is found by sequence number; its position in
                    // physicalSamples becomes indexOfSelected.
                    if (loopData.Sequence == selSeq.Sequence) {
                        this.indexOfSelected = this.physicalSamples.Count - 1;
                    }
                    resultCount++;
                }
            }
            // Counts only rows actually added.
            this.hideLabelsDueToLargeNumber = resultCount > MaxLabeledSamples;

            // As in SetResult, a swapped sequence's physical sample becomes the standard, assigned
            // last so it can be ranked against the loaded samples.
            var selectedResultSeq = selSeq.Swapped;
            if (selectedResultSeq == null) {
                this.Standard = selSeq.DependentStandard;
            } else {
                this.Standard = (IDependentStandard)selectedResultSeq.PhysicalSample;
            }
            this.suppressUpdate = update;

            this.UpdateView();
        }

        /// <summary>
        /// Rebuilds limit values and title from the current limit, formatting the
        /// illuminant/observer text as illuminant, slash, observer and a degree sign. Does nothing
        /// without a limit.
        /// </summary>
        public void UpdateLimits()
        {
            if (this.limit != null) {
                var illuminantObserver = this.limit.IlluminantObserver;
                var s = illuminantObserver.Illuminant + "/" + illuminantObserver.Observer.ToString() + "°";
                var borderLinePercent = this.limit.BorderlinePercent / 100d;
                // The limit's inner values are adjusted to its borderline percent before its row
                // is read.
                this.limit.AdjustInnerLimitsToBorderlinePercent();
                this.UpdateLimitValues(this.limit, borderLinePercent, s);
            }
        }

        /// <summary>
        /// Copies the limit row's values for the current deltaType into eLimit, eBorderLine, k, ki
        /// and title. Columns read through an Is…Null check fall back to 1; other columns are used
        /// as they are.
        /// </summary>
        private void UpdateLimitValues(ILimit newLimit, double borderLinePercent, String illuminantObserver)
        {
            var limitRow = newLimit.Sample_LimitsRow;
            double tempELimit;
            switch (this.deltaType) {
                case DELTA_TYPE.dE_cieLCH:
                case DELTA_TYPE.CIELab:
                    // These types get a zero limit, which makes UpdateView skip the tolerance
                    // regions and leaves PlotLChartAxis without a minimum span.
                    this.eLimit = 0d;
                    this.eBorderLine = this.eLimit * borderLinePercent;
                    this.title = illuminantObserver;
                    break;
                // k[0] and k[1] hold the CMC l and c factors, so the title reads "CMC(l:c), "
                // followed by the illuminant/observer text.
                case DELTA_TYPE.CMC:
                    this.k[0] = limitRow.dCMC_l;
                    this.k[1] = limitRow.dCMC_c;
                    this.eLimit = limitRow.dCMC;
                    this.eBorderLine = limitRow.dCMC_i;
                    this.title = "CMC(" + this.k[0] + ":" + this.k[1] + "), " + illuminantObserver;
                    break;
                case DELTA_TYPE.E94:
                    this.k[0] = limitRow.dE_94_kl;
                    this.k[1] = limitRow.dE_94_kc;
                    this.k[2] = limitRow.dE_94_kh;

                    // A null ΔE94 limit or inner limit falls back to 1.
                    this.eLimit = (limitRow.IsdE_94Null()) ? 1d : limitRow.dE_94;
                    this.eBorderLine = tempELimit = limitRow.IsdE_94_iNull() ? 1 : limitRow.dE_94_i;
                    this.eBorderLine = tempELimit;

                    this.title = "ΔE94(" + this.k[0] + ":" + this.k[1] + ":" + this.k[2] + "), " + illuminantObserver;

                    break;
                case DELTA_TYPE.E2000:
                    this.k[0] = limitRow.dE_2000_kl;
                    this.k[1] = limitRow.dE_2000_kc;
                    this.k[2] = limitRow.dE_2000_kh;
                    this.eLimit = (limitRow.IsdE_2000Null()) ? 1d : limitRow.dE_2000;
                    // A null ΔE2000 inner limit falls back to the limit itself, so
                    // PlotAbFilledRegions fills the outer ring in the passed colour.
                    this.eBorderLine = (limitRow.IsdE_2000_iNull()) ? this.eLimit : limitRow.dE_2000_i;
                    this.title = "ΔE2000(" + this.k[0] + ":" + this.k[1] + ":" + this.k[2] + "), " + illuminantObserver;
                    break;
                case DELTA_TYPE.Hunter:
                    this.eLimit = limitRow.dE_Hunter;
                    this.eBorderLine = limitRow.dE_Hunter_i;
                    this.title = "ΔE(Hunter), " + illuminantObserver;
                    break;
                case DELTA_TYPE.FMC2:
                    this.eLimit = limitRow.dFMC2;
                    this.eBorderLine = limitRow.dFMC2_i;
                    this.title = "FMC2, " + illuminantObserver;
                    break;
                case DELTA_TYPE.Lab:
                    // The borderline scales the ΔE limit by the percent, e.g. 1.5 × 0.8 = 1.2; k
                    // takes the lower/upper L*, a*, b* limits and ki their inner counterparts,
                    // each 1 when null.
                    this.eLimit = (limitRow.IsdE_CIELabNull()) ? 1d : limitRow.dE_CIELab;
                    this.eBorderLine = this.eLimit * borderLinePercent;
                    this.k[0] = limitRow.IslLNull() ? 1d : limitRow.lL;
                    this.k[1] = limitRow.IsuLNull() ? 1d : limitRow.uL;
                    this.k[2] = limitRow.IslaNull() ? 1d : limitRow.la;
                    this.k[3] = limitRow.IsuaNull() ? 1d : limitRow.ua;
                    this.k[4] = limitRow.IslbNull() ? 1d : limitRow.lb;
                    this.k[5] = limitRow.IsubNull() ? 1d : limitRow.ub;
                    this.ki[0] = limitRow.IslL_iNull() ? 1d : limitRow.lL_i;
                    this.ki[1] = limitRow.IsuL_iNull() ? 1d : limitRow.uL_i;
                    this.ki[2] = limitRow.Isla_iNull() ? 1d : limitRow.la_i;
                    this.ki[3] = limitRow.Isua_iNull() ? 1d : limitRow.ua_i;
                    this.ki[4] = limitRow.Islb_iNull() ? 1d : limitRow.lb_i;
                    this.ki[5] = limitRow.Isub_iNull() ? 1d : limitRow.ub_i;
                    this.title = "L*a*b*, " + illuminantObserver;
                    break;
                case DELTA_TYPE.LCH:
                    // Same scheme as Lab, with lower/upper limits for L*, C* and h instead of L*,
                    // a*, b*.
                    this.eLimit = (limitRow.IsdE_CIELabNull()) ? 1d : limitRow.dE_CIELab;
                    this.eBorderLine = this.eLimit * borderLinePercent;
                    this.title = "L*C*H*, " + illuminantObserver;
                    this.k[0] = limitRow.IslLNull() ? 1d : limitRow.lL;
                    this.k[1] = limitRow.IsuLNull() ? 1d : limitRow.uL;
                    this.k[2] = limitRow.IslCNull() ? 1d : limitRow.lC;
                    this.k[3] = limitRow.IsuCNull() ? 1d : limitRow.uC;
                    this.k[4] = limitRow.IslhNull() ? 1d : limitRow.lh;
                    this.k[5] = limitRow.IsuhNull() ? 1d : limitRow.uh;
                    this.ki[0] = limitRow.IslL_iNull() ? 1d : limitRow.lL_i;
                    this.ki[1] = limitRow.IsuL_iNull() ? 1d : limitRow.uL_i;
                    this.ki[2] = limitRow.IslC_iNull() ? 1d : limitRow.lC_i;
                    this.ki[3] = limitRow.IsuC_iNull() ? 1d : limitRow.uC_i;
                    this.ki[4] = limitRow.Islh_iNull() ? 1d : limitRow.lh_i;
                    this.ki[5] = limitRow.Isuh_iNull() ? 1d : limitRow.uh_i;
                    break;
                default:
                    // Any other type uses the ΔE* limit and its inner limit, each 1 when null.
                    this.eLimit = (limitRow.IsdE_CIELabNull()) ? 1d : limitRow.dE_CIELab;
                    this.eBorderLine = tempELimit = limitRow.IsdE_CIELab_iNull() ? 1 : limitRow.dE_CIELab_i;
                    this.eBorderLine = tempELimit;
                    this.title = "ΔE*, " + illuminantObserver;
                    break;
            }
        }

        /// <summary>
        /// Setting only redraws; limit values and title stay as computed for the previous type
        /// until UpdateLimits runs.
        /// </summary>
        [DefaultValue(DELTA_TYPE.UNKNOWN)]
        public DELTA_TYPE DeltaType
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return this.deltaType; }

            set
            {
                this.deltaType = value;
                this.UpdateView();
            }
        }



        /// <summary>
        /// Copies the first three values into k, so value needs at least three elements; the next
        /// UpdateLimitValues overwrites them.
        /// </summary>
        public double[] E200K
        {
            set
            {
                this.k[0] = value[0];
                this.k[1] = value[1];
                this.k[2] = value[2];

                this.UpdateView();
            }
        }

        /// <summary>
        /// The surface title is set at once, but PlotTitles replaces it on every redraw and re-adds
        /// myTitle only when a single angle is shown.
        /// </summary>
        public string ChartTitle
        {
            set
            {
                this.chartAb.Title = value;
                myTitle = value;
                UpdateView();
            }
        }

        public int EllipseResolution
        {
            set
            {
                this.ellipseResolution = value;
                this.UpdateView();
            }
        }

        public int PointSize
        {
            get { return this.pointSize; }
            set
            {
                this.pointSize = value;
                this.UpdateView();
            }
        }

        /// <summary>
        /// Overrides the L* at which the inner ellipse is computed; the next standard load resets
        /// it to the standard's L*.
        /// </summary>
        public double LLevel
        {
            set
            {
                this.lLevelOfStandard = value;
                this.UpdateView();
            }
        }

        /// <summary>
        /// Overwritten again by the next UpdateLimitValues, as is EBorderLine.
        /// </summary>
        public double ELimit
        {
            set
            {
                this.eLimit = value;
                this.UpdateView();
            }
        }

        public double EBorderLine
        {
            set
            {
                this.eBorderLine = value;
                this.UpdateView();
            }
        }

        /// <summary>
        /// Drops standard, physical and predicted data and the illuminant list, then redraws;
        /// UpdateView clears the surfaces and stops because no standard is set. Limit, slot,
        /// selection and the multi-angle coordinate lists are kept.
        /// </summary>
        public void Clear()
        {
            this.dependentStandard = null;
            this.predicted = null;
            this.physical = null;
            this.standardSamples.Clear();
            this.physicalSamples.Clear();
            this.predictedSamples.Clear();
            this.abPointPlotGroup.Clear();
            this.lPointPlotGroup.Clear();
            this.multiColorLights = null;
            this.UpdateView();
        }

        /// <summary>
        /// Returns a new Bitmap of the given size rendered through Repaint; the caller owns and
        /// disposes it.
        /// </summary>
        public System.Drawing.Image GetImage(int w, int h)
        {
            var image = new Bitmap(w, h);
            using (var g = Graphics.FromImage(image)) {
                this.Repaint(g, w, h);
            }
            return image;
        }

        /// <summary>
        /// Renders into the w × h rectangle at the origin.
        /// </summary>
        public void Repaint(Graphics g, int w, int h)
        {
            this.Repaint(g, new Rectangle(0, 0, w, h));
        }

        /// <summary>
        /// Lays both surfaces out for bounds, draws them on a white background, then restores
        /// locations, sizes and the stored width and height, so rendering at another size leaves
        /// the on-screen layout unchanged.
        /// </summary>
        public void Repaint(Graphics g, Rectangle bounds)
        {
            // LyAxis2 depends on SwapAxes; without the L* axes nothing is drawn.
            if (this.chartL.XAxis1 == null || this.LyAxis2 == null) {
                return;
            }

            // The previous clip is saved here and restored at the end.
            var oldBounds = g.ClipBounds;
            g.SetClip(bounds);

            var chartABSize = this.chartAb.Size;
            var chartLSize = this.chartL.Size;
            var chartABLocation = this.chartAb.Location;
            var chartLLocation = this.chartL.Location;
            var oldWidth = this.width;
            var oldHeight = this.height;
            // SetSize takes the height first.
            this.SetSize(bounds.Height, bounds.Width);

            // The area is cleared to white below, so these L* strip texts are painted white for
            // this draw and set back to the surface background colour afterwards.
            this.chartL.XAxis2.LabelColor = Color.White;
            this.chartL.XAxis2.TickTextColor = Color.White;
            this.chartL.XAxis1.TickTextColor = Color.White;

            g.Clear(Color.White);
            // Surface locations from SetSize are relative to bounds, so they are offset by its
            // origin.
            var boundsAb = new Rectangle(bounds.X + this.chartAb.Location.X,
                                          bounds.Y + this.chartAb.Location.Y,
                                          this.chartAb.Width, this.chartAb.Height);
            this.chartAb.Draw(g, boundsAb);
            var boundsL = new Rectangle(bounds.X + this.chartL.Location.X,
                                         bounds.Y + this.chartL.Location.Y,
                                         this.chartL.Width, this.chartL.Height);
            this.chartL.Draw(g, boundsL);

            this.chartL.XAxis2.LabelColor = this.BackColor;
            this.chartL.XAxis2.TickTextColor = this.BackColor;
            this.chartL.XAxis1.TickTextColor = this.BackColor;

            // Restore changed states
            this.chartL.Location = chartLLocation;
            this.chartL.Size = chartLSize;
            this.chartAb.Location = chartABLocation;
            this.chartAb.Size = chartABSize;
            this.width = oldWidth;
            this.height = oldHeight;

            g.SetClip(oldBounds);
        }

        private Color BackColor
        {
            get { return this.chartAb.BackColor; }
        }

        public int Width
        {
            get { return this.width; }
            set { this.width = value; }
        }

        public int Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

        public Size Size
        {
            get { return new Size(this.Width, this.Height); }
        }

        /// <summary>
        /// Renders at the current Width × Height; both must be positive for the Bitmap constructor.
        /// </summary>
        public System.Drawing.Bitmap GetImage()
        {
            var image = new System.Drawing.Bitmap(this.Width, this.Height);
            using (var g = System.Drawing.Graphics.FromImage(image)) {
                this.Repaint(g, this.Width, this.Height);
            }
            return image;
        }

        /// <summary>
        /// Renders a square image whose side is the sum of both surface widths, shows a save
        /// dialog, writes the file only when the user confirms, and returns the image in either
        /// case.
        /// </summary>
        public System.Drawing.Image SaveImage()
        {
            var size = (chartAb.Width + chartL.Width);
            var image = new System.Drawing.Bitmap(size, size);
            using (var g = System.Drawing.Graphics.FromImage(image)) {
                this.Repaint(g, size, size);
            }

            var fileSaver = new System.Windows.Forms.SaveFileDialog();
            fileSaver.DefaultExt = ".jpg";
            fileSaver.AddExtension = true;
            fileSaver.InitialDirectory = "C:\\TEMP";
            fileSaver.FileName = "spectrum.jpg";
            fileSaver.Filter = "Image Files(*.jpg; *.jpeg)|*.jpg; *.jpeg";

            if (fileSaver .ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                image.Save(fileSaver.FileName);
            }

            return image;
        }
            
        /// <summary>
        /// Rebuilds both charts from current state: clears them, adds the standard's centre
        /// markers, the mode's plots, reference lines, tolerance regions in coordinate mode, axes,
        /// grids and titles, then re-applies the layout. Axes come after the plots because
        /// PlotAbChartAxis reads the plotSize and plotL bounds that the region methods fill.
        /// </summary>
        public void UpdateView()
        {
            // Must exit if inInit
            if (this.inInit || this.suppressUpdate) {
                return;
            }

            Random rnd = new Random(0);  // Always show random stream the same to ensnure that repaint() pic will match
            this.rnd = rnd;

            // Label groups are emptied so they hold only the plots added in this pass.
            this.abPointPlotGroup.Clear();
            this.lPointPlotGroup.Clear();

            // Swapping mirrors where a*b* plots attach: items meant for the top/right absolute
            // axes go to bottom/left and the reverse.
            if (this.SwapAxes) {
                this.abChartTop = NPlot.PlotSurface2D.XAxisPosition.Bottom;
                this.abChartBottom = NPlot.PlotSurface2D.XAxisPosition.Top;
                this.abChartLeft = NPlot.PlotSurface2D.YAxisPosition.Right;
                this.abChartRight = NPlot.PlotSurface2D.YAxisPosition.Left;
            } else {
                this.abChartTop = NPlot.PlotSurface2D.XAxisPosition.Top;
                this.abChartBottom = NPlot.PlotSurface2D.XAxisPosition.Bottom;
                this.abChartLeft = NPlot.PlotSurface2D.YAxisPosition.Left;
                this.abChartRight = NPlot.PlotSurface2D.YAxisPosition.Right;
            }

            // All drawables are removed; axis ranges are set again further down.
            this.chartAb.Clear();
            this.chartL.Clear();
            // Without a standard both charts stay empty.
            if (this.dependentStandard == null) {
                return;
            }

            this.PlotAbCenterPoint();
            this.PlotLCenterPoint();

            switch (this.chartMode) {
                case CIELABCHART_MODE.COLOR_COORDINATES:
                    this.PlotSamples();
                    this.PlotMultiAngleStandard();
                    this.PlotMultiAnglePhysical();
                    this.PlotPredicted();
                    this.PlotMultiAnglePredicted();
                    break;
                case CIELABCHART_MODE.METAMERISM:
                    this.PlotMetamerismPhysical();
                    this.PlotMetamerismPredicted();
                    // A legend is added only with ShowLegend; the metamerism points then carry no
                    // text of their own.
                    if (this.showLegend) {
                        this.chartAb.Legend = new Legend();
                    }
                    break;
                case CIELABCHART_MODE.COLOR_INCONSTANCY:
                    this.PlotSamples();
                    this.PlotColorInconstancyStandard();
                    this.PlotColorInconstancyPhysical();
                    this.PlotPredicted();
                    this.PlotColorInconstancyPredicted();
                    // Colour inconstancy always gets a legend, independent of ShowLegend.
                    this.chartAb.Legend = new Legend();
                    break;
            }

            this.PlotMarkerLines();

            // Tolerance regions need a non-zero limit; CIELab and dE_cieLCH set it to 0 and so get
            // none.
            if (this.chartMode == CIELABCHART_MODE.COLOR_COORDINATES && Math.Abs(this.eLimit) > 0.0000001) {
                this.PlotLFilledRegions();
                this.PlotAbFilledRegions();
            }

            this.PlotLChartAxis();
            this.PlotAbChartAxis();
            this.PlotGrids();
            this.PlotTitles();
            // Re-applies fonts, locations and sizes for the current size.
            this.SetSize(this.Height, this.Width);
        }

        /// <summary>
        /// Adds reference lines: a vertical line at x 0.5 and a horizontal one at 0 on the L*
        /// strip, the a*b* zero lines, and, except in absolute multi-angle mode, a grey line from
        /// the origin to the standard and a 360-point circle through the standard around the
        /// origin, i.e. its chroma circle.
        /// </summary>
        public void PlotMarkerLines()
        {
            VerticalLine markerLine;

            // x 0.5 is where the L* markers sit.
            markerLine = new VerticalLine(0.5d, new Pen(Color.LightGray, LineWidth));
            this.chartL.Add(markerLine, NPlot.PlotSurface2D.XAxisPosition.Top, this.abChartLeft, 10);
            var horizLine = new HorizontalLine(0d, new Pen(Color.LightGray, LineWidth));
            this.chartL.Add(horizLine, NPlot.PlotSurface2D.XAxisPosition.Top, this.abChartLeft, 10);

            // In absolute mode black zero lines go on the absolute axes and matching transparent
            // lines on the delta axes.
            if (this.showAbsolute) {
                horizLine = new HorizontalLine(0d, new Pen(Color.Black, LineWidth));
                this.chartAb.Add(horizLine, this.abChartTop, this.abChartRight, 10);
                markerLine = new VerticalLine(0d, new Pen(Color.Black, LineWidth));
                this.chartAb.Add(markerLine, this.abChartTop, this.abChartRight, 10);
                horizLine = new HorizontalLine(0d, new Pen(Color.Transparent, LineWidth));
                this.chartAb.Add(horizLine, this.abChartBottom, this.abChartLeft, 10);
                markerLine = new VerticalLine(0d, new Pen(Color.Transparent, LineWidth));
                this.chartAb.Add(markerLine, this.abChartBottom, this.abChartLeft, 10);
                if (this.isMultiAngle) {
                    return;
                }
            } else {
                // Otherwise the zero lines go on the delta axes, i.e. they cross at the standard's
                // a*, b*.
                horizLine = new HorizontalLine(0d, new Pen(Color.DarkGray, LineWidth));
                this.chartAb.Add(horizLine, this.abChartBottom, this.abChartLeft, 10);
                markerLine = new VerticalLine(0d, new Pen(Color.DarkGray, LineWidth));
                this.chartAb.Add(markerLine, this.abChartBottom, this.abChartLeft, 10);
            }

            var linePlot = new LinePlot();
            linePlot.OrdinateData = new[] { 0d, this.standardCoords.b };
            linePlot.AbscissaData = new[] { 0d, this.standardCoords.a };
            linePlot.Pen = new Pen(Color.LightGray, LineWidth);
            linePlot.ShowInLegend = false;
            this.chartAb.Add(linePlot, this.abChartTop, this.abChartRight);
            var abDataX = new double[360];
            var abDataY = new double[360];
            // The radius is the standard's chroma √(a² + b²), e.g. a* 3 and b* 4 give 5; j steps
            // one degree, 2πj/360 radians.
            var radius = Math.Sqrt((this.standardCoords.a * this.standardCoords.a) + (this.standardCoords.b * this.standardCoords.b));
            for (var j = 0; j < 360; j++) {
                double angle = (2 * j * Math.PI) / 360;
                abDataX[j] = radius * Math.Cos(angle);
                abDataY[j] = radius * Math.Sin(angle);
            }
            var linePlot2 = new LinePlot();
            linePlot2.OrdinateData = abDataY;
            linePlot2.AbscissaData = abDataX;
            linePlot2.Pen = new Pen(Color.LightGray, LineWidth);
            linePlot2.ShowInLegend = false;
            this.chartAb.Add(linePlot2, this.abChartTop, this.abChartRight);
        }

        /// <summary>
        /// Asterisk one pixel larger than the other markers at the standard's a*, b*, not
        /// selectable and kept out of the legend.
        /// </summary>
        private void PlotAbCenterPoint()
        {
            var abLabeledMarker = new AILabelPointPlot(new NPlot.Marker(NPlot.Marker.MarkerType.Asterisk, this.pointSize + 1, Color.Black), this.abPointPlotGroup);
            abLabeledMarker.OrdinateData = new[] { this.standardCoords.b };
            abLabeledMarker.AbscissaData = new[] { this.standardCoords.a };
            abLabeledMarker.TextData = NoText;
            abLabeledMarker.AllowSelection = false;
            abLabeledMarker.ShowInLegend = false;
            this.chartAb.Add(abLabeledMarker, this.abChartTop, this.abChartRight, MaxLabeledSamples);
        }

        /// <summary>
        /// Uses the selected sample, or the first when none is selected; the physical samples carry
        /// the labels and legend entries.
        /// </summary>
        private void PlotMetamerismPhysical()
        {
            var index = this.indexOfSelected != -1 ? this.indexOfSelected : 0;
            this.PlotMetamerism(this.physicalSamples, NPlot.Marker.MarkerType.TriangleDown, index, true);
        }

        private void PlotColorInconstancyPhysical()
        {
            var index = this.indexOfSelected != -1 ? this.indexOfSelected : 0;
            this.PlotColorInconstancy(this.physicalSamples, NPlot.Marker.MarkerType.TriangleDown, index, false);
        }

        private void PlotMetamerismPredicted()
        {
            var index = this.indexOfSelected != -1 ? this.indexOfSelected : 0;
            // Predicted metamerism points are labelled only when there are no physical samples, so
            // each illuminant is named once.
            this.PlotMetamerism(this.predictedSamples, NPlot.Marker.MarkerType.TriangleUp, index, this.physicalSamples == null || this.physicalSamples.Count == 0);
        }

        private void PlotColorInconstancyPredicted()
        {
            var index = this.indexOfSelected != -1 ? this.indexOfSelected : 0;
            this.PlotColorInconstancy(this.predictedSamples, NPlot.Marker.MarkerType.TriangleUp, index, false);
        }

        private void PlotColorInconstancyStandard()
        {
            var index = this.indexOfSelected != -1 ? this.indexOfSelected : 0;
            // The standard's colour inconstancy points carry the labels; physical and predicted
            // points do not.
            this.PlotColorInconstancy(this.standardSamples, NPlot.Marker.MarkerType.Diamond, index, true);
        }

        /// <summary>
        /// Picks one sample from the list; an out-of-range index falls back to 0, and the second
        /// check then only guards an empty list.
        /// </summary>
        private void PlotMetamerism(IList<MultiLightSample> multiLightSamples, NPlot.Marker.MarkerType maker, int index, bool withLabel)
        {
            if (this.chartMode != CIELABCHART_MODE.METAMERISM || this.multiColorLights == null || multiLightSamples == null) {
                return;
            }
            if (index < 0 || index >= multiLightSamples.Count)  // Crashed stable build on using middle pane sample selector (apparently last Id>size)
            {
                index = 0;
            }

            if (index >= 0 && index < multiLightSamples.Count) {
                var multiLightSample = multiLightSamples[index];
                PlotMetamerism(multiLightSample, maker, withLabel);
            }
        }

        /// <summary>
        /// Same index handling as the metamerism overload, for colour inconstancy.
        /// </summary>
        private void PlotColorInconstancy(IList<MultiLightSample> multiLightSamples, NPlot.Marker.MarkerType maker, int index, bool withLabel)
        {
            if (this.chartMode != CIELABCHART_MODE.COLOR_INCONSTANCY || this.multiColorLights == null || multiLightSamples == null) {
                return;
            }
            if (index < 0 || index >= multiLightSamples.Count)  // Crashed stable build on using middle pane sample selector (apparently last Id>size)
            {
                index = 0;
            }

            if (index >= 0 && index < multiLightSamples.Count) {
                var multiLightSample = multiLightSamples[index];
                PlotColorInconstancy(multiLightSample, maker, withLabel);
            }
        }

        /// <summary>
        /// For each illuminant, plots the sample shifted by the standard under that same
        /// illuminant, so all illuminants' differences appear around one centre. For example centre
        /// a* 2, standard a* 3 and sample a* 3.5 under one illuminant give a plotted a* of 2.5.
        /// Needs at least one standard sample.
        /// </summary>
        private void PlotMetamerism(MultiLightSample multiLightSample, NPlot.Marker.MarkerType marker, bool withLabel)
        {
            if (this.chartMode != CIELABCHART_MODE.METAMERISM || this.multiColorLights == null || this.standardSamples.Count == 0) {
                return;
            }

            var centerAb = this.GetCenterAb();
            var centerL = this.GetCenterL();
            foreach (var loopIllum in this.multiColorLights) {
                // The colour is looked up by illuminant name; the indexer needs a name that
                // GetAllIlluminants returned when the table was built.
                var color = LightNameColors[loopIllum];
                var label = withLabel ? loopIllum : "";
                var coord = multiLightSample.GetCoordinates(loopIllum, this.deltaType);
                // The standard is always standardSamples[0], taken under the same illuminant as
                // the sample.
                var stdCoord = this.standardSamples[0].GetCoordinates(loopIllum, this.deltaType);

                // Move the sample coordinates to the center of the standard by the standard values
                var shiftedA = centerAb.X - stdCoord.a + coord.a;
                var shiftedB = centerAb.Y - stdCoord.b + coord.b;
                var shiftedL = centerL - stdCoord.L + coord.L;

                var pointSize = this.pointSize;
                var metamerismPointAB = new AILabelPointPlot(new NPlot.Marker(marker, pointSize, color), this.abPointPlotGroup);

                metamerismPointAB.OrdinateData = new[] { shiftedB };
                metamerismPointAB.AbscissaData = new[] { shiftedA };
                // With the legend on, points carry no text and the label is shown in the legend
                // instead.
                metamerismPointAB.TextData = this.showLegend ? NoText : new[] { label };
                metamerismPointAB.LabelTextPosition = NPlot.LabelPointPlot.LabelPositions.LowerLeft;
                metamerismPointAB.Label = label;
                // Adding legend entries to the legend shows error markers
                metamerismPointAB.ShowInLegend = withLabel;
                this.chartAb.Add(metamerismPointAB, this.abChartTop, this.abChartRight, MaxLabeledSamples);
                var metamerismPointL = new AILabelPointPlot(new NPlot.Marker(marker, pointSize, color), this.lPointPlotGroup);

                metamerismPointL.OrdinateData = new[] { shiftedL };
                // The x position on the L* strip is jittered around 0.5 by XAxisLValue.
                metamerismPointL.AbscissaData = new[] { this.XAxisLValue() };
                metamerismPointL.TextData = NoText;
                metamerismPointL.LabelTextPosition = NPlot.LabelPointPlot.LabelPositions.Left;
                this.chartL.Add(metamerismPointL, NPlot.PlotSurface2D.XAxisPosition.Bottom, this.abChartRight, MaxLabeledSamples);
            }
        }

        /// <summary>
        /// Plots the sample's own coordinates under each illuminant, without shifting to the
        /// standard; every illuminant needs a colour in LightNameColors.
        /// </summary>
        private void PlotColorInconstancy(MultiLightSample multiLightSample, NPlot.Marker.MarkerType marker, bool withLabel)
        {
            if (this.chartMode != CIELABCHART_MODE.COLOR_INCONSTANCY || this.multiColorLights == null) {
                return;
            }

            foreach (var loopIllum in this.multiColorLights) {
                var color = LightNameColors[loopIllum];
                var label = withLabel ? loopIllum : "";
                var coord = multiLightSample.GetCoordinates(loopIllum, this.deltaType);
                var pointSize = this.pointSize;
                var metamerismPointAb = new AILabelPointPlot(new NPlot.Marker(marker, pointSize, color), this.abPointPlotGroup);

                metamerismPointAb.OrdinateData = new[] { coord.b };
                metamerismPointAb.AbscissaData = new[] { coord.a };
                metamerismPointAb.TextData = this.showLegend ? NoText : new[] { label };
                metamerismPointAb.Label = label;
                metamerismPointAb.ShowInLegend = withLabel;
                metamerismPointAb.LabelTextPosition = NPlot.LabelPointPlot.LabelPositions.LowerLeft;
                this.chartAb.Add(metamerismPointAb, this.abChartTop, this.abChartRight, MaxLabeledSamples);
                var metamerismPointL = new AILabelPointPlot(new NPlot.Marker(marker, pointSize, color), this.lPointPlotGroup);

                metamerismPointL.OrdinateData = new[] { coord.L };
                metamerismPointL.AbscissaData = new[] { this.XAxisLValue() };
                metamerismPointL.TextData = new[] { "" };
                metamerismPointL.LabelTextPosition = NPlot.LabelPointPlot.LabelPositions.Left;
                this.chartL.Add(metamerismPointL, NPlot.PlotSurface2D.XAxisPosition.Bottom, this.abChartRight, MaxLabeledSamples);
            }
        }

        /// <summary>
        /// The standard's trace uses black down triangles.
        /// </summary>
        private void PlotMultiAngleStandard()
        {
            var marker = new Marker(Marker.MarkerType.TriangleDown, this.pointSize, Color.Black);
            PlotMultiAngleTrace(this.standardMultiAngleCoords, marker);
        }

        /// <summary>
        /// The loop runs at most once, for j equal to indexOfSelected, so only the selected
        /// sample's trace is drawn, and none when nothing is selected.
        /// </summary>
        private void PlotMultiAnglePhysical()
        {
            if (this.physicalMultiAngleCoords != null && this.physicalMultiAngleCoords.Count > 0) {
                var startIndex = indexOfSelected;
                for (int i = startIndex + 1, j = startIndex; j < i && 0 <= j; j++) {
                    Marker marker;
                    if (j == this.indexOfSelected) {
                        marker = new Marker(Marker.MarkerType.TriangleDown, this.pointSize, this.physicalSamples[j].Color);
                    } else {
                        marker = new Marker(Marker.MarkerType.FilledSquare, this.pointSize - 1, this.physicalSamples[j].Color);
                    }

                    PlotMultiAngleTrace(this.physicalMultiAngleCoords[j], marker);
                }
            }
        }

        private void PlotMultiAnglePredicted()
        {
            // The predicted trace uses black up triangles one pixel smaller than the standard's.
            var marker = new Marker(Marker.MarkerType.TriangleUp, this.pointSize - 1, Color.Black);
            PlotMultiAngleTrace(this.predictedMultiAngleCoords, marker);
        }

        /// <summary>
        /// Needs at least two angles. With AllAngles every angle is plotted and joined by a line on
        /// the a*b* plane, with its L* points stacked at x 0.5; with a fixed angle only that
        /// position is plotted, which needs coordinates to be a List holding that index.
        /// </summary>
        private void PlotMultiAngleTrace(ICollection<Coordinates> coordinates, Marker marker)
        {
            if (coordinates != null && coordinates.Count > 1) {
                double[] abscissaData, ordinateData, dataL, dataX;
                if (this.defaultAngleToShow < 0) {
                    abscissaData = new double[coordinates.Count];
                    ordinateData = new double[coordinates.Count];
                    dataL = new double[coordinates.Count];
                    dataX = new double[coordinates.Count];

                    var i = 0;
                    foreach (var coord in coordinates) {
                        abscissaData[i] = coord.a;
                        ordinateData[i] = coord.b;
                        dataL[i] = coord.L;
                        dataX[i] = 0.5d;
                        i++;
                    }
                } else {
                    abscissaData = new double[1];
                    ordinateData = new double[1];
                    dataL = new double[1];
                    dataX = new double[1];
                    var coord = ((List<Coordinates>)coordinates)[this.defaultAngleToShow];
                    abscissaData[0] = coord.a;
                    ordinateData[0] = coord.b;
                    dataL[0] = coord.L;
                    dataX[0] = 0.5d;
                }

                // AB
                var trace = new AILabelPointPlot(marker, abPointPlotGroup);
                trace.OrdinateData = ordinateData;
                trace.AbscissaData = abscissaData;
                trace.TextData = NoText;

                // Draw order 80 keeps traces below the sample and centre markers at 100.
                this.chartAb.Add(trace, this.abChartTop, this.abChartRight, 80);
                // LinePlot(ordinate, abscissa) joins the angles in enumeration order.
                var traceLines = new LinePlot(ordinateData, abscissaData);
                traceLines.Pen = new Pen(marker.Color, LineWidth);
                this.chartAb.Add(traceLines, this.abChartTop, this.abChartRight, 80);
                // L
                var lTrace = new AILabelPointPlot(marker, lPointPlotGroup);
                lTrace.OrdinateData = dataL;
                lTrace.AbscissaData = dataX;
                lTrace.TextData = NoText;
                this.chartL.Add(lTrace, NPlot.PlotSurface2D.XAxisPosition.Bottom, this.abChartRight, 80);

            }
        }

        /// <summary>
        /// The standard's L* asterisk at x 0.5, draw order 100.
        /// </summary>
        private void PlotLCenterPoint()
        {
            var lLabeledMarker = new AILabelPointPlot(new NPlot.Marker(NPlot.Marker.MarkerType.Asterisk, this.pointSize + 1, Color.Black), this.lPointPlotGroup);
            lLabeledMarker.OrdinateData = new[] { this.standardCoords.L };
            lLabeledMarker.AbscissaData = new[] { 0.5d };
            lLabeledMarker.TextData = NoText;
            lLabeledMarker.AllowSelection = false;
            this.chartL.Add(lLabeledMarker, NPlot.PlotSurface2D.XAxisPosition.Bottom, this.abChartRight, MaxLabeledSamples);
        }



        /// <summary>
        /// Coordinate mode uses the title from UpdateLimitValues, the other modes a localized mode
        /// name; colour inconstancy adds the condition's display string in parentheses. The L*
        /// strip gets a single-space title.
        /// </summary>
        private void PlotTitles()
        {
            var titleMode = title ?? "";
            switch (this.chartMode) {
                case CIELABCHART_MODE.COLOR_INCONSTANCY:
                    titleMode = Literals.Instance["ColorInconstancy"];

                    titleMode += this.coordCalcCondition != null ? " (" + this.coordCalcCondition.DisplayString + ")" : "";
                    break;
                case CIELABCHART_MODE.METAMERISM:
                    titleMode = Literals.Instance["Metamerism"];
                    break;
            }
            this.chartAb.Title = titleMode;

            // The caller's title is prefixed only when one fixed angle is shown.
            if (this.defaultAngleToShow >= 0 && !string.IsNullOrEmpty(this.myTitle)) {
                this.chartAb.Title = this.myTitle + ", " + titleMode;

            }
            this.chartL.Title = " ";
        }

        /// <summary>
        /// Draws physicalSamples[index] on both charts. SetState receives the standard, delta type,
        /// limits and factors before the sample's Color is read for its markers. A highlighted
        /// sample is added with draw order 101 on a*b* and 102 on L*, above others at 100; inactive
        /// samples get an extra black, marker-less plot at the same point.
        /// </summary>
        private void PlotSample(int index, bool highLight)
        {
            var i = index;
            var sampleCount = MaxLabeledSamples;
            var pointSize = this.pointSize;

            this.physicalSamples[i].SetState(this.standardCoords, this.deltaType, this.eLimit, this.eBorderLine, this.k, Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState.NotCorrected);

            // In absolute multi-angle mode the state is still computed but nothing is drawn.
            if (this.ShowAbsolute && this.isMultiAngle) {
                return;
            }

            // AB
            AILabelPointPlot abMarker;
            if (highLight) {
                abMarker = new AILabelPointPlot(new NPlot.Marker(NPlot.Marker.MarkerType.TriangleDown, pointSize, this.physicalSamples[i].Color), this.physicalSamples[i], true, !this.hideLabelsDueToLargeNumber, this.abPointPlotGroup);
                sampleCount++;
            } else {
                abMarker = new AILabelPointPlot(new NPlot.Marker(NPlot.Marker.MarkerType.TriangleDown, pointSize, this.physicalSamples[i].Color), this.physicalSamples[i], false, !this.hideLabelsDueToLargeNumber, this.abPointPlotGroup);
            }

            abMarker.OrdinateData = new[] { this.physicalSamples[i].b };
            abMarker.AbscissaData = new[] { this.physicalSamples[i].a };
            // The label is the sample's index, shown only with ShowLabels, and the same text is
            // used on both charts.
            var label = this.showLabels ? Convert.ToString(this.physicalSamples[i].index) : "";
            abMarker.TextData = new[] { label };
            abMarker.ShowInLegend = false;

            this.chartAb.Add(abMarker, this.abChartTop, this.abChartRight, sampleCount);

            if (this.physicalSamples[i].IsInactive) {
                var pointToBlackout = new AILabelPointPlot(new NPlot.Marker(NPlot.Marker.MarkerType.None, pointSize, Color.Black), this.physicalSamples[i], false, !this.hideLabelsDueToLargeNumber, this.abPointPlotGroup);
                pointToBlackout.OrdinateData = new[] { this.physicalSamples[i].b };
                pointToBlackout.AbscissaData = new[] { this.physicalSamples[i].a };
                pointToBlackout.TextData = NoText;
                pointToBlackout.ShowInLegend = false;
                this.chartAb.Add(pointToBlackout, this.abChartTop, this.abChartRight, sampleCount);
            }

            // L
            AILabelPointPlot lMarker;
            if (highLight) {
                lMarker = new AILabelPointPlot(new NPlot.Marker(NPlot.Marker.MarkerType.FilledTriangle, pointSize, this.physicalSamples[i].Color), this.physicalSamples[i], true, !this.hideLabelsDueToLargeNumber, this.lPointPlotGroup);
                lMarker.LabelTextPosition = NPlot.LabelPointPlot.LabelPositions.Left;
                sampleCount++;
            } else {
                lMarker = new AILabelPointPlot(new NPlot.Marker(NPlot.Marker.MarkerType.TriangleDown, pointSize, this.physicalSamples[i].Color), this.physicalSamples[i], false, !this.hideLabelsDueToLargeNumber, this.lPointPlotGroup);
                lMarker.LabelTextPosition = NPlot.LabelPointPlot.LabelPositions.Center;
            }

            lMarker.OrdinateData = new[] { this.physicalSamples[i].L };
            lMarker.AbscissaData = new[] { this.XAxisLValue() };
            lMarker.TextData = new[] { label };
            // With many samples the L* label moves to RightRight.
            if (this.hideLabelsDueToLargeNumber) {
                lMarker.LabelTextPosition = NPlot.LabelPointPlot.LabelPositions.RightRight;
            }

            this.chartL.Add(lMarker, NPlot.PlotSurface2D.XAxisPosition.Bottom, this.abChartRight, sampleCount);

            if (this.physicalSamples[i].IsInactive) {
                // On the L* strip the inactive overlay is a plain NPlot LabelPointPlot, not part
                // of a label group.
                var pointToBlackout = new NPlot.LabelPointPlot(new NPlot.Marker(NPlot.Marker.MarkerType.None, pointSize, Color.Black), NPlot.LabelPointPlot.LabelPositions.Center);
                pointToBlackout.OrdinateData = new[] { this.physicalSamples[i].L };
                pointToBlackout.AbscissaData = new[] { this.XAxisLValue() };
                pointToBlackout.TextData = NoText;
                if (this.hideLabelsDueToLargeNumber) {
                    pointToBlackout.LabelTextPosition = NPlot.LabelPointPlot.LabelPositions.RightRight;
                }
                this.chartL.Add(pointToBlackout, NPlot.PlotSurface2D.XAxisPosition.Bottom, this.abChartRight, sampleCount);
            }
        }

        /// <summary>
        /// Highlights the selected sample only when its index is valid and absolute mode is off.
        /// </summary>
        private void PlotSamples()
        {
            var showSelected = this.indexOfSelected >= 0 && this.indexOfSelected < this.physicalSamples.Count && !this.ShowAbsolute;
            for (int i = 0; i < this.physicalSamples.Count; i++) {
                // When a selection set of sample OIDs is given, only samples whose spectrum
                // belongs to one of them are drawn. An empty or null set shows everything.
                // A sample without a spectrum is then not drawn.
                if (this.SelectedSampleOids != null && this.SelectedSampleOids.Count > 0 && (this.physicalSamples[i].Spectrum == null || !this.SelectedSampleOids.Contains(this.physicalSamples[i].Spectrum.SampleOid))) {
                    continue;
                }
                if (!showSelected || i != this.indexOfSelected) {
                    this.PlotSample(i, false);
                } else {
                    this.PlotSample(i, true);
                }
            }
        }

        /// <summary>
        /// Returns 0.5 + r/20 − 0.025 for r in [0, 1), a value in [0.475, 0.525). UpdateView
        /// re-seeds the generator with 0, so points get the same jitter on each redraw as long as
        /// they are added in the same order.
        /// </summary>
        private double XAxisLValue()
        {
            return 0.5d + ((this.rnd.NextDouble() / 20) - (0.1 / 4));
        }

        /// <summary>
        /// Predicted points use up triangles at a fixed x of 0.4 on the L* strip, left of the
        /// jittered physical points, with the index as label under ShowLabels.
        /// </summary>
        private void PlotPredicted()
        {
            foreach (var loopSample in this.predictedSamples) {
                var pointSize = this.pointSize;
                loopSample.SetState(this.standardCoords, this.deltaType, this.eLimit, this.eBorderLine, this.k, Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState.NotCorrected);

                // AB
                var predictedMarkerAB = new AILabelPointPlot(new NPlot.Marker(NPlot.Marker.MarkerType.TriangleUp, pointSize, loopSample.Color), loopSample, false, abPointPlotGroup);

                predictedMarkerAB.OrdinateData = new[] { loopSample.b };
                predictedMarkerAB.AbscissaData = new[] { loopSample.a };
                predictedMarkerAB.TextData = showLabels ? new[] { System.Convert.ToString(loopSample.index) } : NoText;
                predictedMarkerAB.LabelTextPosition = NPlot.LabelPointPlot.LabelPositions.LowerLeft;
                predictedMarkerAB.ShowInLegend = false;
                this.chartAb.Add(predictedMarkerAB, this.abChartTop, this.abChartRight, MaxLabeledSamples);

                // L
                var predictedMarkerL = new AILabelPointPlot(new NPlot.Marker(NPlot.Marker.MarkerType.TriangleUp, pointSize, loopSample.Color), loopSample, false, lPointPlotGroup);

                predictedMarkerL.OrdinateData = new[] { loopSample.L };
                predictedMarkerL.AbscissaData = new[] { 0.4d };
                predictedMarkerL.TextData = showLabels ? new[] { System.Convert.ToString(loopSample.index) } : NoText;
                predictedMarkerL.LabelTextPosition = NPlot.LabelPointPlot.LabelPositions.Left;
                this.chartL.Add(predictedMarkerL, NPlot.PlotSurface2D.XAxisPosition.Bottom, this.abChartRight, MaxLabeledSamples);
            }
        }

        /// <summary>
        /// Draws the a*b* tolerance: an inner borderline ellipse filled in the passed colour, an
        /// optional ellipse for the selected sample, and an outer ring between the limit ellipse
        /// and the inner one. Each ellipse's bounds go into plotSize for axis scaling. A
        /// FormatException from the calculation ends drawing silently.
        /// </summary>
        private void PlotAbFilledRegions()
        {
            double[] d1Im = Array.Empty<double>(), d2Im = Array.Empty<double>();
            try {
                var abLinePlot = new LinePlot();
                // Lab and LCH pass the inner per-axis limits ki with a tolerance of 1; other types
                // pass k with eBorderLine. The inner ellipse is computed at lLevelOfStandard.
                if (this.deltaType == DELTA_TYPE.Lab || this.deltaType == DELTA_TYPE.LCH) {
                    Colordiff.Getab(this.deltaType, this.ki, this.ellipseResolution, this.standardCoords, this.lLevelOfStandard, 1d, out d1Im, out d2Im, out this.plotSize[0]);
                } else {
                    Colordiff.Getab(this.deltaType, this.k, this.ellipseResolution, this.standardCoords, this.lLevelOfStandard, this.eBorderLine, out d1Im, out d2Im, out this.plotSize[0]);
                }
                // Rows 1 and 2 start as copies of the inner bounds; row 1 is recomputed below,
                // while row 2 keeps these values unless a sample ellipse is drawn, so an earlier
                // sample's bounds do not linger.
                this.plotSize[1][0] = this.plotSize[2][0] = this.plotSize[0][0];
                this.plotSize[1][1] = this.plotSize[2][1] = this.plotSize[0][1];
                this.plotSize[1][2] = this.plotSize[2][2] = this.plotSize[0][2];
                this.plotSize[1][3] = this.plotSize[2][3] = this.plotSize[0][3];
                // Bounds are kept for axis scaling even though nothing is drawn in this case.
                if (this.ShowAbsolute && this.isMultiAngle && this.defaultAngleToShow < 0) {
                    return;
                }
                PlotAbEllipses(d1Im, d2Im, this.colorPassed);
                abLinePlot.OrdinateData = d2Im;
                abLinePlot.AbscissaData = d1Im;
                abLinePlot.DataMember = null;
                abLinePlot.DataSource = null;
                LinePlot abFilledRegionPart2 = new LinePlot();
                abFilledRegionPart2.OrdinateData = new[] { this.standardCoords.b };
                abFilledRegionPart2.AbscissaData = new[] { this.standardCoords.a };
                // Region between the single standard point and the inner ellipse, which fills the
                // ellipse's inside.
                FilledRegion abFilledRegion = new FilledRegion(abFilledRegionPart2, abLinePlot);
                abFilledRegion.Brush = new SolidBrush(this.colorPassed);
                this.chartAb.Add(abFilledRegion, abChartTop, abChartRight);
                // Drawn only with ShowSampleEllipses and a valid selection, at the sample's L*
                // with the outer limit.
                if (indexOfSelected >= 0 && !(indexOfSelected > physicalSamples.Count - 1) && this.showSampleEllipses) {
                    var sampleLightness = this.physicalSamples[this.indexOfSelected].L;
                    Colordiff.Getab(this.deltaType, this.k, this.ellipseResolution, this.standardCoords, sampleLightness, this.eLimit, out d1Im, out d2Im, out this.plotSize[2]);

                    // Repaint the sample error ellipse for the current sample with light gray
                    this.PlotAbEllipses(d1Im, d2Im, Color.DarkGray);
                }

                var abFilledRegionColor = this.colorBorderline;
                // When borderline and limit are equal the outer ring is drawn in the passed
                // colour.
                if (Math.Abs(this.eBorderLine - this.eLimit) < 0.0000001) {
                    abFilledRegionColor = this.colorPassed;
                }

                if (this.deltaType == DELTA_TYPE.Lab || this.deltaType == DELTA_TYPE.LCH) {
                    Colordiff.Getab(this.deltaType, this.k, this.ellipseResolution, this.standardCoords, this.standardCoords.L, 1d, out d1Im, out d2Im, out this.plotSize[1]);
                } else {
                    Colordiff.Getab(this.deltaType, this.k, this.ellipseResolution, this.standardCoords, this.standardCoords.L, this.eLimit, out d1Im, out d2Im, out this.plotSize[1]);
                }
                this.PlotAbEllipses(d1Im, d2Im, abFilledRegionColor);
                var abFilledRegionPart1 = new LinePlot();
                // Clone gives this plot its own copies of the outer ellipse's arrays.
                abFilledRegionPart1.OrdinateData = d2Im.Clone() as double[];
                abFilledRegionPart1.AbscissaData = d1Im.Clone() as double[];
                abFilledRegionPart1.DataMember = null;
                abFilledRegionPart1.DataSource = null;
                // abLinePlot still holds the arrays from the first Getab call, so this fills the
                // ring between the outer and the inner ellipse.
                abFilledRegion = new FilledRegion(abFilledRegionPart1, abLinePlot);
                abFilledRegion.Brush = new SolidBrush(abFilledRegionColor);
                this.chartAb.Add(abFilledRegion, this.abChartTop, this.abChartRight);
            } catch (FormatException) {
            }
        }

        /// <summary>
        /// Draws one ellipse outline on the absolute a*b* axes.
        /// </summary>
        private void PlotAbEllipses(double[] d1Im, double[] d2Im, Color c)
        {
            LinePlot abLinePlot = new LinePlot();
            abLinePlot.OrdinateData = d2Im;
            abLinePlot.AbscissaData = d1Im;
            abLinePlot.Pen = new Pen(c, LineWidth);
            this.chartAb.Add(abLinePlot, this.abChartTop, this.abChartRight);
        }

        /// <summary>
        /// Computes L* limits at the standard's a*, b*: plotL1 from the outer limit, plotL2 from
        /// the borderline (ki with 1 for Lab and LCH). Unless absolute, or multi-angle showing all
        /// angles, it fills three bands: borderline colour from plotL1[0] to plotL2[0], passed
        /// colour between plotL2[0] and plotL2[1], borderline colour from plotL2[1] to plotL1[1].
        /// PlotLChartAxis reads plotL1 and plotL2 afterwards.
        /// </summary>
        private void PlotLFilledRegions()
        {
            try {
                Colordiff.GetL(this.deltaType, this.k, this.standardCoords, out this.plotL1, this.standardCoords.a, this.standardCoords.b, this.eLimit);
                if (this.deltaType == DELTA_TYPE.Lab || this.deltaType == DELTA_TYPE.LCH) {
                    Colordiff.GetL(this.deltaType, this.ki, this.standardCoords, out this.plotL2, this.standardCoords.a, this.standardCoords.b, 1d);
                } else {
                    Colordiff.GetL(this.deltaType, this.k, this.standardCoords, out this.plotL2, this.standardCoords.a, this.standardCoords.b, this.eBorderLine);
                }

                // Empty results or NaN first elements skip all bands.
                if (this.plotL1.Length != 0 && !double.IsNaN(this.plotL1[0]) && this.plotL2.Length != 0 && !double.IsNaN(this.plotL2[0])) {
                    var shortLineRed = new HorizontalLine(this.plotL1[0], new Pen(this.colorBorderline, LineWidth));
                    var borderLineRed = new HorizontalLine(this.plotL1[1], new Pen(this.colorPassed, LineWidth));
                    var borderLineGreen = new HorizontalLine(this.plotL2[0], new Pen(this.colorPassed, LineWidth));
                    var shortLineGreen = new HorizontalLine(this.plotL2[1], new Pen(this.colorBorderline, LineWidth));
                    if (this.ShowAbsolute == false) {
                        if (!this.isMultiAngle || this.defaultAngleToShow >= 0) {
                            var lFilledRegion = new FilledRegion(shortLineRed, borderLineGreen);
                            lFilledRegion.Brush = new SolidBrush(this.colorBorderline);
                            // Draw order 1 keeps the bands below the markers.
                            this.chartL.Add(lFilledRegion, NPlot.PlotSurface2D.XAxisPosition.Bottom, this.abChartRight, 1);
                            lFilledRegion = new FilledRegion(borderLineGreen, shortLineGreen);
                            lFilledRegion.Brush = new SolidBrush(this.colorPassed);
                            this.chartL.Add(lFilledRegion, NPlot.PlotSurface2D.XAxisPosition.Bottom, this.abChartRight, 1);
                            lFilledRegion = new FilledRegion(shortLineGreen, borderLineRed);
                            lFilledRegion.Brush = new SolidBrush(this.colorBorderline);
                            this.chartL.Add(lFilledRegion, NPlot.PlotSurface2D.XAxisPosition.Bottom, this.abChartRight, 1);
                        }
                    }
                }
            } catch (FormatException fe) {
                Log?.Error(fe.Message, fe);
            }
        }

        /// <summary>
        /// The standard's a*, b*, or the origin in absolute mode; centre of the a*b* axis range and
        /// of the metamerism shift.
        /// </summary>
        private NPlot.PointD GetCenterAb()
        {
            var centerA = this.standardCoords.a;
            var centerB = this.standardCoords.b;
            if (this.showAbsolute) {
                centerA = 0;
                centerB = 0;
            }
            return new PointD(centerA, centerB);
        }

        private double GetCenterL()
        {
            var centerL = this.standardCoords.L;
            if (this.showAbsolute) {
                centerL = 0;
            }
            return centerL;
        }

        /// <summary>
        /// Sets the a*b* axis ranges. Starting from the standard's a*, b*, it widens to the ellipse
        /// bounds in plotSize (coordinate mode) and to the sample data plus a 5 % margin, then
        /// makes a square range around the centre using the largest distance as radius. The
        /// absolute axes get that range; the delta axes the same range minus the standard's
        /// coordinates, so delta 0 lies at the standard.
        /// </summary>
        private void PlotAbChartAxis()
        {
            double minA = this.standardCoords.a, minB = this.standardCoords.b, maxA = this.standardCoords.a, maxB = this.standardCoords.b;

            // Start the calculation automatic additional scaling with plot-size
            if (this.chartMode == CIELABCHART_MODE.COLOR_COORDINATES) {
                for (int i = 0; i < 3; i++) {
                    // Zero entries are treated as unset and ignored.
                    if (Math.Abs(this.plotSize[i][0] - 0) > 0.0000001 && this.plotSize[i][0] < minA) {
                        minA = this.plotSize[i][0];
                    }
                    if (Math.Abs(this.plotSize[i][1] - 0) > 0.0000001 && this.plotSize[i][1] > maxA) {
                        maxA = this.plotSize[i][1];
                    }
                    if (Math.Abs(this.plotSize[i][2] - 0) > 0.0000001 && this.plotSize[i][2] < minB) {
                        minB = this.plotSize[i][2];
                    }
                    if (Math.Abs(this.plotSize[i][3] - 0) > 0.0000001 && this.plotSize[i][3] > maxB) {
                        maxB = this.plotSize[i][3];
                    }
                }
            }

            // Get upper and lower range for data points
            var samplesMinA = DefaultRange;
            var samplesMaxA = -DefaultRange;
            var samplesMinB = DefaultRange;
            var samplesMaxB = -DefaultRange;

            // Include predicted data
            foreach (var loopMultiLight in this.predictedSamples) {
                UpdateMinMax(loopMultiLight, ref samplesMinA, ref samplesMaxA, ref samplesMinB, ref samplesMaxB);
            }
            // Every angle of the predicted sample also counts.
            if (this.predictedMultiAngleCoords != null && this.predictedMultiAngleCoords.Count > 0) {
                foreach (var loopMultiAngleCoord in this.predictedMultiAngleCoords) {
                    UpdateMinMax(loopMultiAngleCoord, ref samplesMinA, ref samplesMaxA, ref samplesMinB, ref samplesMaxB);
                }
            }

            // Outside coordinate mode the per-illuminant coordinates count as well, shifted as in
            // PlotMetamerism for metamerism.
            if (this.chartMode != CIELABCHART_MODE.COLOR_COORDINATES) {
                this.UpdateMinMax(this.predictedSamples, ref samplesMinA, ref samplesMaxA, ref samplesMinB, ref samplesMaxB);
            }

            // Include sample data
            foreach (var loopMultiLight in this.physicalSamples) {
                UpdateMinMax(loopMultiLight, ref samplesMinA, ref samplesMaxA, ref samplesMinB, ref samplesMaxB);
            }
            if (this.physicalMultiAngleCoords != null && this.physicalMultiAngleCoords.Count > 0) {
                foreach (var loopMultiAngleCoords in this.physicalMultiAngleCoords) {
                    foreach (var loopMultiAngleCoord in loopMultiAngleCoords) {
                        UpdateMinMax(loopMultiAngleCoord, ref samplesMinA, ref samplesMaxA, ref samplesMinB, ref samplesMaxB);
                    }
                }
            }
            if (this.chartMode != CIELABCHART_MODE.COLOR_COORDINATES) {
                this.UpdateMinMax(this.physicalSamples, ref samplesMinA, ref samplesMaxA, ref samplesMinB, ref samplesMaxB);
                this.UpdateMinMax(this.standardSamples, ref samplesMinA, ref samplesMaxA, ref samplesMinB, ref samplesMaxB);
            }

            // If we failed to find any min or max values just use standard
            if (Math.Abs(samplesMinA - DefaultRange) < 0.0000001 && Math.Abs(samplesMaxA - (-DefaultRange)) < 0.0000001) {
                samplesMinA = this.standardCoords.a - 0.1d;
                samplesMaxA = this.standardCoords.a + 0.1d;
            }
            if (Math.Abs(samplesMinB - DefaultRange) < 0.0000001 && Math.Abs(samplesMaxB - (-DefaultRange)) < 0.0000001) {
                samplesMinB = this.standardCoords.b - 0.1d;
                samplesMaxB = this.standardCoords.b + 0.1d;
            }

            // Recheck that the above did in fact produce valid values
            if (samplesMinA > samplesMaxA) {
                samplesMinA = -50;
                samplesMaxA = 50;
            }
            if (samplesMinB > samplesMaxB) {
                samplesMinB = -50;
                samplesMaxB = 50;
            }

            // Add 5 % margin on each side of sample A interval
            var deltaFromCenter = samplesMaxA - samplesMinA;
            samplesMinA -= deltaFromCenter / 20;
            samplesMaxA += deltaFromCenter / 20;
            deltaFromCenter = samplesMaxB - samplesMinB;
            samplesMinB -= deltaFromCenter / 20;
            samplesMaxB += deltaFromCenter / 20;

            // Coordinate mode only widens the ellipse-based range; the other modes use the sample
            // range alone.
            if (this.chartMode == CIELABCHART_MODE.COLOR_COORDINATES) {
                // Extend automatic scale to make sample value visible
                if (samplesMinA < minA) {
                    minA = samplesMinA;
                }
                if (samplesMaxA > maxA) {
                    maxA = samplesMaxA;
                }
                if (samplesMinB < minB) {
                    minB = samplesMinB;
                }
                if (samplesMaxB > maxB) {
                    maxB = samplesMaxB;
                }
            } else {
                minA = samplesMinA;
                maxA = samplesMaxA;
                minB = samplesMinB;
                maxB = samplesMaxB;
            }

            // Example: centre (2, 0) with a* 0.9..3.1 and b* −0.5..0.5 gives a radius of 1.1, so
            // a* spans 0.9..3.1 and b* −1.1..1.1 before IncreaseRange adds 5 %.
            var centerAb = this.GetCenterAb();
            //Get max delta radius for all axes
            var maxRadius = Double.MinValue;
            if (Math.Abs(centerAb.X - minA) > maxRadius) {
                maxRadius = Math.Abs(centerAb.X - minA);
            }
            if (Math.Abs(centerAb.X - maxA) > maxRadius) {
                maxRadius = Math.Abs(centerAb.X - maxA);
            }
            if (Math.Abs(centerAb.Y - minB) > maxRadius) {
                maxRadius = Math.Abs(centerAb.Y - minB);
            }
            if (Math.Abs(centerAb.Y - maxB) > maxRadius) {
                maxRadius = Math.Abs(centerAb.Y - maxB);
            }

            NPlot.LinearAxis xAxis2 = null, yAxis2 = null;
            if (this.AbxAxis2 != null && this.AbyAxis2 != null) {
                xAxis2 = (NPlot.LinearAxis)this.AbxAxis2;
                xAxis2.Label = this.absoluteLabels.Has(AXIS_TYPE.LABELS) ? "a*" : "";
                xAxis2.NumberOfSmallTicks = 4;
                xAxis2.WorldMax = centerAb.X + maxRadius;
                xAxis2.WorldMin = centerAb.X - maxRadius;
                xAxis2.IncreaseRange(0.05d);
                yAxis2 = (NPlot.LinearAxis)this.AbyAxis2;
                yAxis2.Label = this.absoluteLabels.Has(AXIS_TYPE.LABELS) ? "b*" : " ";
                yAxis2.NumberOfSmallTicks = 4;
                yAxis2.WorldMax = centerAb.Y + maxRadius;
                yAxis2.WorldMin = centerAb.Y - maxRadius;
                yAxis2.IncreaseRange(0.05d);
                // This axis is sometimes made invisible because the axis that
                // it coincedes with is not always fix. This makes sure
                // that both axes have something written on them.
                xAxis2.Label = " ";
                xAxis2.NumberOfSmallTicks = 0;
                // A tick step of 1000 and a zero tick size leave the absolute axes practically
                // without ticks; their tick text is also painted in the background colour below.
                xAxis2.LargeTickStep = 1000d;
                yAxis2.Label = " ";
                yAxis2.NumberOfSmallTicks = 0;
                yAxis2.LargeTickStep = 1000d;
            }

            if (this.AbxAxis1 != null && this.AbyAxis1 != null) {
                var xAxis1 = this.AbxAxis1;
                xAxis1.Label = " ";
                xAxis1.NumberOfSmallTicks = 4;
                if (xAxis2 != null) {
                    // Delta axis equals absolute axis minus the standard's a*, and likewise for b*
                    // below.
                    xAxis1.WorldMax = xAxis2.WorldMax - this.standardCoords.a;
                    xAxis1.WorldMin = xAxis2.WorldMin - this.standardCoords.a;
                }

                var yAxis1 = this.AbyAxis1;
                yAxis1.Label = " ";
                yAxis1.NumberOfSmallTicks = 4;
                if (yAxis2 != null) {
                    yAxis1.WorldMax = yAxis2.WorldMax - this.standardCoords.b;
                    yAxis1.WorldMin = yAxis2.WorldMin - this.standardCoords.b;
                }

                // In absolute mode the delta-side axes carry the a* and b* names.
                if (this.ShowAbsolute) {
                    xAxis1.Label = "a*";
                    yAxis1.Label = "b*";
                }

                // Indicators are placed after the axes have their final ranges, since their size
                // is taken from those ranges.
                this.DrawIndicators();
            }

            if (yAxis2 != null) {
                yAxis2.LargeTickSize = 0;
                yAxis2.TickTextColor = BackColor;
            }
            if (xAxis2 != null) {
                xAxis2.LargeTickSize = 0;
                xAxis2.TickTextColor = BackColor;
                xAxis2.HideTickText = true;
            }
        }

        private void UpdateMinMax(ICollection<MultiLightSample> multiLightSamples, ref double samplesMinA, ref double samplesMaxA, ref double samplesMinB, ref double samplesMaxB)
        {
            if (multiLightSamples != null && multiLightSamples.Count > 0 && this.multiColorLights != null && this.multiColorLights.Count > 0) {
                if (this.chartMode == CIELABCHART_MODE.COLOR_INCONSTANCY || this.chartMode == CIELABCHART_MODE.COLOR_COORDINATES) {
                    foreach (var loopSamp in multiLightSamples) {
                        foreach (var loopIllum in this.multiColorLights) {
                            UpdateMinMax(loopSamp.GetCoordinates(loopIllum, this.deltaType), ref samplesMinA, ref samplesMaxA, ref samplesMinB, ref samplesMaxB);
                        }
                    }
                } else if (this.chartMode == CIELABCHART_MODE.METAMERISM && this.standardSamples.Count > 0) {
                    var centerAb = this.GetCenterAb();
                    foreach (var loopSamp in multiLightSamples) {
                        foreach (var loopIllum in this.multiColorLights) {
                            var coord = loopSamp.GetCoordinates(loopIllum, this.deltaType);
                            var stdCoord = this.standardSamples[0].GetCoordinates(loopIllum, this.deltaType);
                            var newA = ((centerAb.X - stdCoord.a) + coord.a);
                            var newB = ((centerAb.Y - stdCoord.b) + coord.b);
                            UpdateMinMax(newA, newB, ref samplesMinA, ref samplesMaxA, ref samplesMinB, ref samplesMaxB);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the largest L* distance from centerL among the samples' per-illuminant L*
        /// (shifted in metamerism mode), starting from deltaFromCenter; in coordinate mode the
        /// value is returned unchanged.
        /// </summary>
        private double UpdateMinMax(ICollection<MultiLightSample> multiLightSamples, double centerL, double deltaFromCenter)
        {
            if (multiLightSamples != null && multiLightSamples.Count > 0 && this.multiColorLights != null && this.multiColorLights.Count > 0) {
                if (this.chartMode == CIELABCHART_MODE.COLOR_INCONSTANCY) {
                    foreach (var loopSamp in multiLightSamples) {
                        foreach (var loopIllum in this.multiColorLights) {
                            var coord = loopSamp.GetCoordinates(loopIllum, this.deltaType);
                            if (Math.Abs(centerL - coord.L) > deltaFromCenter) {
                                deltaFromCenter = Math.Abs(centerL - coord.L);
                            }
                        }
                    }
                } else if (this.chartMode == CIELABCHART_MODE.METAMERISM && this.standardSamples.Count > 0) {
                    foreach (var loopSamp in multiLightSamples) {
                        foreach (var loopIllum in this.multiColorLights) {
                            var coord = loopSamp.GetCoordinates(loopIllum, this.deltaType);
                            var stdCoord = this.standardSamples[0].GetCoordinates(loopIllum, this.deltaType);
                            var newL = ((centerL - stdCoord.L) + coord.L);
                            if (Math.Abs(centerL - newL) > deltaFromCenter) {
                                deltaFromCenter = Math.Abs(centerL - newL);
                            }

                        }
                    }
                }
            }
            return deltaFromCenter;
        }

        /// <summary>
        /// Swap-aware accessors: the …2 axes carry absolute values and the …1 axes delta values;
        /// SwapAxes exchanges which surface axis each refers to.
        /// </summary>
        private NPlot.LinearAxis AbxAxis1
        {
            get { return (NPlot.LinearAxis)(this.SwapAxes ? this.chartAb.XAxis2 : this.chartAb.XAxis1); }
        }

        private NPlot.LinearAxis AbxAxis2
        {
            get { return (NPlot.LinearAxis)(this.SwapAxes ? this.chartAb.XAxis1 : this.chartAb.XAxis2); }
        }

        private NPlot.LinearAxis AbyAxis1
        {
            get { return (NPlot.LinearAxis)(this.SwapAxes ? this.chartAb.YAxis2 : this.chartAb.YAxis1); }
        }

        private NPlot.LinearAxis AbyAxis2
        {
            get { return (NPlot.LinearAxis)(this.SwapAxes ? this.chartAb.YAxis1 : this.chartAb.YAxis2); }
        }

        /// <summary>
        /// On the L* strip LyAxis2 carries absolute L* and LyAxis1 ΔL*.
        /// </summary>
        private NPlot.LinearAxis LyAxis1
        {
            get { return (NPlot.LinearAxis)(this.SwapAxes ? this.chartL.YAxis2 : this.chartL.YAxis1); }
        }

        private NPlot.LinearAxis LyAxis2
        {
            get { return (NPlot.LinearAxis)(this.SwapAxes ? this.chartL.YAxis1 : this.chartL.YAxis2); }
        }

        private static void UpdateMinMax(Coordinates sample, ref double samplesMinA, ref double samplesMaxA, ref double samplesMinB, ref double samplesMaxB)
        {
            UpdateMinMax(sample.a, sample.b, ref samplesMinA, ref samplesMaxA, ref samplesMinB, ref samplesMaxB);
        }

        /// <summary>
        /// Widens each bound independently; a NaN never widens, because every comparison with it is
        /// false.
        /// </summary>
        private static void UpdateMinMax(double a, double b, ref double samplesMinA, ref double samplesMaxA, ref double samplesMinB, ref double samplesMaxB)
        {
            if (a < samplesMinA) {
                samplesMinA = a;
            }

            if (a > samplesMaxA) {
                samplesMaxA = a;
            }

            if (b < samplesMinB) {
                samplesMinB = b;
            }

            if (b > samplesMaxB) {
                samplesMaxB = b;
            }
        }

        /// <summary>
        /// Replaces the four translucent edge markers on the a*b* plane: each is a trapezoid
        /// centred on an edge, half the axis length wide plus 2.5 % each side at the edge and 2.5 %
        /// deep. Example: x axis 0..10 gives a top edge from 2.25 to 7.75 and an inner edge from
        /// 2.5 to 7.5. The ±Δa*, ±Δb* texts appear only in delta mode with delta labels on.
        /// </summary>
        public void DrawIndicators()
        {
            foreach (var loopDrawable in this.indicatorsDrawables) {
                this.chartAb.Remove(loopDrawable, false);
            }
            this.indicatorsDrawables.Clear();

            // Uses XAxis2 and YAxis2 directly, not the swap-aware accessors.
            if (this.chartAb.XAxis2 != null && this.chartAb.YAxis2 != null) {
                var axisX = (NPlot.LinearAxis)this.chartAb.XAxis2;
                var axisY = (NPlot.LinearAxis)this.chartAb.YAxis2;

                // Skipped while either axis has an infinite length.
                if (!double.IsInfinity(axisX.WorldLength) && !double.IsInfinity(axisY.WorldLength)) {
                    var axisXLength = axisX.WorldMax - axisX.WorldMin;
                    var axisXCenterValue = (axisX.WorldMax + axisX.WorldMin) / 2;
                    var axisYLength = axisY.WorldMax - axisY.WorldMin;
                    var axisYCenterValue = (axisY.WorldMax + axisY.WorldMin) / 2;

                    // Displacements from axis
                    var xDisplacement = 0.025d * axisXLength;
                    var yDisplacement = 0.025d * axisYLength;

                    // Square size
                    var xSquareSize = 0.5d * axisXLength;
                    var ySquareSize = 0.5d * axisYLength;

                    // Yellow plus/top
                    var yellowAxisLeftTop = axisXCenterValue - (xSquareSize / 2) - xDisplacement;
                    var yellowAxisCenterTop = axisXCenterValue - (xSquareSize / 2);
                    var yellowAxisRightTop = axisXCenterValue + (xSquareSize / 2) + xDisplacement;
                    var yellowAxisCenterTop2 = axisXCenterValue + (xSquareSize / 2);
                    var yellowAxisBottomTop = axisY.WorldMin;
                    var yellowAxisBottomTop2 = axisY.WorldMin + yDisplacement;
                    var yellowAxisTopTop = axisY.WorldMax;
                    var yellowAxisTopTop2 = axisY.WorldMax - yDisplacement;

                    var p1 = new NPlot.LinePlot();
                    var p2 = new NPlot.LinePlot();

                    // Top trapezoid: the outer line lies on the top edge, the inner line one
                    // displacement lower and one displacement narrower on each side.
                    p1.AbscissaData = new double[] { yellowAxisLeftTop, yellowAxisRightTop };
                    p1.OrdinateData = new double[] { yellowAxisTopTop, yellowAxisTopTop };

                    p2.AbscissaData = new double[] { yellowAxisCenterTop, yellowAxisCenterTop2 };
                    p2.OrdinateData = new double[] { yellowAxisTopTop2, yellowAxisTopTop2 };

                    // The filled region between the two lines forms the trapezoid.
                    var f = new NPlot.FilledRegion(p1, p2);
                    f.Brush = new SolidBrush(this.colorYellowIndicator);
                    this.chartAb.Add(f, NPlot.PlotSurface2D.XAxisPosition.Top, NPlot.PlotSurface2D.YAxisPosition.Right);
                    this.indicatorsDrawables.Add(f);

                    // yellow +
                    if (deltaLabels.Has(AXIS_TYPE.LABELS) && !this.ShowAbsolute) {
                        // The +Δb* text sits at the inner edge of the top marker.
                        var text = new NPlot.TextItem(new NPlot.PointD(axisXCenterValue, yellowAxisTopTop2), "+Δb*");
                        text.TextFont = this.axisFont;
                        this.chartAb.Add(text, NPlot.PlotSurface2D.XAxisPosition.Top, NPlot.PlotSurface2D.YAxisPosition.Right);
                        this.indicatorsDrawables.Add(text);
                    }

                    // Blue -/bottom
                    p1 = new NPlot.LinePlot();
                    p2 = new NPlot.LinePlot();

                    // Bottom trapezoid, built the same way along the bottom edge.
                    p1.AbscissaData = new double[] { yellowAxisLeftTop, yellowAxisRightTop };
                    p1.OrdinateData = new double[] { yellowAxisBottomTop, yellowAxisBottomTop };

                    p2.AbscissaData = new double[] { yellowAxisCenterTop, yellowAxisCenterTop2 };
                    p2.OrdinateData = new double[] { yellowAxisBottomTop2, yellowAxisBottomTop2 };

                    f = new NPlot.FilledRegion(p1, p2);
                    f.Brush = new SolidBrush(this.colorBlueIndicator);
                    this.chartAb.Add(f, NPlot.PlotSurface2D.XAxisPosition.Top, NPlot.PlotSurface2D.YAxisPosition.Right);
                    this.indicatorsDrawables.Add(f);

                    if (deltaLabels.Has(AXIS_TYPE.LABELS) && !this.ShowAbsolute) {
                        // The −Δb* text is raised three displacements above the bottom edge.
                        var text = new NPlot.TextItem(new NPlot.PointD(axisXCenterValue, yellowAxisBottomTop + 3 * yDisplacement), "-Δb*");
                        text.TextFont = this.axisFont;
                        this.chartAb.Add(text, NPlot.PlotSurface2D.XAxisPosition.Top, NPlot.PlotSurface2D.YAxisPosition.Right);
                        this.indicatorsDrawables.Add(text);
                    }

                    var xAxisLeftBottom = axisX.WorldMin;
                    var xAxisLeftBottom2 = axisX.WorldMin + xDisplacement;
                    var xAxisRightBottom = axisX.WorldMax;
                    var xAxisRightBottom2 = axisX.WorldMax - xDisplacement;
                    var xAxisBottomBottom = axisYCenterValue - (ySquareSize / 2) - yDisplacement;
                    var xAxisCenterBottom = axisYCenterValue - (ySquareSize / 2);
                    var xAxisTopBottom = axisYCenterValue + (ySquareSize / 2) + yDisplacement;
                    var xAxisCenterBotton2 = axisYCenterValue + (ySquareSize / 2);

                    // Green -/left
                    p1 = new NPlot.LinePlot();
                    p2 = new NPlot.LinePlot();

                    // Left trapezoid, vertical, along the left edge.
                    p1.AbscissaData = new double[] { xAxisLeftBottom, xAxisLeftBottom };
                    p1.OrdinateData = new double[] { xAxisBottomBottom, xAxisTopBottom };

                    p2.AbscissaData = new double[] { xAxisLeftBottom2, xAxisLeftBottom2 };
                    p2.OrdinateData = new double[] { xAxisCenterBottom, xAxisCenterBotton2 };

                    f = new NPlot.FilledRegion(p1, p2);
                    f.Brush = new SolidBrush(this.colorGreenIndicator);
                    this.chartAb.Add(f, NPlot.PlotSurface2D.XAxisPosition.Top, NPlot.PlotSurface2D.YAxisPosition.Right);
                    this.indicatorsDrawables.Add(f);

                    if (deltaLabels.Has(AXIS_TYPE.LABELS) && !this.ShowAbsolute) {
                        // The −Δa* text starts one displacement in from the left edge.
                        var text = new NPlot.TextItem(new NPlot.PointD((axisX.WorldMin + xDisplacement), axisYCenterValue), "-Δa*");
                        text.TextFont = this.axisFont;
                        this.chartAb.Add(text, NPlot.PlotSurface2D.XAxisPosition.Top, NPlot.PlotSurface2D.YAxisPosition.Right);
                        this.indicatorsDrawables.Add(text);
                    }

                    // Red +/right
                    p1 = new NPlot.LinePlot();
                    p2 = new NPlot.LinePlot();

                    // Right trapezoid along the right edge.
                    p1.AbscissaData = new double[] { xAxisRightBottom, xAxisRightBottom };
                    p1.OrdinateData = new double[] { xAxisBottomBottom, xAxisTopBottom };

                    p2.AbscissaData = new double[] { xAxisRightBottom2, xAxisRightBottom2 };
                    p2.OrdinateData = new double[] { xAxisCenterBottom, xAxisCenterBotton2 };

                    f = new NPlot.FilledRegion(p1, p2);
                    f.Brush = new SolidBrush(this.colorRedIndicator);
                    this.chartAb.Add(f, NPlot.PlotSurface2D.XAxisPosition.Top, NPlot.PlotSurface2D.YAxisPosition.Right);
                    this.indicatorsDrawables.Add(f);

                    if (deltaLabels.Has(AXIS_TYPE.LABELS) && !this.ShowAbsolute) {
                        // The +Δa* text starts five displacements left of the right edge.
                        var text = new NPlot.TextItem(new NPlot.PointD(xAxisRightBottom - 5 * xDisplacement, axisYCenterValue), "+Δa*");
                        text.TextFont = this.axisFont;
                        this.chartAb.Add(text, NPlot.PlotSurface2D.XAxisPosition.Top, NPlot.PlotSurface2D.YAxisPosition.Right);
                        this.indicatorsDrawables.Add(text);
                    }
                }
            }

            // Delta axis tick values are shown only when deltaLabels includes VALUES.
            if (this.chartAb.XAxis1 != null) {
                this.chartAb.XAxis1.HideTickText = !deltaLabels.Has(AXIS_TYPE.VALUES);
            }

            if (this.chartAb.YAxis1 != null) {
                this.chartAb.YAxis1.HideTickText = !deltaLabels.Has(AXIS_TYPE.VALUES);
            }
        }

        /// <summary>
        /// Sets the L* strip ranges: at least 1.2 × eLimit each side of the centre, widened to the
        /// farthest physical or predicted L* (and per-illuminant L* in the multi-light modes) and,
        /// in coordinate mode, to plotL1/plotL2. Example: centre 50, eLimit 1 and a sample at 53
        /// give 47..53. Absolute mode uses a fixed 0..100.
        /// </summary>
        private void PlotLChartAxis()
        {
            var centerL = this.GetCenterL();
            // Starts at double.MinValue, so with no samples the range stays at ±1.2 × eLimit.
            double deltaFromCenter = double.MinValue;
            foreach (var loopData in this.physicalSamples) {
                if (Math.Abs(centerL - loopData.L) > deltaFromCenter) {
                    deltaFromCenter = Math.Abs(centerL - loopData.L);
                }
            }

            deltaFromCenter = this.UpdateMinMax(this.physicalSamples, centerL, deltaFromCenter);
            foreach (var loopData in this.predictedSamples) {
                if (Math.Abs(centerL - loopData.L) > deltaFromCenter) {
                    deltaFromCenter = Math.Abs(centerL - loopData.L);
                }
            }
            deltaFromCenter = this.UpdateMinMax(this.predictedSamples, centerL, deltaFromCenter);

            var lChartLimitMax = centerL + 1.2 * this.eLimit;
            var lChartLimitMin = centerL - 1.2 * this.eLimit;

            if (lChartLimitMin > centerL - deltaFromCenter) {
                lChartLimitMin = centerL - deltaFromCenter;
            }
            if (lChartLimitMax < centerL + deltaFromCenter) {
                lChartLimitMax = centerL + deltaFromCenter;
            }
            if (this.chartMode == CIELABCHART_MODE.COLOR_COORDINATES) {
                if (this.plotL1 != null && lChartLimitMin > this.plotL1[1]) {
                    lChartLimitMin = this.plotL1[1];
                }
                if (this.plotL1 != null && lChartLimitMax < this.plotL1[0]) {
                    lChartLimitMax = this.plotL1[0];
                }
                if (this.plotL2 != null && lChartLimitMin > this.plotL2[1]) {
                    lChartLimitMin = this.plotL2[1];
                }
                if (this.plotL2 != null && lChartLimitMax < this.plotL2[0]) {
                    lChartLimitMax = this.plotL2[0];
                }
            }

            // The x axes are fixed at 0..1; physical and standard markers sit near 0.5, predicted
            // ones at 0.4.
            var lChartXAxis1 = (NPlot.LinearAxis)this.chartL.XAxis1;
            if (lChartXAxis1 != null) {
                lChartXAxis1.Label = " ";
                lChartXAxis1.NumberOfSmallTicks = 0;
                lChartXAxis1.WorldMax = 1;
                lChartXAxis1.WorldMin = 0;
                lChartXAxis1.IncreaseRange(0.0d);
                lChartXAxis1.TickTextColor = BackColor;
            }

            var lChartXAxis2 = (NPlot.LinearAxis)this.chartL.XAxis2;
            if (lChartXAxis2 != null) {
                lChartXAxis2.Label = " ";
                lChartXAxis2.LabelColor = BackColor;
                lChartXAxis2.NumberOfSmallTicks = 4;
                lChartXAxis2.WorldMax = 1;
                lChartXAxis2.WorldMin = 0;
                lChartXAxis2.IncreaseRange(0.0d);
                lChartXAxis2.TickTextColor = BackColor;
            }

            // Scale to match AB pane scale
            var scale = 1;
            if (lChartLimitMax - lChartLimitMin > 10) {
                scale = 2;
            }
            if (lChartLimitMax - lChartLimitMin > 25) {
                scale = 5;
            }
            if (lChartLimitMax - lChartLimitMin > 50) {
                scale = 10;
            }
            var lChartYAxis2 = this.LyAxis2;
            if (lChartYAxis2 != null) {
                lChartYAxis2.NumberOfSmallTicks = 4;
                if (this.showAbsolute) {
                    lChartYAxis2.WorldMin = 0;
                    lChartYAxis2.WorldMax = 100;
                } else {
                    lChartYAxis2.WorldMin = lChartLimitMin;
                    lChartYAxis2.WorldMax = lChartLimitMax;
                    lChartYAxis2.IncreaseRange(0.05d);
                }
                if (!this.showAbsolute) {
                    lChartYAxis2.LargeTickStep = scale;
                }

            }
            var lChartYAxis1 = this.LyAxis1;
            if (lChartYAxis1 != null && lChartYAxis2 != null) {
                lChartYAxis1.NumberOfSmallTicks = 4;
                // The ΔL* axis is the absolute axis minus the standard's L*.
                lChartYAxis1.WorldMin = lChartYAxis2.WorldMin - this.standardCoords.L;
                lChartYAxis1.WorldMax = lChartYAxis2.WorldMax - this.standardCoords.L;
                if (this.ShowAbsolute) {
                    lChartYAxis1.Label = "L*";
                    lChartYAxis1.WorldMin = 0;
                    lChartYAxis1.WorldMax = 100;
                    lChartYAxis1.HideTickText = !this.absoluteLabels.Has(AXIS_TYPE.VALUES);
                    lChartYAxis1.LargeTickStep = scale;
                } else {
                    lChartYAxis1.Label = "ΔL*";
                    lChartYAxis1.HideTickText = !this.deltaLabels.Has(AXIS_TYPE.VALUES);
                    lChartYAxis1.LargeTickStep = scale;
                }
            }
            if (lChartYAxis2 != null) {
                lChartYAxis2.Label = " ";
                lChartYAxis2.NumberOfSmallTicks = 0;
                lChartYAxis2.LargeTickStep = 1000d;
                lChartYAxis2.LargeTickSize = 0;
                lChartYAxis2.TickTextColor = BackColor;
            }

            if (lChartXAxis2 != null) {
                lChartXAxis2.LargeTickSize = 0;
                lChartXAxis2.TickTextColor = BackColor;
                lChartXAxis2.HideTickText = true;
            }
        }

        /// <summary>
        /// Grids are added with draw order −1, below everything else; in absolute single-angle mode
        /// they follow the absolute axes, otherwise the delta axes.
        /// </summary>
        private void PlotGrids()
        {
            var topAndBottomGrid = new IntelligentGrid();
            topAndBottomGrid.HorizontalGridType = NPlot.Grid.GridType.Major;
            topAndBottomGrid.VerticalGridType = NPlot.Grid.GridType.MajorAndMinor;
            var multipleSideGrid2 = new IntelligentGrid();
            multipleSideGrid2.HorizontalGridType = NPlot.Grid.GridType.MajorAndMinor;
            multipleSideGrid2.VerticalGridType = NPlot.Grid.GridType.MajorAndMinor;

            if (this.showAbsolute && !this.isMultiAngle) {
                this.chartAb.Add(multipleSideGrid2, this.abChartTop, this.abChartRight, -1);
                this.chartL.Add(topAndBottomGrid, NPlot.PlotSurface2D.XAxisPosition.Bottom, this.abChartRight, -1);
            } else {
                this.chartAb.Add(multipleSideGrid2, this.abChartBottom, this.abChartLeft, -1);
                this.chartL.Add(topAndBottomGrid, NPlot.PlotSurface2D.XAxisPosition.Bottom, this.abChartLeft, -1);
            }
        }

        public void SetSize(Size s)
        {
            this.SetSize(s.Height, s.Width);
        }

        /// <summary>
        /// Lays out the a*b* plane (13 px wider than tall) and the L* strip side by side, centred
        /// in w × h, separated by a gap of 1 % of a reference width. Example w 613, h 400: (613 −
        /// 13) × 0.83 = 498 exceeds 400, so the plane is 400; the reference 400/0.83 ≈ 481.9 gives
        /// gap 4 and strip 72; below 80 the strip becomes (160 + 72)/3 = 77 and the plane shrinks
        /// by 5 to 395.
        /// </summary>
        public void SetSize(int h, int w)
        {
            this.height = h;
            this.width = w;
            int chartABSize, chartLSize, deltaSize;
            // First branch when height limits the plane, second when width does.
            if (h < (int)((w - 13) * 0.83)) {
                chartABSize = h;

                var chartWidth = chartABSize / 0.83;
                deltaSize = (int)(chartWidth * 0.010);
                chartLSize = (int)(chartWidth * 0.150);

                if (chartLSize < 80) {
                    var addition = (2 * 80 + chartLSize) / 3;

                    chartABSize -= addition - chartLSize;
                    chartLSize = addition;
                }
            } else {
                chartABSize = (int)((w - 13) * 0.83);

                var chartWidth = chartABSize / 0.83;
                deltaSize = (int)(chartWidth * 0.010);
                chartLSize = (int)(chartWidth * 0.150);

                if (chartLSize < 80) {
                    // When width limits, the strip is widened the same way and the plane takes the
                    // remaining width.
                    chartLSize = (2 * 80 + chartLSize) / 3;
                    chartABSize = w - 13 - deltaSize - chartLSize;
                }
            }

            // Title font size is (plane size + 800)/100 clamped to 8..16, e.g. 395 gives 11.95;
            // the axis font uses 70 % of it.
            var newFontSize = (float)(chartABSize + 800) / 100;
            newFontSize = Math.Min(newFontSize, 16);
            newFontSize = Math.Max(newFontSize, 8);
            var font = new Font(FontFamily, newFontSize);
            this.axisFont = new Font(FontFamily, newFontSize * 0.7f);
            this.chartAb.TitleFont = font;
            this.chartL.TitleFont = font;

            if (this.chartAb.XAxis1 != null) {
                this.chartAb.XAxis1.LabelFont = this.axisFont;
                ((NPlot.LinearAxis)this.chartAb.XAxis2).LabelFont = this.axisFont;
            }
            if (this.chartAb.YAxis1 != null) {
                this.chartAb.YAxis1.LabelFont = this.axisFont;
                ((NPlot.LinearAxis)this.chartAb.YAxis2).LabelFont = this.axisFont;
            }

            if (this.chartL.XAxis1 != null) {
                this.chartL.XAxis1.LabelFont = this.axisFont;
                this.chartL.XAxis2.LabelFont = this.axisFont;
            }
            if (this.LyAxis1 != null) {
                this.chartL.YAxis1.LabelFont = this.axisFont;
                this.chartL.YAxis2.LabelFont = this.axisFont;
            }

            // Continuing the example: left offset (613 − 13 − 395 − 4 − 77)/2 = 62 and top (400 −
            // 395)/2 = 2, so the strip starts at 62 + 395 + 13 + 4 = 474.
            var chartABStart = (w - 13 - chartABSize - deltaSize - chartLSize) / 2;
            var chartABTop = (h - chartABSize) / 2;

            this.chartAb.Location = new Point(chartABStart, chartABTop);
            this.chartAb.Size = new Size(chartABSize + 13, chartABSize);
            this.chartL.Location = new Point(chartABStart + chartABSize + 13 + deltaSize, chartABTop);
            this.chartL.Size = new Size(chartLSize, chartABSize);
        }

        /// <summary>
        /// Rebuilds the illuminant list on change but does not redraw.
        /// </summary>
        public bool ShowAllColors
        {
            get { return this.showAllColors; }
            set
            {
                if (this.showAllColors != value) {
                    this.showAllColors = value;
                    // As in UpdateSettings: the illuminant list depends on showAllColors.
                    GetCoordCalcCondition();
                }
            }
        }

        /// <summary>
        /// Read by UpdateView and the metamerism plots; setting it does not redraw.
        /// </summary>
        public bool ShowLegend
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return this.showLegend; }
            [System.Diagnostics.DebuggerStepThrough]
            set { this.showLegend = value; }
        }

        /// <summary>
        /// Read-only; it decides which surface axes the swap-aware accessors return and where
        /// UpdateView attaches a*b* plots.
        /// </summary>
        public bool SwapAxes
        {
            get { return this.swapAxes; }
        }

        /// <summary>
        /// Keeps a zoom from collapsing: an XAxis1 range under 0.02 or a YAxis1 range under 0.01 is
        /// reset to ±0.01 around its midpoint, and the paired second axis is set from it by
        /// subtracting the standard's a* or b*.
        /// </summary>
        public void LimitZoom()
        {
            if (this.chartAb.XAxis1 != null && this.chartAb.YAxis1 != null) {
                var xAxis = (NPlot.LinearAxis)this.chartAb.XAxis1;
                if (xAxis.WorldMax - xAxis.WorldMin < 0.02d) {
                    var x = (xAxis.WorldMax + xAxis.WorldMin) / 2;
                    xAxis.WorldMin = x - 0.01d;
                    xAxis.WorldMax = x + 0.01d;

                    NPlot.LinearAxis xAxis2 = (NPlot.LinearAxis)this.chartAb.XAxis2;
                    xAxis2.WorldMax = xAxis.WorldMax - this.standardCoords.a;
                    xAxis2.WorldMin = xAxis.WorldMin - this.standardCoords.a;
                }

                var yAxis = (NPlot.LinearAxis)this.chartAb.YAxis1;
                if (yAxis.WorldMax - yAxis.WorldMin < 0.01d) {
                    var y = (yAxis.WorldMax + yAxis.WorldMin) / 2;
                    yAxis.WorldMin = y - 0.01d;
                    yAxis.WorldMax = y + 0.01d;

                    NPlot.LinearAxis yAxis2 = (NPlot.LinearAxis)this.chartAb.YAxis2;
                    yAxis2.WorldMax = yAxis.WorldMax - this.standardCoords.b;
                    yAxis2.WorldMin = yAxis.WorldMin - this.standardCoords.b;
                }
            }
        }

        /// <summary>
        /// Setting does not recompute limit values or redraw; UpdateLimits does the recomputation.
        /// </summary>
        public ILimit Limit
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return this.limit; }
            [System.Diagnostics.DebuggerStepThrough]
            set { this.limit = value; }
        }

        /// <summary>
        /// value must be non-null; its slot is applied too, which updates isMultiAngle.
        /// </summary>
        public IQCData QcData
        {
            set
            {
                this.qcData = value;
                this.Slot = value.Slot;
            }
        }

        /// <summary>
        /// Blocks UpdateView until EndInit.
        /// </summary>
        public void BeginInit()
        {
            this.inInit = true;
        }

        /// <summary>
        /// Redraws once, unless suppressUpdate is still set.
        /// </summary>
        public void EndInit()
        {
            this.inInit = false;
            this.UpdateView();
        }

       
    }
}
