/*
 * Draws reflectance or transmittance spectra and the optical series Tau, Omega, K, S and Param as
 * an NPlot-based Windows Forms chart. Callers supply spectrum providers, three-slot optical arrays
 * and show flags, and most setters call UpdateView. UpdateView clears the surface, adds every
 * enabled curve through the Add* helpers, and picks one of three axis layouts from the mode flags
 * those helpers leave set. It then finishes with a rainbow axis and a grid. Mouse handlers add
 * drag or rubber-band interactions only while Shift or Ctrl is held, then copy the resulting axis
 * ranges back into the stored view limits and raise ViewChanged; BeginInit and EndInit hold back
 * redraws during batched setup.
 */
using C5.Windows.Utils;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Services.UnitUtils;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.UI.Charts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

// ReSharper disable RedundantDefaultMemberInitializer

namespace Selratia.Controls.UI
{
    /// <summary>
    /// Implements ISupportInitialize so designer code can set many properties between BeginInit and
    /// EndInit and get a single redraw at EndInit.
    /// </summary>
    public class SpectrumChart : NPlot.Windows.PlotSurface2D, ISupportInitialize
    {
        /// <summary>
        /// Tau and K curves share blue with the left-axis label, and Omega and S curves share red
        /// with the right-axis label, so each curve's color matches the axis it is scaled against.
        /// </summary>
        private readonly Color TAU_COLOR = Color.Blue;
        private readonly Color K_COLOR = Color.Blue;
        private readonly Color OMEGA_COLOR = Color.Red;
        private readonly Color S_COLOR = Color.Red;
        /// <summary>
        /// Param curves are drawn in black on the right axis.
        /// </summary>
        private readonly Color PARAM_COLOR = Color.Black;
        /// <summary>
        /// UpdateView reassigns both dash styles on every run from scientificEngineModel, so these
        /// initial values matter only before the first update.
        /// </summary>
        private DashStyle flux6DashStyle;
        private DashStyle flux16DashStyle = DashStyle.Dot;
        /// <summary>
        /// Base pen width for optical and spectrum curves; highlighted spectra use a clone at twice
        /// this width.
        /// </summary>
        private const int LINE_WIDTH = 1;
        /// <summary>
        /// Applied to the x axis only in the spectrum layout.
        /// </summary>
        private int largeTickStep = 50;

        /// <summary>
        /// Default x range for the axis labelled "nm". It is used when xMin or xMax is zero, by
        /// AutoScale, and for the dummy lines.
        /// </summary>
        private const double DEFAULT_XMIN = 380;
        private const double DEFAULT_XMAX = 730;
        /// <summary>
        /// Percent range of the spectrum y axis; DEFAULT_YMAX is also the factor AddSpectrum
        /// multiplies by and the starting value of the running minima in UpdateView.
        /// </summary>
        private const double DEFAULT_YMIN = 0;
        private const double DEFAULT_YMAX = 100;

        /// <summary>
        /// Both are zero, so assigning them makes min equal max, which UpdateView reads as "take
        /// this axis range from the plotted data".
        /// </summary>
        private const double DEFAULT_YMIN_KS = 0;
        private const double DEFAULT_YMAX_KS = 0;

        /// <summary>
        /// Stored view limits that survive redraws. UpdateView replaces any y pair whose min equals
        /// max with defaults or data extremes, and the mouse-up handler copies the live axis ranges
        /// back here after a drag or zoom.
        /// </summary>
        private double xMin;
        private double xMax;
        private double yMinLeft;
        private double yMaxLeft;
        private double yMinRight;
        private double yMaxRight;

        /// <summary>
        /// Passed unchanged to LegendPositioner when a legend is built.
        /// </summary>
        private int legendPosition = 1;
        private bool showSelectedOnly;
        /// <summary>
        /// A null display set means no spectrum is highlighted; a null calculation set means every
        /// spectrum counts as selected (see the two IsSelected helpers).
        /// </summary>
        private ISet<int> selectedForDisplay;
        private ISet<int> selectedForCalculation;
        private bool showLegend = true;
        private bool isReflectance = true;

        /// <summary>
        /// Spectrum providers per kind; a null provider is simply skipped when drawing.
        /// </summary>
        private IOverWhiteSpectrum overWhiteSpectraMeasured;
        private IOverBlackSpectrum overBlackSpectraMeasured;
        private IOverWhiteSpectrum overWhiteSpectraPredicted;
        private IOverBlackSpectrum overBlackSpectraPredicted;
        private IOverWhiteSpectrum overWhiteSpectraCorrected;
        private IOverBlackSpectrum overBlackSpectraCorrected;
        /// <summary>
        /// Mode flags that choose the axis layout. Every Add* helper that plots something sets one
        /// of them and clears the other two, so at most one is true and the last group drawn wins.
        /// </summary>
        private bool hasSpectra;

        private bool showOverWhiteSpectraPredicted = true;
        private bool showOverBlackSpectraPredicted = true;
        private bool showOverWhiteSpectraMeasured = true;
        private bool showOverBlackSpectraMeasured = true;
        private bool showOverWhiteSpectraCorrected = true;
        private bool showOverBlackSpectraCorrected = true;
        private bool showChartEvenWithoutSpectra;
        private bool showMultipleSampleSpectra;
        private int indexOfSingleSpectrum;
        private bool showPredictedSamples;

        private bool showChartEvenWithoutOpticalData;

        //all optical data
        private bool hasOmegaTau;
        /// <summary>
        /// Each array has three slots filled by index through the setters; AddCurve maps slots 0, 1
        /// and 2 to the ShowColorant, ShowWhite and ShowBlack flags.
        /// </summary>
        private double[][] omega6, tau6, omega16, tau16;
        /// <summary>
        /// Standard deviations, parallel by slot to the series above; a slot is drawn as error
        /// sticks only when ShowStdev is set.
        /// </summary>
        private double[][] stdevOmega6, stdevTau6, stdevOmega16, stdevTau16;

        private bool hasKS;
        private double[][] s6, k6, s16, k16;
        private double[][] stdevS6, stdevK6, stdevS16, stdevK16;

        /// <summary>
        /// Five slots after ClearOmegaTauKS; each non-null entry is drawn only if its length equals
        /// XData's.
        /// </summary>
        private double[][] param;

        /// <summary>
        /// Common x values for every optical curve; AddCurve plots each series against this array.
        /// </summary>
        private double[] xData;

        private bool showOmega6;
        private bool showTau6;
        private bool showOmega16;
        private bool showTau16;
        private bool showStdev;

        /// <summary>
        /// Engine model compared against C27 to decide whether 16-flux curves and Param are drawn
        /// and how dash styles are assigned.
        /// </summary>
        private ScientificEngineModel scientificEngineModel = ScientificEngineModel.CLR;
        private bool showS6;
        private bool showK6;
        private bool showS16;
        private bool showK16;
        private bool showColorant = true;
        private bool showWhite = true;
        private bool showBlack = true;

        /// <summary>
        /// Running y extremes gathered while curves are added. Minima start at DEFAULT_YMAX and
        /// maxima at 0, so data lying wholly between 2 and 5 yields 2 and 5, while data entirely
        /// above 100 leaves the minimum at 100.
        /// </summary>
        private double maxYLeftValue;
        private double maxYRightValue;
        private double minYLeftValue;
        private double minYRightValue;
        /// <summary>
        /// True between BeginInit and EndInit; UpdateView returns immediately while it is set.
        /// </summary>
        private bool inInit;
        private bool showXAxisTitle = true;
        /// <summary>
        /// When true, UpdateView returns at once. Nothing else redraws the chart, so a caller that
        /// sets it must call UpdateView after clearing it.
        /// </summary>
        public bool supressUpdate;

        /// <summary>
        /// The runtime-only block keeps this setup from running while the control is hosted in the
        /// designer.
        /// </summary>
        public SpectrumChart()
        {
            InitializeComponent();
            if (LicenseManager.UsageMode == LicenseUsageMode.Runtime)
            {
                ShowCoordinates = false;
                // Allocates the slot arrays so the indexed setters can write into them before any
                // data is loaded.
                ClearOmegaTauKS();

                xMin = DEFAULT_XMIN;
                xMax = DEFAULT_XMAX;
                // Equal min and max values make the first UpdateView replace them with defaults or
                // data extremes.
                yMinLeft = yMaxLeft = 0.1;
                yMinRight = yMaxRight = 0.1;
            }
        }

        /// <summary>
        /// Replaces every optical and stdev array with three empty slots and Param with five,
        /// without redrawing; the old curves disappear on the next UpdateView.
        /// </summary>
        public void ClearOmegaTauKS()
        {
            s6 = new double[3][];
            k6 = new double[3][];
            s16 = new double[3][];
            k16 = new double[3][];

            stdevS6 = new double[3][];
            stdevK6 = new double[3][];
            stdevS16 = new double[3][];
            stdevK16 = new double[3][];

            omega6 = new double[3][];
            tau6 = new double[3][];
            omega16 = new double[3][];
            tau16 = new double[3][];

            stdevOmega6 = new double[3][];
            stdevTau6 = new double[3][];
            stdevOmega16 = new double[3][];
            stdevTau16 = new double[3][];

            param = new double[5][];
        }

        /// <summary>
        /// Loads appearance values from the control's resources and attaches the input handlers
        /// exactly once.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SpectrumChart));
            AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            BackgroundImage = ((Image)(resources.GetObject("$this.BackgroundImage")));
            Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            Font = ((Font)(resources.GetObject("$this.Font")));
            ImeMode = ((ImeMode)(resources.GetObject("$this.ImeMode")));
            Location = ((Point)(resources.GetObject("$this.Location")));
            Name = "SpectrumChart";
            Padding = 2;
            RightToLeft = ((RightToLeft)(resources.GetObject("$this.RightToLeft")));
            Size = ((Size)(resources.GetObject("$this.Size")));

            DoubleClick += SpectrumChart_DoubleClick;
            KeyUp += plotSurface2D1_KeyUp;
            MouseDown += plotSurface2D1_MouseDown;
            MouseUp += plotSurface2D1_MouseUp;
        }

        /// <summary>
        /// Setters that end in UpdateView redraw immediately. Properties with a plain set (ranges,
        /// selection sets, IsReflectance, ShowStdev, ShowSelectedOnly, the engine model) only store
        /// the value and take effect on the next UpdateView.
        /// </summary>
        [Category("Chart: Common"), DefaultValue(false)]
        public bool ShowSpectraOfMultipleSamples { get => showMultipleSampleSpectra; set { showMultipleSampleSpectra = value; UpdateView(); } }

        [Category("Chart: Common"), DefaultValue(0)]
        public int IndexOfSingleSpectrum { get => indexOfSingleSpectrum; set { indexOfSingleSpectrum = value; UpdateView(); } }

        [Category("Chart: Common"), DefaultValue(50)]
        public int LargeTickStep { get => largeTickStep; set => largeTickStep = value; }

        [Category("Chart: Common"), DefaultValue(true)]
        public bool ShowXAxisTitle { get => showXAxisTitle; set { showXAxisTitle = value; UpdateView(); } }

        [Category("Chart: Common"), DefaultValue(true)]
        public bool ShowLegend { get => showLegend; set { showLegend = value; UpdateView(); } }

        [Category("Chart: Common"), DefaultValue(1)]
        public int LegendPosition { get => legendPosition; set { legendPosition = value; UpdateView(); } }

        /// <summary>
        /// Hidden from designer serialization; it must be set before optical curves can be plotted
        /// against it.
        /// </summary>
        [Category("Chart: Common"), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double[] XData { get => xData; set { xData = value; UpdateView(); } }

        //What to display?

        [Category("Chart: Common"), DefaultValue(false)]
        public bool ShowSelectedOnly { get => showSelectedOnly; set => showSelectedOnly = value; }

        /// <summary>
        /// Indices refer to spectrum positions in the providers; changing the set does not redraw
        /// by itself.
        /// </summary>
        [Category("Chart: Common"), DefaultValue(null)]
        public ISet<int> SelectedForDisplay { get => selectedForDisplay; set => selectedForDisplay = value; }

        [Category("Chart: Common"), DefaultValue(null)]
        public ISet<int> SelectedForCalculation { get => selectedForCalculation; set => selectedForCalculation = value; }

        /// <summary>
        /// Besides callers, UpdateView writes these in the Tau/Omega layout (clamped to the
        /// spectrum format) and the mouse-up handler writes them after a drag or zoom.
        /// </summary>
        [Category("Chart: Common"), DefaultValue(400)]
        public double XMin { get => xMin; set => xMin = value; }

        [Category("Chart: Common"), DefaultValue(700)]
        public double XMax { get => xMax; set => xMax = value; }

        /// <summary>
        /// Leaving a min equal to its max requests automatic limits in UpdateView.
        /// </summary>
        [Category("Chart: Common"), DefaultValue(0.1)]
        public double YMinLeft { get => yMinLeft; set => yMinLeft = value; }

        [Category("Chart: Common"), DefaultValue(0.1)]
        public double YMaxLeft { get => yMaxLeft; set => yMaxLeft = value; }

        [Category("Chart: Common"), DefaultValue(0.1)]
        public double YMinRight { get => yMinRight; set => yMinRight = value; }

        [Category("Chart: Common"), DefaultValue(0.1)]
        public double YMaxRight { get => yMaxRight; set => yMaxRight = value; }

        /// <summary>
        /// Chooses the spectrum y-axis label "R [%]" when true and "T [%]" when false.
        /// </summary>
        [Category("Chart: Spectrum"), DefaultValue(true)]
        public bool IsReflectance { get => isReflectance; set => isReflectance = value; }

        /// <summary>
        /// When no spectrum was drawn, UpdateView adds an invisible dummy spectrum so the spectrum
        /// axes still appear.
        /// </summary>
        [Category("Chart: Spectrum"), DefaultValue(false)]
        public bool ShowChartEvenWithoutSpectra { get => showChartEvenWithoutSpectra; set => showChartEvenWithoutSpectra = value; }

        [Category("Chart: Spectrum"), DefaultValue(true)]
        public bool ShowOverWhiteSpectraPredicted { get => showOverWhiteSpectraPredicted; set { showOverWhiteSpectraPredicted = value; UpdateView(); } }

        [Category("Chart: Spectrum"), DefaultValue(true)]
        public bool ShowOverBlackSpectraPredicted { get => showOverBlackSpectraPredicted; set { showOverBlackSpectraPredicted = value; UpdateView(); } }

        /// <summary>
        /// The "Standard" properties map to the measured fields and the "PhysicalSample" properties
        /// to the corrected fields; curve labels use the Measured and Corrected wording.
        /// </summary>
        [Category("Chart: Spectrum"), DefaultValue(true)]
        public bool ShowOverWhiteSpectraStandard { get => showOverWhiteSpectraMeasured; set { showOverWhiteSpectraMeasured = value; UpdateView(); } }

        [Category("Chart: Spectrum"), DefaultValue(true)]
        public bool ShowOverBlackSpectraStandard { get => showOverBlackSpectraMeasured; set { showOverBlackSpectraMeasured = value; UpdateView(); } }

        [Category("Chart: Spectrum"), DefaultValue(true)]
        public bool ShowOverWhiteSpectraPhysicalSample { get => showOverWhiteSpectraCorrected; set { showOverWhiteSpectraCorrected = value; UpdateView(); } }

        [Category("Chart: Spectrum"), DefaultValue(true)]
        public bool ShowOverBlackSpectraPhysicalSample { get => showOverBlackSpectraCorrected; set { showOverBlackSpectraCorrected = value; UpdateView(); } }

        [Category("Chart: Spectrum"), DefaultValue(false)]
        public bool ShowPredictedSamples { get => showPredictedSamples; set => showPredictedSamples = value; }

        /// <summary>
        /// Setting a provider redraws at once; the provider is queried for count, visibility and
        /// X/Y data on every UpdateView.
        /// </summary>
        [Category("Chart: Spectrum"), Browsable(false), DefaultValue(null)]
        public IOverWhiteSpectrum OverWhiteSpectraStandard { get => overWhiteSpectraMeasured; set { overWhiteSpectraMeasured = value; UpdateView(); } }

        [Category("Chart: Spectrum"), Browsable(false), DefaultValue(null)]
        public IOverBlackSpectrum OverBlackSpectraStandard { get => overBlackSpectraMeasured; set { overBlackSpectraMeasured = value; UpdateView(); } }

        [Category("Chart: Spectrum"), Browsable(false), DefaultValue(null)]
        public IOverWhiteSpectrum OverWhiteSpectraPredicted { get => overWhiteSpectraPredicted; set { overWhiteSpectraPredicted = value; UpdateView(); } }

        [Category("Chart: Spectrum"), Browsable(false), DefaultValue(null)]
        public IOverBlackSpectrum OverBlackSpectraPredicted { get => overBlackSpectraPredicted; set { overBlackSpectraPredicted = value; UpdateView(); } }

        [Category("Chart: Spectrum"), Browsable(false), DefaultValue(null)]
        public IOverWhiteSpectrum OverWhiteSpectraPhysicalSample { get => overWhiteSpectraCorrected; set { overWhiteSpectraCorrected = value; UpdateView(); } }

        [Category("Chart: Spectrum"), Browsable(false), DefaultValue(null)]
        public IOverBlackSpectrum OverBlackSpectraPhysicalSample { get => overBlackSpectraCorrected; set { overBlackSpectraCorrected = value; UpdateView(); } }

        /// <summary>
        /// When neither K/S nor Tau/Omega curves were drawn, UpdateView adds a zero-valued dummy
        /// plot on the right axis.
        /// </summary>
        [Category("Chart: Optical Data"), DefaultValue(false)]
        public bool ShowChartEvenWithoutOpticalData { get => showChartEvenWithoutOpticalData; set => showChartEvenWithoutOpticalData = value; }

        /// <summary>
        /// From C27 on, the 16-flux curves are allowed and 16-flux becomes solid; Param is drawn
        /// only for models strictly later than C27.
        /// </summary>
        [Category("Chart: Optical Data"), DefaultValue(ScientificEngineModel.CLR)]
        public ScientificEngineModel ScientificEngineModel { get => scientificEngineModel; set => scientificEngineModel = value; }

        [Category("Chart: Optical Data"), DefaultValue(false)]
        public bool ShowOmega6 { get => showOmega6; set { showOmega6 = value; UpdateView(); } }

        [Category("Chart: Optical Data"), DefaultValue(false)]
        public bool ShowTau6 { get => showTau6; set { showTau6 = value; UpdateView(); } }

        [Category("Chart: Optical Data"), DefaultValue(false)]
        public bool ShowOmega16 { get => showOmega16; set { showOmega16 = value; UpdateView(); } }

        [Category("Chart: Optical Data"), DefaultValue(false)]
        public bool ShowTau16 { get => showTau16; set { showTau16 = value; UpdateView(); } }

        [Category("Chart: Optical Data"), DefaultValue(false)]
        public bool ShowK6 { get => showK6; set { showK6 = value; UpdateView(); } }

        [Category("Chart: Optical Data"), DefaultValue(false)]
        public bool ShowS6 { get => showS6; set { showS6 = value; UpdateView(); } }

        [Category("Chart: Optical Data"), DefaultValue(false)]
        public bool ShowK16 { get => showK16; set { showK16 = value; UpdateView(); } }

        [Category("Chart: Optical Data"), DefaultValue(false)]
        public bool ShowS16 { get => showS16; set { showS16 = value; UpdateView(); } }

        /// <summary>
        /// These three flags filter slots 0, 1 and 2 of every optical array in AddCurve.
        /// </summary>
        [Category("Chart: Optical Data"), DefaultValue(true)]
        public bool ShowColorant { get => showColorant; set { showColorant = value; UpdateView(); } }

        [Category("Chart: Optical Data"), DefaultValue(true)]
        public bool ShowWhite { get => showWhite; set { showWhite = value; UpdateView(); } }

        [Category("Chart: Optical Data"), DefaultValue(true)]
        public bool ShowBlack { get => showBlack; set { showBlack = value; UpdateView(); } }

        /// <summary>
        /// Only read during UpdateView, so toggling it needs an explicit redraw.
        /// </summary>
        [Category("Chart: Optical Data"), DefaultValue(false)]
        public bool ShowStdev { get => showStdev; set => showStdev = value; }

        /// <summary>
        /// Returns the chart's own array object, so writing into its slots changes what the next
        /// UpdateView draws without redrawing now.
        /// </summary>
        public double[][] K6() => k6;

        /// <summary>
        /// Index i picks slot 0, 1 or 2 (colorant, white, black), and other indices throw
        /// IndexOutOfRangeException; passing null hides that slot. The same applies to every
        /// indexed setter below.
        /// </summary>
        public void K6(double[] newK6, int i)
        {
            k6[i] = newK6;
            UpdateView();
        }

        public double[][] S6() => s6;

        public void S6(double[] newS6, int i)
        {
            s6[i] = newS6;
            UpdateView();
        }

        public double[][] K16() => k16;

        public void K16(double[] newK16, int i)
        {
            k16[i] = newK16;
            UpdateView();
        }

        public double[][] S16() => s16;

        public void S16(double[] newS16, int i)
        {
            s16[i] = newS16;
            UpdateView();
        }

        public double[][] Omega6() => omega6;

        public void Omega6(double[] newOmega6, int i)
        {
            omega6[i] = newOmega6;
            UpdateView();
        }

        public double[][] Tau6() => tau6;

        public void Tau6(double[] newTau6, int i)
        {
            tau6[i] = newTau6;
            UpdateView();
        }

        public double[][] Omega16() => omega16;

        public void Omega16(double[] newOmega16, int i)
        {
            omega16[i] = newOmega16;
            UpdateView();
        }

        public double[][] Tau16() => tau16;

        public void Tau16(double[] newTau16, int i)
        {
            tau16[i] = newTau16;
            UpdateView();
        }

        public double[][] StdevOmega6() => stdevOmega6;

        public void StdevOmega6(double[] newSOmega6, int i)
        {
            stdevOmega6[i] = newSOmega6;
            UpdateView();
        }

        public double[][] StdevTau6() => stdevTau6;

        public void StdevTau6(double[] newSTau6, int i)
        {
            stdevTau6[i] = newSTau6;
            UpdateView();
        }

        public double[][] StdevOmega16() => stdevOmega16;

        public void StdevOmega16(double[] newSOmega16, int i)
        {
            stdevOmega16[i] = newSOmega16;
            UpdateView();
        }

        public double[][] StdevTau16() => stdevTau16;

        public void StdevTau16(double[] newSTau16, int i)
        {
            stdevTau16[i] = newSTau16;
            UpdateView();
        }

        public double[][] StdevK6() => stdevK6;

        public void StdevK6(double[] newStdevK6, int i)
        {
            stdevK6[i] = newStdevK6;
            UpdateView();
        }

        public double[][] StdevS6() => stdevS6;

        public void StdevS6(double[] newStdevS6, int i)
        {
            stdevS6[i] = newStdevS6;
            UpdateView();
        }

        public double[][] StdevK16() => stdevK16;

        public void StdevK16(double[] newStdevK16, int i)
        {
            stdevK16[i] = newStdevK16;
            UpdateView();
        }

        public double[][] StdevS16() => stdevS16;

        public void StdevS16(double[] newStdevS16, int i)
        {
            stdevS16[i] = newStdevS16;
            UpdateView();
        }

        /// <summary>
        /// Replacing the whole array redraws; the Param overload of AddCurve walks every entry, so
        /// the array length need not stay five.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(null)]
        public double[][] Param { get => param; set { param = value; UpdateView(); } }

        /// <summary>
        /// After ClearOmegaTauKS valid indices are 0 to 4; after Param was assigned, the bounds of
        /// that array apply.
        /// </summary>
        public void SetParam(double[] newParam, int i)
        {
            param[i] = newParam;
            UpdateView();
        }

        /// <summary>
        /// Renders at the control's current size.
        /// </summary>
        public Bitmap GetImage() => GetImage(Width, Height);

        /// <summary>
        /// Renders into a 192 dpi bitmap on a white background; the target rectangle is one pixel
        /// smaller than the bitmap so the right and bottom borders fall inside it.
        /// </summary>
        public Bitmap GetImage(int width, int height)
        {
            var image = new Bitmap(width, height);
            image.SetResolution(192, 192);

            var graphics = Graphics.FromImage(image);
            graphics.Clear(Color.White);

            Draw(graphics, new Rectangle(0, 0, image.Width - 1, image.Height - 1));

            return image;
        }

        /// <summary>
        /// Sets all four K/S flags without redrawing, so the caller must call UpdateView
        /// afterwards.
        /// </summary>
        public void ShowKS(bool show)
        {
            showK6 = show;
            showS6 = show;
            showK16 = show;
            showS16 = show;
        }

        /// <summary>
        /// Sets all four Tau/Omega flags without redrawing, so the caller must call UpdateView
        /// afterwards.
        /// </summary>
        public void ShowTauOmega(bool show)
        {
            showOmega6 = show;
            showTau6 = show;
            showOmega16 = show;
            showTau16 = show;
        }

        /// <summary>
        /// Rebuilds the whole plot. Curves are added in the order spectra, Tau/Omega, K/S, Param,
        /// and each helper that draws overwrites the mode flags, so the last group with data picks
        /// the layout. For example, with Tau6 and K6 both present, hasKS ends true and the axes are
        /// labelled K and S.
        /// </summary>
        public void UpdateView()
        {
            // Skips all work during batched init, in the designer, or while updates are
            // suppressed, leaving the current plot as it is.
            if (inInit || DesignMode || supressUpdate) return;

            // Clear all existing data
            hasSpectra = false;
            hasKS = false;
            hasOmegaTau = false;
            // Empties the surface so each run starts from scratch; flags and extremes are reset
            // with it because the Add* helpers only ever raise them.
            Clear();

            // + 0) Set Padding
            PaddingTop = 2;
            PaddingBottom = 5;
            PaddingRight = 10;
            PaddingLeft = 2;

            // Extremes must be reset before any Add* call, because AddPlot, AddStdev and
            // AddSpectrum fold their data into these values.
            maxYLeftValue = 0;
            maxYRightValue = 0;
            minYLeftValue = DEFAULT_YMAX;
            minYRightValue = DEFAULT_YMAX;

            ShowCoordinates = false; //Important to guarantee that SetAxis will work properly


            // + 1) Over white / Over black
            if (showOverWhiteSpectraMeasured)
            {
                AddOverWhiteSpectraMeasured();
            }

            if (showOverBlackSpectraMeasured)
            {
                AddOverBlackSpectraMeasured();
            }

            if (showOverWhiteSpectraPredicted)
            {
                AddOverWhiteSpectraPredicted();
            }

            if (showOverBlackSpectraPredicted)
            {
                AddOverBlackSpectraPredicted();
            }

            if (showOverWhiteSpectraCorrected)
            {
                AddOverWhiteSpectraCorrected();
            }

            if (showOverBlackSpectraCorrected)
            {
                AddOverBlackSpectraCorrected();
            }


            // + 2) Optical data

            // Linestyles
            if (scientificEngineModel >= ScientificEngineModel.C27)
            {
                flux6DashStyle = DashStyle.Dot;
                flux16DashStyle = DashStyle.Solid;
            }
            else
            {
                flux6DashStyle = DashStyle.Solid;
                flux16DashStyle = DashStyle.Dot;
            }

            if (showTau6)
            {
                AddTau6();
            }

            if (showOmega6)
            {
                AddOmega6();
            }

            // 16-flux series are plotted only for C27 and later, even when their show flags are
            // set.
            if (showTau16 && scientificEngineModel >= ScientificEngineModel.C27)
            {
                AddTau16();
            }

            if (showOmega16 && scientificEngineModel >= ScientificEngineModel.C27)
            {
                AddOmega16();
            }

            if (showK6)
            {
                AddK6();
            }

            if (showS6)
            {
                AddS6();
            }

            if (showK16 && scientificEngineModel >= ScientificEngineModel.C27)
            {
                AddK16();
            }

            if (showS16 && scientificEngineModel >= ScientificEngineModel.C27)
            {
                AddS16();
            }

            // Param is drawn whenever the model is strictly later than C27; no show flag controls
            // it.
            if (scientificEngineModel > ScientificEngineModel.C27)
            {
                AddParam();
            }

            // 3) If we didn't add anything but the user wants to see empty chart
            if (!hasSpectra && showChartEvenWithoutSpectra)
            {
                // Dummy line to show the chart without data
                var pen = new Pen(Color.White, 0);
                pen.DashStyle = DashStyle.Dot;

                // AddSpectrum marks hasSpectra and clears the optical flags, so this dummy
                // switches the layout to the spectrum branch even if optical curves were added.
                AddSpectrum(new double[] { DEFAULT_XMIN, DEFAULT_XMAX }, new double[] { DEFAULT_YMIN, DEFAULT_YMAX }, pen, "Dummy", 0); //Makes the chart look pretty when empty
            }

            // 4) If we didn't add anything but the user wants to see empty chart
            if (!hasKS && !hasOmegaTau && showChartEvenWithoutOpticalData)
            {
                // Dummy line to show the chart without data
                var pen = new Pen(Color.White, 0);
                pen.DashStyle = DashStyle.Dot;

                // This two-point zero array cannot move the extremes, because UpdateMinYValue
                // ignores arrays of two or fewer values and zeros never raise the maximum. AddPlot
                // sets no mode flag, so no axis branch below is chosen because of it.
                AddPlot(new double[] { DEFAULT_XMIN, DEFAULT_XMAX }, new double[2], pen, "Dummy", true); //Makes the chart look pretty when empty
            }

            // 5) Fix if no xmin (default to 380) or xmax (default to 730)
            if (xMin == 0) xMin = DEFAULT_XMIN;
            // Zero counts as unset for either limit.
            if (xMax == 0) xMax = DEFAULT_XMAX;
            // Forces a width of at least 1 on the x range, for example xMin 500 and xMax 500
            // become 500 and 501.
            if (xMax < xMin + 1) xMax = xMin + 1;

            // 6) Update view so that renderer respects axe limits
            if (hasSpectra)
            {
                // Spectrum layout: a fixed percent axis on the left, with no legend because
                // spectrum curves are hidden from it.
                XAxis1.WorldMin = xMin;
                XAxis1.WorldMax = xMax;

                // 7) Ymin and YMax are for both Left and Right axes (They need to be synchonized)
                if (yMinLeft == yMaxLeft)
                {
                    // An unset left range falls back to 0–100 percent.
                    yMinLeft = DEFAULT_YMIN;
                    yMaxLeft = DEFAULT_YMAX;
                }

                // roundIt is false, so the stored limits are used exactly, without rounding
                // outward.
                SetAxis(YAxis1, yMinLeft, yMaxLeft, isReflectance ? "R [%]" : "T [%]", Color.Black, false, null);
                XAxis1.Label = ShowXAxisTitle ? "nm" : "";
                ((NPlot.LinearAxis)XAxis1).LargeTickStep = largeTickStep;

                // Coordinates are turned back on only after the axes are set, matching the note
                // where they were turned off.
                ShowCoordinates = true;
            }
            else if (hasKS)
            {
                // K/S layout: K is on the left axis and S and Param are on the right, with ranges
                // taken from the data unless stored.
                XAxis1.WorldMin = xMin;
                XAxis1.WorldMax = xMax;

                // 7) Ymin and YMax are for both Left and Right axes (They need to be synchonized)
                if (yMinLeft == yMaxLeft)
                {
                    // Unset limits become the gathered extremes; K values spanning 0.2 to 3.5 give
                    // 0.2 and 3.5, which SetAxis then rounds outward.
                    yMinLeft = minYLeftValue;
                    yMaxLeft = maxYLeftValue;
                }

                if (yMinRight == yMaxRight)
                {
                    yMinRight = minYRightValue;
                    yMaxRight = maxYRightValue;
                }

                // The left axis must be set first, because SetAxis reads the sync axis's current
                // WorldMin and WorldMax to match tick counts.
                SetAxis(YAxis1, yMinLeft, yMaxLeft, "K", K_COLOR, true, null);
                SetAxis(YAxis2, yMinRight, yMaxRight, "S", S_COLOR, true, YAxis1);

                XAxis1.Label = "nm";

                ShowCoordinates = true;

                if (showLegend)
                {
                    // A fresh legend is built on each run; z-order 100 keeps it above the curves.
                    Legend = new NPlot.Legend();
                    LegendZOrder = 100;

                    LegendPositioner.SetLegendPosition(Legend, legendPosition);
                }
            }
            else if (hasOmegaTau)
            {
                // Takes the length of the first non-null tau6 slot, even when only Omega is shown,
                // or the default format's count when none exists; the format found for that count
                // bounds the x range.
                var valuesCount = tau6?.FirstOrDefault(v => v != null)?.Length ?? SpectrumFormat.NewDefaultMaxRange.ValuesCount;
                var spectrumFormat = SpectrumFormat.GetSpectrumFormatByValuesCount(valuesCount);
                // Writing through the properties does not redraw, but it permanently narrows the
                // stored xMin/xMax to the format's first and last values.
                XMin = Math.Max(spectrumFormat.FirstValue, XMin);
                XMax = Math.Min(spectrumFormat.LastValue, XMax);

                XAxis1.WorldMin = XMin;
                XAxis1.WorldMax = XMax;

                // 7) Ymin and YMax are for both Left and Right axes (They need to be synchonized)
                if (yMinLeft == yMaxLeft)
                {
                    yMinLeft = minYLeftValue;
                    yMaxLeft = maxYLeftValue;
                }

                if (yMinRight == yMaxRight)
                {
                    yMinRight = minYRightValue;
                    yMaxRight = maxYRightValue;
                }

                // Tau goes on the left axis and Omega on the right, with the right axis adjusted
                // to match the left's tick count.
                SetAxis(YAxis1, yMinLeft, yMaxLeft, "Tau", TAU_COLOR, true, null);
                SetAxis(YAxis2, yMinRight, yMaxRight, "Omega", OMEGA_COLOR, true, YAxis1);

                XAxis1.Label = "nm";

                ShowCoordinates = true;

                if (showLegend)
                {
                    Legend = new NPlot.Legend();
                    LegendZOrder = 100;

                    LegendPositioner.SetLegendPosition(Legend, legendPosition);
                }
            }

            // With nothing drawn, an empty line plot is added so the axes exist and the rainbow
            // axis below has a range to copy.
            if (Inner.Drawables.Count == 0)
            {
                NPlot.LinePlot myPlot = new NPlot.LinePlot();
                Add(myPlot);

                XAxis1.WorldMin = xMin;
                XAxis1.WorldMax = xMax;
            }

            // + 10) Finally: Add rainbow axis to the end
            var rainbowHeight = Height / 25;
            // The rainbow strip height is a 25th of the control height, clamped to 4–8 pixels;
            // heights of 50, 150 and 300 give 4, 6 and 8.
            rainbowHeight = Math.Min(8, rainbowHeight);
            rainbowHeight = Math.Max(4, rainbowHeight);
            // The rainbow replaces the second x axis over the same world range as the first, with
            // its tick text hidden.
            var rainbow = new RainbowAxis(XAxis1.WorldMin, XAxis1.WorldMax, rainbowHeight);
            XAxis2 = rainbow;
            XAxis2.WorldMin = XAxis1.WorldMin;
            XAxis2.WorldMax = XAxis1.WorldMax;
            XAxis2.HideTickText = true;

            var grid = new NPlot.Grid();
            grid.HorizontalGridType = NPlot.Grid.GridType.Coarse;
            // Major grid lines use the minor pen, so every grid line looks alike.
            grid.MajorGridPen = grid.MinorGridPen;
            grid.VerticalGridType = NPlot.Grid.GridType.Coarse;
            // Z-order -1 places the grid behind all curves.
            Add(grid, NPlot.PlotSurface2D.XAxisPosition.Bottom, NPlot.PlotSurface2D.YAxisPosition.Left, -1);

            // Forces a repaint so the rebuilt plot appears at once.
            Refresh();
        }

        /// <summary>
        /// Sets an axis range and label, optionally rounding outward. With a sync axis, it also
        /// gives both axes the same number of round steps so their ticks line up. A null axis is
        /// ignored.
        /// </summary>
        private static void SetAxis(NPlot.Axis axis, double min, double max, string label, Color labelColor, bool roundIt, NPlot.Axis syncAxis)
        {
            if (axis != null)
            {
                if (roundIt)
                {
                    Conversion.RoundUpAndDown(ref min, ref max);
                }


                //Reduce the number of steps to the smallest number that will then agree with the rounding
                if (syncAxis != null)
                {
                    //We will find the steps and the number of steps that we need for
                    //proper sync
                    var range = max - min;
                    // Steps are truncated to whole numbers; if GetRoundValue returned 0.5 for a
                    // range of 1.6, steps would be 3.
                    var step = Conversion.GetRoundValue(range);
                    var steps = (int)(range / step);

                    var syncRange = syncAxis.WorldMax - syncAxis.WorldMin;
                    var syncStep = Conversion.GetRoundValue(syncRange);
                    var syncSteps = (int)(syncRange / syncStep);

                    //Select the bigger number of steps and adjust the other axis in order to match

                    if (steps < syncSteps)
                    {
                        //Then left axis has fewer steps, fix it
                        steps = syncSteps;
                        // Lengthens this axis to match. With min 0, step 0.5 and 3 steps against 5
                        // sync steps, max becomes 5 × 0.5 + 0 = 2.5.
                        max = steps * step + min;
                    }
                    else if (steps > syncSteps)
                    {
                        //Then right axis has fewer steps, fix it

                        syncSteps = steps;
                        // Lengthens the sync axis instead. With a sync range of 0 to 50, a sync
                        // step of 10 and 6 steps here, its max becomes 6 × 10 + 0 = 60.
                        syncAxis.WorldMax = (syncSteps) * syncStep + syncAxis.WorldMin;
                    }
                }

                axis.WorldMin = min;
                axis.WorldMax = max;
                axis.Label = label;
                axis.LabelColor = labelColor;
            }
        }

        /// <summary>
        /// Null means nothing is highlighted, so every spectrum uses the normal pen.
        /// </summary>
        private bool IsSelectedForDisplay(int index) => selectedForDisplay != null && selectedForDisplay.Contains(index);

        /// <summary>
        /// Null means every spectrum counts as selected, so none is lightened.
        /// </summary>
        private bool IsSelectedForCalculation(int index) => selectedForCalculation == null || selectedForCalculation.Contains(index);

        /// <summary>
        /// Measured spectra are solid and predicted spectra dashed (royal blue over white, black
        /// over black); corrected spectra are black dash-dot-dot.
        /// </summary>
        private void AddOverWhiteSpectraMeasured()
        {
            var pen = new Pen(Color.RoyalBlue, LINE_WIDTH);
            pen.DashStyle = DashStyle.Solid;
            AddOverWhiteSpectra(overWhiteSpectraMeasured, pen, "Measured over white");
        }

        private void AddOverBlackSpectraMeasured()
        {
            const float lineWidth = LINE_WIDTH;
            var pen = new Pen(Color.Black, lineWidth);
            pen.DashStyle = DashStyle.Solid;
            AddOverBlackSpectra(overBlackSpectraMeasured, pen, "Measured over black");
        }

        private void AddOverWhiteSpectraPredicted()
        {
            var pen = new Pen(Color.RoyalBlue, LINE_WIDTH);
            pen.DashStyle = DashStyle.Dash;
            AddOverWhiteSpectra(overWhiteSpectraPredicted, pen, "Predicted over white");
        }

        private void AddOverBlackSpectraPredicted()
        {
            const float lineWidth = LINE_WIDTH;
            var pen = new Pen(Color.Black, lineWidth);
            pen.DashStyle = DashStyle.Dash;
            AddOverBlackSpectra(overBlackSpectraPredicted, pen, "Predicted over black");
        }

        private void AddOverWhiteSpectraCorrected()
        {
            var pen = new Pen(Color.Black);
            pen.DashStyle = DashStyle.DashDotDot;
            AddOverWhiteSpectra(overWhiteSpectraCorrected, pen, "Corrected over white");
        }

        private void AddOverBlackSpectraCorrected()
        {
            var pen = new Pen(Color.Black);
            pen.DashStyle = DashStyle.DashDotDot;
            AddOverBlackSpectra(overBlackSpectraCorrected, pen, "Corrected over black");
        }

        /// <summary>
        /// Draws each visible spectrum of the provider. With ShowSelectedOnly, unselected spectra
        /// are skipped and the rest use the normal pen; otherwise selected spectra use a
        /// double-width pen. Spectra excluded from calculation are drawn lighter.
        /// </summary>
        private void AddOverWhiteSpectra(IOverWhiteSpectrum overWhiteSpectra, Pen pen, string label)
        {
            if (overWhiteSpectra != null)
            {
                var myPen = pen;
                // Cloned so widening does not alter the pen used for unselected curves.
                var myPenWide = (Pen)pen.Clone();
                myPenWide.Width = 2 * myPenWide.Width;

                var cnt = overWhiteSpectra.GetSpectrumCount();

                for (var i = 0; i < cnt; i++)
                {
                    if (showSelectedOnly && !IsSelectedForDisplay(i))
                        continue;

                    // Highlighting by width happens only when all spectra are shown; in
                    // selected-only mode every drawn curve is already selected.
                    var curvePen = !showSelectedOnly && IsSelectedForDisplay(i) ? myPenWide : myPen;
                    curvePen = ChangeIfNotSelectedForCalculation(i, curvePen);

                    if (overWhiteSpectra.IsOverWhiteVisible(i))
                    {
                        // Over-white curves get z-order 20, higher than the over-black curves' 10.
                        AddSpectrum(overWhiteSpectra.GetOverWhiteSpectrumX(i), overWhiteSpectra.GetOverWhiteSpectrumY(i), curvePen, label, 20);
                    }
                }
            }
        }

        /// <summary>
        /// Lightens by cloning, so the shared pen passed in is left unchanged for other spectra.
        /// </summary>
        private Pen ChangeIfNotSelectedForCalculation(int i, Pen myPen)
        {
            if (!IsSelectedForCalculation(i))
            {
                myPen = (Pen)myPen.Clone();
                myPen.Color = MakeLightColor(myPen.Color);
            }
            return myPen;
        }

        /// <summary>
        /// Same selection and pen rules as the over-white version, using the over-black visibility
        /// and data accessors and z-order 10.
        /// </summary>
        private void AddOverBlackSpectra(IOverBlackSpectrum overBlackSpectra, Pen pen, string label)
        {
            if (overBlackSpectra != null)
            {
                var myPen = pen;
                var myPenWide = (Pen)pen.Clone();
                myPenWide.Width = 2 * myPenWide.Width;

                var cnt = overBlackSpectra.GetSpectrumCount();

                for (var i = 0; i < cnt; i++)
                {
                    if (showSelectedOnly && !IsSelectedForDisplay(i))
                        continue;

                    var curvePen = !showSelectedOnly && IsSelectedForDisplay(i) ? myPenWide : myPen;
                    curvePen = ChangeIfNotSelectedForCalculation(i, curvePen);

                    if (overBlackSpectra.IsOverBlackVisible(i))
                    {
                        AddSpectrum(overBlackSpectra.GetOverBlackSpectrumX(i), overBlackSpectra.GetOverBlackSpectrumY(i), curvePen, label, 10);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the larger of maxYValue and the finite values, ignoring leading points that jump
        /// above 1.5 times the first kept point. With 31 values starting 90, 40, 30, two are
        /// screened against 45: 90 is ignored and 40 is kept.
        /// </summary>
        private static double UpdateMaxYValue(double[] values, double maxYValue)
        {
            if (values != null)
            {
                int numToIgnore = 2;

                // Fewer than 30 values screen one leading point, 30 to 32 screen two, and more
                // than 32 screen four.
                if (values.Length < 30)
                    numToIgnore = 1;
                else if (values.Length > 32)
                    numToIgnore = 4;
                // Arrays no longer than the screened count are ignored entirely, since
                // values[numToIgnore] would not exist.
                if (values.Length > numToIgnore)
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (i < numToIgnore && values[i] > 1.5 * values[numToIgnore])
                            continue;

                        if (!double.IsInfinity(values[i]))
                        {
                            if (values[i] > maxYValue)
                                maxYValue = values[i];
                        }
                    }
                }
            }
            return maxYValue;
        }

        /// <summary>
        /// Lowers minYValue to the smallest value; null arrays and arrays of two or fewer values
        /// are ignored.
        /// </summary>
        private static double UpdateMinYValue(double[] values, double minYValue)
        {
            if (values != null && values.Length > 2)
            {
                foreach (var value in values)
                {
                    if (value < minYValue)
                        minYValue = value;
                }
            }
            return minYValue;
        }


        /// <summary>
        /// Plots each non-null slot whose colorant/white/black flag is set, giving the legend label
        /// only to the first slot drawn so each quantity appears once. It returns whether anything
        /// was drawn, and it needs stdDevValues to have at least as many slots as are read.
        /// </summary>
        private bool AddCurve(double[][] values, double[][] stdDevValues, Pen pen, string legendEntry, bool onRightAxis)
        {
            bool[] toShow = { showColorant, showWhite, showBlack };
            bool firstIteration = false;
            if (values != null)
                for (int i = 0; i < 3; i++)
                {
                    if (values[i] == null || !toShow[i])
                        continue;
                    // The flag name reads inverted: it is true once a slot has been drawn, and
                    // from then on a null label keeps later slots out of the legend.
                    AddPlot(XData, values[i], pen, firstIteration ? null : legendEntry, onRightAxis);
                    firstIteration = true;
                    // Error sticks are added only for slots that have a deviation array, and only
                    // when ShowStdev is set.
                    if (stdDevValues[i] != null && showStdev)
                        AddStdev(XData, values[i], stdDevValues[i], pen, onRightAxis);
                }
            return firstIteration;
        }


        /// <summary>
        /// Draws every entry whose length equals XData's, with one legend label for the first, and
        /// returns whether anything was drawn; null entries are skipped before XData is touched.
        /// </summary>
        private bool AddCurve(IEnumerable<double[]> values, Pen pen, string legendEntry, bool onRightAxis)
        {
            bool firstIteration = false;
            foreach (var value in values)
            {
                if (value == null || XData.Length != value.Length)
                    continue;
                AddPlot(XData, value, pen, firstIteration ? null : legendEntry, onRightAxis);
                firstIteration = true;
            }

            return firstIteration;
        }

        /// <summary>
        /// The Omega and S helpers plot on the right axis and the Tau and K helpers on the left.
        /// Each sets the layout flags only when AddCurve reports at least one drawn slot.
        /// </summary>
        private void AddOmega6()
        {
            var pen = new Pen(OMEGA_COLOR, LINE_WIDTH);

            pen.DashStyle = flux6DashStyle;

            if (AddCurve(omega6, stdevOmega6, pen, "Omega (6-flux)", true))
            {
                hasSpectra = false;
                hasKS = false;
                hasOmegaTau = true;
            }
        }

        private void AddTau6()
        {
            var pen = new Pen(TAU_COLOR, LINE_WIDTH);

            pen.DashStyle = flux6DashStyle;

            if (AddCurve(tau6, stdevTau6, pen, "Tau (6-flux)", false))
            {
                hasSpectra = false;
                hasKS = false;
                hasOmegaTau = true;
            }
        }

        private void AddOmega16()
        {
            var pen = new Pen(OMEGA_COLOR, LINE_WIDTH);

            pen.DashStyle = flux16DashStyle;

            if (AddCurve(omega16, stdevOmega16, pen, "Omega (16-flux)", true))
            {
                hasSpectra = false;
                hasKS = false;
                hasOmegaTau = true;
            }
        }

        private void AddTau16()
        {
            var pen = new Pen(TAU_COLOR, LINE_WIDTH);

            pen.DashStyle = flux16DashStyle;

            if (AddCurve(tau16, stdevTau16, pen, "Tau (16-flux)", false))
            {
                hasSpectra = false;
                hasKS = false;
                hasOmegaTau = true;
            }
        }

        private void AddK6()
        {
            var pen = new Pen(K_COLOR, LINE_WIDTH);

            pen.DashStyle = flux6DashStyle;

            if (AddCurve(k6, stdevK6, pen, "K (6-flux)", false))
            {
                hasSpectra = false;
                hasOmegaTau = false;
                hasKS = true;
            }
        }

        private void AddS6()
        {
            var pen = new Pen(S_COLOR, LINE_WIDTH);

            pen.DashStyle = flux6DashStyle;

            if (AddCurve(s6, stdevS6, pen, "S (6-flux)", true))
            {
                hasSpectra = false;
                hasOmegaTau = false;
                hasKS = true;
            }
        }

        private void AddK16()
        {
            var pen = new Pen(K_COLOR, LINE_WIDTH);

            pen.DashStyle = flux16DashStyle;

            if (AddCurve(k16, stdevK16, pen, "K (16-flux)", false))
            {
                hasSpectra = false;
                hasOmegaTau = false;
                hasKS = true;
            }
        }

        private void AddS16()
        {
            var pen = new Pen(S_COLOR, LINE_WIDTH);

            pen.DashStyle = flux16DashStyle;

            if (AddCurve(s16, stdevS16, pen, "S (16-flux)", true))
            {
                hasSpectra = false;
                hasOmegaTau = false;
                hasKS = true;
            }
        }

        /// <summary>
        /// Param sets the K/S flags, so drawing it moves the layout into the K/S branch with Param
        /// on the right axis in the 16-flux style.
        /// </summary>
        private void AddParam()
        {
            var pen = new Pen(PARAM_COLOR, LINE_WIDTH);

            pen.DashStyle = flux16DashStyle;

            if (AddCurve(param, pen, "Param", true))
            {
                hasSpectra = false;
                hasOmegaTau = false;
                hasKS = true;
            }
        }

        /// <summary>
        /// Folds y into the extremes of the chosen axis before adding the line; NPlot's LinePlot
        /// takes the ordinate data first and the abscissa second.
        /// </summary>
        private void AddPlot(double[] x, double[] y, Pen pen, string label, bool onRightAxis)
        {
            if (onRightAxis)
            {
                minYRightValue = UpdateMinYValue(y, minYRightValue);
                maxYRightValue = UpdateMaxYValue(y, maxYRightValue);
            }
            else
            {
                minYLeftValue = UpdateMinYValue(y, minYLeftValue);
                maxYLeftValue = UpdateMaxYValue(y, maxYLeftValue);
            }

            NPlot.LinePlot plot = new NPlot.LinePlot(y, x);
            plot.Pen = pen;
            plot.Label = label;
            // Null labels from later slots and the "Dummy" label are kept out of the legend.
            plot.ShowInLegend = (label != null && label != "Dummy");

            Add(plot, NPlot.PlotSurface2D.XAxisPosition.Bottom, onRightAxis ? NPlot.PlotSurface2D.YAxisPosition.Right : NPlot.PlotSurface2D.YAxisPosition.Left);
        }

        /// <summary>
        /// Draws vertical sticks from y minus to y plus the deviation, with the lower end clamped
        /// at 0. Nothing is drawn when the deviations sum to zero, to a negative value, or to NaN.
        /// </summary>
        private void AddStdev(double[] x, double[] y, double[] stddev, Pen pen, bool onRightAxis)
        {
            double sumStddev = 0;
            var high = new double[y.Length];
            var low = new double[y.Length];
            for (int i = 0; i < y.Length; i++)
            {
                high[i] = y[i] + stddev[i];
                low[i] = Math.Max(0, y[i] - stddev[i]);
                stddev[i] = Math.Min(stddev[i], 1000 + 10 * y[i]); //Make the small values visible to a certain degree
                sumStddev += stddev[i];
            }
            // The negated comparison also rejects NaN, which a plain comparison with zero would
            // let through.
            if (!(sumStddev > 0))
                return;

            if (onRightAxis)
            {
                minYRightValue = UpdateMinYValue(low, minYRightValue);
                maxYRightValue = UpdateMaxYValue(high, maxYRightValue);
            }
            else
            {
                minYLeftValue = UpdateMinYValue(low, minYLeftValue);
                maxYLeftValue = UpdateMaxYValue(high, maxYLeftValue);
            }

            var candlePlot = new NPlot.CandlePlot();
            candlePlot.Style = NPlot.CandlePlot.Styles.Stick;
            candlePlot.ShowInLegend = false;
            candlePlot.Centered = false;
            candlePlot.AbscissaData = x;
            var lightColor = MakeLightColor(pen.Color);
            candlePlot.Color = lightColor;
            candlePlot.StickWidth = 6;
            // Open and low share the lower bound and close and high the upper, so each stick spans
            // exactly from low to high.
            candlePlot.OpenData = low;
            candlePlot.CloseData = high;
            candlePlot.LowData = low;
            candlePlot.HighData = high;
            Add(candlePlot, NPlot.PlotSurface2D.XAxisPosition.Bottom, onRightAxis ? NPlot.PlotSurface2D.YAxisPosition.Right : NPlot.PlotSurface2D.YAxisPosition.Left);
        }

        /// <summary>
        /// Blends one third of the color with two thirds of the control's back color and returns it
        /// opaque; red on a white background gives (255, 170, 170).
        /// </summary>
        private Color MakeLightColor(Color darkColor) => Color.FromArgb((darkColor.R + 2 * BackColor.R) / 3, (darkColor.G + 2 * BackColor.G) / 3, (darkColor.B + 2 * BackColor.B) / 3);

        /// <summary>
        /// Scales fractional values to percent, feeds the left-axis extremes, and adds a line kept
        /// out of the legend at the given z-order. It then marks the spectrum layout.
        /// </summary>
        private void AddSpectrum(double[] x, double[] y, Pen pen, string label, int zOrder)
        {
            // 3) Scale values to percent (0-100)
            for (var i = 0; i < y.Length; i++)
            {
                // A value of 0.45 becomes 45 on the percent axis.
                y[i] *= DEFAULT_YMAX;
            }

            // 4) Count max with current settings
            minYLeftValue = UpdateMinYValue(y, minYLeftValue);
            maxYLeftValue = UpdateMaxYValue(y, maxYLeftValue);

            // 5) Create curve
            var plot = new NPlot.LinePlot(y, x);
            plot.Pen = pen;
            plot.Label = label;
            plot.ShowInLegend = false;

            // 6) Add data to chart
            Add(plot, zOrder);

            // 7) Show "nm", "R %" axis
            hasSpectra = true;
            // Clearing the optical flags makes any spectrum added after optical curves switch the
            // layout back to spectra.
            hasKS = false;
            hasOmegaTau = false;
        }

        /// <summary>
        /// Pairs with EndInit; every UpdateView call in between returns immediately.
        /// </summary>
        public void BeginInit()
        {
            inInit = true;
        }

        /// <summary>
        /// Runs the single redraw that was held back during initialization.
        /// </summary>
        public void EndInit()
        {
            inInit = false;
            UpdateView();
        }

        /// <summary>
        /// Interactions exist only for a modifier-held gesture; removing them and nulling the
        /// fields lets the next Shift or Ctrl press add fresh ones.
        /// </summary>
        private void ClearAllInteractions()
        {
            RemoveInteraction(horizontalDrag);
            horizontalDrag = null;

            RemoveInteraction(verticalDrag);
            verticalDrag = null;

            RemoveInteraction(rubberBandSelection);
            rubberBandSelection = null;
        }

        /// <summary>
        /// Home drops any active interaction and redraws from the stored limits; it does not reset
        /// those limits.
        /// </summary>
        private void plotSurface2D1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Home)
            {
                ClearAllInteractions();
                UpdateView();
            }
        }

        /// <summary>
        /// Copies the live axis ranges into the stored limits so the next UpdateView keeps the
        /// user's drag or zoom, then notifies listeners.
        /// </summary>
        private void plotSurface2D1_MouseUp(object sender, MouseEventArgs e)
        {
            ClearAllInteractions();

            // 1) X 
            if (XAxis1 != null)
            {
                xMin = XAxis1.WorldMin;
                xMax = XAxis1.WorldMax;
            }

            // 2) Left 
            if (YAxis1 != null)
            {
                yMinLeft = YAxis1.WorldMin;
                yMaxLeft = YAxis1.WorldMax;
            }

            // 3) Right 
            if (YAxis2 != null)
            {
                yMinRight = YAxis2.WorldMin;
                yMaxRight = YAxis2.WorldMax;
            }

            // Raised after the stored limits are updated, so handlers can read them through the
            // XMin and YMin/YMax properties.
            FireViewChanged();
        }

        private NPlot.Windows.PlotSurface2D.Interactions.HorizontalDrag horizontalDrag;
        private NPlot.Windows.PlotSurface2D.Interactions.VerticalDrag verticalDrag;
        private NPlot.Windows.PlotSurface2D.Interactions.RubberBandSelection rubberBandSelection;

        /// <summary>
        /// Shift adds horizontal and vertical drag, and Ctrl adds rubber-band selection; holding
        /// both adds all three. Each interaction is created only if it is not already present.
        /// </summary>
        private void plotSurface2D1_MouseDown(object sender, MouseEventArgs e)
        {
            if ((ModifierKeys & (Keys.Shift/*VK_SHIFT*/)) == Keys.Shift)
            {
                Select();
                Focus();

                if (horizontalDrag == null)
                {
                    horizontalDrag = new NPlot.Windows.PlotSurface2D.Interactions.HorizontalDrag();
                    AddInteraction(horizontalDrag);
                }

                if (verticalDrag == null)
                {
                    verticalDrag = new NPlot.Windows.PlotSurface2D.Interactions.VerticalDrag();
                    AddInteraction(verticalDrag);
                }

                // Passes the press on so the interaction that was just added sees the start of the
                // gesture.
                DoMouseDown(e);
            }

            if ((ModifierKeys & (Keys.Control/*VK_CONTROL*/)) == Keys.Control)
            {
                Select();
                Focus();

                if (rubberBandSelection == null)
                {
                    rubberBandSelection = new NPlot.Windows.PlotSurface2D.Interactions.RubberBandSelection();
                    AddInteraction(rubberBandSelection);
                }

                DoMouseDown(e);
            }
        }

        /// <summary>
        /// Shift plus double-click saves the current chart as a PNG; a plain double-click restores
        /// the default view.
        /// </summary>
        private void SpectrumChart_DoubleClick(object sender, EventArgs e)
        {
            if ((ModifierKeys & (Keys.Shift/*VK_SHIFT*/)) == Keys.Shift)
            {
                PNGSaver.AskForNameAndSave(GetImage());
                return;
            }

            AutoScale();
        }

        /// <summary>
        /// Resets x to 380–730. The left axis becomes 0–100 when spectra are shown and equal zeros
        /// otherwise, which makes UpdateView take the range from the data. The right axis is reset
        /// the same way when it exists.
        /// </summary>
        public void AutoScale()
        {
            ClearAllInteractions();

            xMin = DEFAULT_XMIN;
            xMax = DEFAULT_XMAX;

            if (hasSpectra)
            {
                yMinLeft = DEFAULT_YMIN;
                yMaxLeft = DEFAULT_YMAX;
            }
            else
            {
                yMinLeft = DEFAULT_YMIN_KS;
                yMaxLeft = DEFAULT_YMAX_KS;
            }

            if (YAxis2 != null)
            {
                yMinRight = DEFAULT_YMIN_KS;
                yMaxRight = DEFAULT_YMAX_KS;
            }

            // Fired before the redraw, so listeners see the reset stored limits while the old axes
            // are still on screen.
            FireViewChanged();

            UpdateView();
        }

        /// <summary>
        /// Raised after mouse gestures and AutoScale, synchronously on the calling thread.
        /// </summary>
        [Category("SpectrumChart")]
        public event EventHandler ViewChanged;
        private void FireViewChanged()
        {
            if (ViewChanged != null)
            {
                ViewChanged(this, new EventArgs());
            }
        }
    }
}
