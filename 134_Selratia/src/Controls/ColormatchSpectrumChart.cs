/*
 * Draws the spectra of up to four samples (target, substrate, predicted, physical) in an NPlot
 * surface, each measured over white and over black, and offers eight check boxes to choose which
 * curves appear. Each sample setter calls UpdateView, which rebuilds the whole plot, shows a check
 * box only when its curve has data, sets the axis ranges and writes the current ranges and check
 * states back to the user settings. The axis ranges live in the xMin/xMax/yMin/yMax fields. They
 * are loaded from settings in the constructor and changed by the spin edits, Shift-drag, Ctrl
 * rubber-band zoom, and the Home key or double-click reset. The supressUpdate and inInit flags
 * keep UpdateView from running while controls are being filled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.UI.Charts;

using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Domain.Localization;
using Selratia.Localization.Abstractions;

using C5.Windows.Utils;
using NPlot;
using NPlot.Windows;
using PlotSurface2D = NPlot.Windows.PlotSurface2D;
using NPlotGrid = NPlot.Grid;

namespace Selratia.Controls
{
    /// <summary>
    /// Implements ISupportInitialize so that a designer or container can hold back redraws between
    /// BeginInit and EndInit, and IRepaintable so that the plot can be drawn onto an external
    /// Graphics.
    /// </summary>
    public class ColormatchSpectrumChart : Selratia.Controls.UI.DetachableUserControl, System.ComponentModel.ISupportInitialize, Selratia.Print.IRepaintable
    {
        #region Init

        public static string VssId = "$Id$";

        /// <summary>
        /// While true, UpdateView and the four spin-edit handlers return at once; it is raised
        /// while controls are filled programmatically so that each assignment does not trigger a
        /// redraw or overwrite the range fields.
        /// </summary>
        private bool supressUpdate;

        /// <summary>
        /// Range restored by the Home key and double-click: 380 to 730 on the x axis, labelled nm,
        /// and 0 to 100 on the y axis. DefaultYmax also scales the measured fractions to percent in
        /// CreateLinePlot.
        /// </summary>
        private const double DefaultXmin = 380;
        private const double DefaultXmax = 730;
        private const double DefaultYmin = 0;
        private const double DefaultYmax = 100;

        /// <summary>
        /// Current axis ranges used by UpdateView when auto zoom is off; they are persisted to the
        /// user settings on every redraw.
        /// </summary>
        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;

        private const int LineWidth = 1;
        
        /// <summary>
        /// One pen per sample kind and backing. Each pair shares a colour; the over-white curve is
        /// solid and the over-black curve is dotted, so the legend tells the two apart by dash
        /// style only.
        /// </summary>
        readonly Pen substrateWhitePen;
        readonly Pen substrateBlackPen;
        readonly Pen predictedOverWhitePen;
        readonly Pen predictedOverBlackPen;
        readonly Pen physicalSampleOverWhitePen;
        readonly Pen physicalSampleOverBlackPen;
        readonly Pen standardOverWhitePen;
        readonly Pen standardOverBlackPen;

        /// <summary>
        /// Builds the pens, then restores ranges and check states from the
        /// "ColormatchSpectrumChart" settings entry with redraws suppressed.
        /// </summary>
        public ColormatchSpectrumChart()
        {             
            InitializeComponent();
            DevExpressHelperWin.SetImagesFromSkin(checkEditExpand);

            Color predictedColor = Color.RoyalBlue;
            Color physicalColor = Color.SeaGreen;
            Color standardColor = Color.Black;
            Color substrateColor = Color.DarkGray;

            substrateWhitePen = new Pen(substrateColor, LineWidth);
            substrateWhitePen.DashStyle = DashStyle.Solid;
            substrateBlackPen = new Pen(substrateColor, LineWidth);
            substrateBlackPen.DashStyle = DashStyle.Dot;

            predictedOverWhitePen = new Pen(predictedColor, LineWidth);
            predictedOverWhitePen.DashStyle = DashStyle.Solid;
            predictedOverBlackPen = new Pen(predictedColor, LineWidth);
            predictedOverBlackPen.DashStyle = DashStyle.Dot;

            physicalSampleOverWhitePen = new Pen(physicalColor, LineWidth);
            physicalSampleOverWhitePen.DashStyle = DashStyle.Solid;
            physicalSampleOverBlackPen = new Pen(physicalColor, LineWidth);
            physicalSampleOverBlackPen.DashStyle = DashStyle.Dot;

            standardOverWhitePen = new Pen(standardColor, LineWidth);
            standardOverWhitePen.DashStyle = DashStyle.Solid;
            standardOverBlackPen = new Pen(standardColor, LineWidth);
            standardOverBlackPen.DashStyle = DashStyle.Dot;
            
            // Setting the Checked values below can raise their CheckedChanged handlers. With this
            // flag set, the UpdateView calls they make return at once, but checkEditAutoZoom's
            // handler still copies its state into AutoZoomOrdinal and hides or shows the y spin
            // edits.
            supressUpdate = true;

            // get user settings
            UserSettings.CMSpectrumChartConfig cmSpectrumChartConfig = UserSettings.Instance.GetCMSpectrumChartConfig("ColormatchSpectrumChart");

            xMin = cmSpectrumChartConfig.CMSpectrum_Xmin;
            xMax = cmSpectrumChartConfig.CMSpectrum_Xmax;
            yMin = cmSpectrumChartConfig.CMSpectrum_Ymin;
            yMax = cmSpectrumChartConfig.CMSpectrum_Ymax;

            checkBoxSubstrateWhite.Checked = cmSpectrumChartConfig.CMSpectrum_ShowSubstrateWhite;
            checkBoxSubstrateBlack.Checked = cmSpectrumChartConfig.CMSpectrum_ShowSubstrateBlack;
            checkBoxPredictedOverWhite.Checked = cmSpectrumChartConfig.CMSpectrum_ShowPredictedOverWhite;
            checkBoxPredictedOverBlack.Checked = cmSpectrumChartConfig.CMSpectrum_ShowPredictedOverBlack;
            checkBoxStdOverWhite.Checked = cmSpectrumChartConfig.CMSpectrum_ShowStandardOverWhite;
            checkBoxStdOverBlack.Checked = cmSpectrumChartConfig.CMSpectrum_ShowStandardOverBlack;
            checkBoxSampleOverWhite.Checked = cmSpectrumChartConfig.CMSpectrum_ShowPhysicalOverWhite;
            checkBoxSampleOverBlack.Checked = cmSpectrumChartConfig.CMSpectrum_ShowPhysicalOverBlack;
            checkBoxShowBG.Checked = cmSpectrumChartConfig.CMSpectrum_ShowBackground;
            checkEditExpand.Checked = cmSpectrumChartConfig.CMSpectrum_IsExpanded;
            checkBoxShowLegend.Checked = cmSpectrumChartConfig.CMSpectrum_ShowLegend;
            checkEditAutoZoom.Checked = cmSpectrumChartConfig.CMSpectrum_AutoZoom;
            // The legend position is kept as an int in the settings but as a string in the combo
            // box; UpdateView parses it back with int.Parse.
            comboBoxEditLegendPosition.EditValue = cmSpectrumChartConfig.CMSpectrum_LegendPosition.ToString(CultureInfo.InvariantCulture);

            // Pushes the loaded ranges into the spin edits; UpdateMinMaxValues keeps supressUpdate
            // true because it restores the value it found.
            UpdateMinMaxValues();
            supressUpdate = false;
        }
        #endregion //Init

        #region Properties
        /// <summary>
        /// Each sample setter stores the sample and redraws at once. Assigning several samples in a
        /// row therefore redraws once per assignment.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISample Target
        {
            set
            {
                target = value;
                UpdateView();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISample Physical
        {
            set
            {
                physical = value;
                UpdateView();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISample Substrate
        {
            set
            {
                substrate = value;
                UpdateView();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISample Predicted
        {
            set
            {
                predicted = value;
                UpdateView();
            }
        }

        /// <summary>
        /// Takes all samples from a result sequence in one step with a single redraw. A null
        /// sequence, or one without a physical sample, empties the chart through Clear.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IResultSequence ResultSequence
        {
            set
            {
                if (value != null && value.HasPhysicalSample)
                {
                    plotSurface2D1.Clear();
                    target = value.DependentStandard;
                    // The substrate is the target's own substrate, so a null dependent standard
                    // leaves both target and substrate null.
                    substrate = target?.Substrate;
                    physical = value.PhysicalSample;
                    predicted = value.PredictedSample;
                    UpdateView();
                }
                else
                {
                    Clear();
                }
            }
        }

        private ISample target;
        private ISample substrate;
        private ISample physical;
        private ISample predicted;

        /// <summary>
        /// Initialization flag. True = the control is being initialized.
        /// </summary>
        private bool inInit;

        /// <summary>
        /// Only chooses which legend texts UpdateView uses for the target curves; setting it does
        /// not redraw.
        /// </summary>
        private bool targetIsStandard;

        [DefaultValue(false)]
        public  bool TargetIsStandard
        {
            [DebuggerStepThrough]
            get { return targetIsStandard; }
            [DebuggerStepThrough]
            set { targetIsStandard = value; }
        }

        /// <summary>
        /// Assigns through the public setters, so this causes four redraws, the last with the
        /// substrate set.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RecipeSequenceImpl RecipeSequence
        {
            set
            {
                Target = value.TargetSample;
                Physical = value.PhysicalSample;
                Predicted = value.PredictedSample;
                Substrate = value.TargetBacking;
            }
        }

        #endregion //Properties


        #region Methods

        #region Public methods


        public Bitmap GetImage()
        {
            return GetImage(Width, Height);
        }

        /// <summary>
        /// Renders the current plot onto a new white bitmap that the caller owns. The drawing
        /// rectangle is one pixel smaller than the bitmap in each direction, e.g. 0,0 to 399,299
        /// for a 400x300 image.
        /// </summary>
        public Bitmap GetImage(int width, int height)
        {
            Bitmap img = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(img);
            g.Clear(Color.White);
            plotSurface2D1.Draw(g, new Rectangle(0, 0, img.Width - 1, img.Height - 1));
            return img;
        }

        /// <summary>
        /// Only resets the range fields; the spin edits and the plot are not touched until the next
        /// UpdateView.
        /// </summary>
        public void SetValuesToDefault()
        {
            yMin = 0;
            yMax = DefaultYmax;
            xMin = DefaultXmin;
            xMax = DefaultXmax;
        }

        /// <summary>
        /// Drops all four samples and redraws. CreateLinePlot then returns false for every curve,
        /// so all eight check boxes are hidden.
        /// </summary>
        public void Clear()
        {
            target = null;
            physical = null;
            substrate = null;
            predicted = null;
            UpdateView();
        }
        #endregion //Public methods

        #region Private methods
        /// <summary>
        /// Rebuilds the plot from the current samples, check boxes and range fields, and saves the
        /// settings. It is called by every setter and handler in this class, so it must stay
        /// idempotent: the lists and the plot surface are cleared first each time.
        /// </summary>
        public void UpdateView()
        {
            // Skipped during constructor setup, in the designer, and between BeginInit and
            // EndInit; EndInit and the Load handler catch up afterwards.
            if (supressUpdate || DesignMode || inInit)
            {
                return;
            }

            // The expand check box shows the option panel at 90 pixels or collapses it to zero
            // height.
            panelLegend.Height = (checkEditExpand.Checked ? 90 : 0);

            plotSurface2D1.Clear();

            // Both grid directions use the minor pen for major lines, so all grid lines look
            // alike. Z-order -1 puts the grid behind the curves.
            Grid grd = new Grid();
            grd.HorizontalGridType = Grid.GridType.Coarse;
            grd.MajorGridPen = grd.MinorGridPen;
            grd.VerticalGridType = Grid.GridType.Coarse;
            plotSurface2D1.Add(grd, NPlot.PlotSurface2D.XAxisPosition.Bottom, NPlot.PlotSurface2D.YAxisPosition.Left, -1);
            
            double maxEs = double.MinValue;
            double minEs = double.MaxValue;

            // Both collections are rebuilt on every pass; without clearing them, old curves would
            // be drawn again and legend labels would be suppressed as duplicates.
            lpList.Clear();
            alreadyInLegend.Clear();

            // A sample that no longer exists in its data set is dropped from the field itself, not
            // just skipped, so later redraws and IsReflectance treat it as absent.
            substrate = substrate != null && substrate.ExistsInDataSet ? substrate : null;
            predicted = predicted != null && predicted.ExistsInDataSet ? predicted : null;
            physical = physical != null && physical.ExistsInDataSet ? physical : null;
            target = target != null && target.ExistsInDataSet ? target : null;

            // Each check box is visible when its sample has any spectrum for that backing, even if
            // the box is unchecked. The curve itself is added to lpList only when the box is
            // checked.
            Literals lits = Literals.Instance;
            checkBoxSubstrateWhite.Visible = CreateLinePlot(substrate, lits.GetLiteral("SUBSTRATE_WHITE"), substrateWhitePen, true, checkBoxSubstrateWhite.Checked);
            checkBoxSubstrateBlack.Visible = CreateLinePlot(substrate, lits.GetLiteral("SUBSTRATE_BLACK"), substrateBlackPen, false, checkBoxSubstrateBlack.Checked);
            checkBoxPredictedOverWhite.Visible = CreateLinePlot(predicted, lits.GetLiteral("PREDICTED_OVER_WHITE"), predictedOverWhitePen, true, checkBoxPredictedOverWhite.Checked);
            checkBoxPredictedOverBlack.Visible = CreateLinePlot(predicted, lits.GetLiteral("PREDICTED_OVER_BLACK"), predictedOverBlackPen, false, checkBoxPredictedOverBlack.Checked);
            checkBoxSampleOverWhite.Visible = CreateLinePlot(physical, lits.GetLiteral("SAMPLE_OVER_WHITE"), physicalSampleOverWhitePen, true, checkBoxSampleOverWhite.Checked);
            checkBoxSampleOverBlack.Visible = CreateLinePlot(physical, lits.GetLiteral("SAMPLE_OVER_BLACK"), physicalSampleOverBlackPen, false, checkBoxSampleOverBlack.Checked);
            // A standard target uses the formatted "over white/black" texts with the customised
            // standard name. Otherwise the target literals are used and labelStandard is
            // relabelled.
            if (targetIsStandard)
            {
                checkBoxStdOverWhite.Visible = CreateLinePlot(target, String.Format(LiteralsResx.Z0OverWhite, CustomizedLiterals.Standard), standardOverWhitePen, true, checkBoxStdOverWhite.Checked);
                checkBoxStdOverBlack.Visible = CreateLinePlot(target, String.Format(LiteralsResx.Z0OverBlack, CustomizedLiterals.Standard), standardOverBlackPen, false, checkBoxStdOverBlack.Checked);
            }
            else
            {
                labelStandard.Text = lits.GetLiteral("TARGET");
                checkBoxStdOverWhite.Visible = CreateLinePlot(target, lits.GetLiteral("TARGET_OVER_WHITE"), standardOverWhitePen, true, checkBoxStdOverWhite.Checked);
                checkBoxStdOverBlack.Visible = CreateLinePlot(target, lits.GetLiteral("TARGET_OVER_BLACK"), standardOverBlackPen, false, checkBoxStdOverBlack.Checked);
            }

            // Finds the lowest and highest percent value over all added curves for auto zoom, and
            // adds each curve to the bottom and left axes.
            foreach (LinePlot lp in lpList)
            {
                if (lp.OrdinateData is double[] es)
                {
                    foreach (double e in es)
                    {
                        if (e > maxEs)
                        {
                            maxEs = e;
                        }
                        if (e < minEs)
                        {
                            minEs = e;
                        }
                    }
                }
                plotSurface2D1.Add(lp, NPlot.PlotSurface2D.XAxisPosition.Bottom, NPlot.PlotSurface2D.YAxisPosition.Left);
            }

            // Pads by 5 and clamps to 0..100. For example, data spanning 12 to 87 gives a y range
            // of 7 to 92; data spanning 2 to 98 gives 0 to 100.
            maxEs = Math.Min(DefaultYmax,maxEs + 5);
            minEs = Math.Max(0,minEs - 5);

            if (lpList.Count == 0)
            {
                // we must add something to the plot anyway, so that the axes are drawn
                plotSurface2D1.Add(new LinePlot());
            }
            // The y axis bounds are set after the plots are added, because the surface's axes are
            // only valid once something has been added to it.
            LinearAxis y1 = (LinearAxis)plotSurface2D1.YAxis1;
            // Auto zoom is applied only when there is at least one curve. Otherwise maxEs and
            // minEs still hold their initial extremes, and the stored yMin/yMax are used instead.
            if (AutoZoomOrdinal && lpList.Count > 0)
            {
                y1.WorldMax = maxEs;
                y1.WorldMin = minEs;
            }
            else
            {
                y1.WorldMax = yMax;
                y1.WorldMin = yMin;
            }
            plotSurface2D1.XAxis1.WorldMax = xMax;
            plotSurface2D1.XAxis1.WorldMin = xMin;
            plotSurface2D1.XAxis1.Label = "nm";
            // The unit label depends on the target's first spectrum measurement; see
            // IsReflectance.
            plotSurface2D1.YAxis1.Label = IsReflectance() ? "R [%]" : "T [%]";
            plotSurface2D1.ShowCoordinates = true;
            // The optional background is a colour gradient over the visible wavelength range. The
            // top axis is a rainbow strip over the same range with its tick text hidden.
            plotSurface2D1.PlotBackBrush = checkBoxShowBG.Checked ? new TrueColorLinearBrush(xMin, xMax) : null;
            plotSurface2D1.XAxis2 = new RainbowAxis(xMin, xMax);
            plotSurface2D1.XAxis2.WorldMax = xMax;
            plotSurface2D1.XAxis2.WorldMin = xMin;
            plotSurface2D1.XAxis2.HideTickText = true;

            // The position is an index taken from the combo box text and handed to
            // LegendPositioner.
            if (checkBoxShowLegend.Checked && lpList.Count > 0) //the legend gets added only if something is to be shown in it
            {
                plotSurface2D1.Legend = new Legend();
                LegendPositioner.SetLegendPosition(plotSurface2D1.Legend, int.Parse((string)comboBoxEditLegendPosition.EditValue));
            }

            //save config
            UserSettings.CMSpectrumChartConfig cmSpectrumChartConfig = UserSettings.Instance.GetCMSpectrumChartConfig("ColormatchSpectrumChart");

            // Every redraw writes the ranges and all check states back to the shared settings
            // object, so the constructor restores the last view on the next load.
            cmSpectrumChartConfig.CMSpectrum_Xmin = xMin;
            cmSpectrumChartConfig.CMSpectrum_Xmax = xMax;
            cmSpectrumChartConfig.CMSpectrum_Ymin = yMin;
            cmSpectrumChartConfig.CMSpectrum_Ymax = yMax;

            cmSpectrumChartConfig.CMSpectrum_ShowSubstrateWhite = checkBoxSubstrateWhite.Checked;
            cmSpectrumChartConfig.CMSpectrum_ShowSubstrateBlack = checkBoxSubstrateBlack.Checked;
            cmSpectrumChartConfig.CMSpectrum_ShowPredictedOverWhite = checkBoxPredictedOverWhite.Checked;
            cmSpectrumChartConfig.CMSpectrum_ShowPredictedOverBlack = checkBoxPredictedOverBlack.Checked;
            cmSpectrumChartConfig.CMSpectrum_ShowStandardOverWhite = checkBoxStdOverWhite.Checked;
            cmSpectrumChartConfig.CMSpectrum_ShowStandardOverBlack = checkBoxStdOverBlack.Checked;
            cmSpectrumChartConfig.CMSpectrum_ShowPhysicalOverWhite = checkBoxSampleOverWhite.Checked;
            cmSpectrumChartConfig.CMSpectrum_ShowPhysicalOverBlack = checkBoxSampleOverBlack.Checked;
            cmSpectrumChartConfig.CMSpectrum_ShowBackground=checkBoxShowBG.Checked;
            cmSpectrumChartConfig.CMSpectrum_IsExpanded = checkEditExpand.Checked;
            cmSpectrumChartConfig.CMSpectrum_ShowLegend = checkBoxShowLegend.Checked;
            cmSpectrumChartConfig.CMSpectrum_AutoZoom = checkEditAutoZoom.Checked;
            cmSpectrumChartConfig.CMSpectrum_LegendPosition = int.Parse((string)comboBoxEditLegendPosition.EditValue);

            plotSurface2D1.Refresh();
        }

        /// <summary>
        /// Copies the range fields into the spin edits without letting their change handlers parse
        /// the values back and redraw. The old flag value is restored rather than cleared, so
        /// calling this while already suppressed, as in the constructor, keeps suppression on.
        /// </summary>
        private void UpdateMinMaxValues()
        {
            bool tmp = supressUpdate;
            supressUpdate = true;
            spinEditXMin.EditValue = xMin.ToString(CultureInfo.InvariantCulture);
            spinEditXMax.EditValue = xMax.ToString(CultureInfo.InvariantCulture);
            spinEditYMin.EditValue = yMin.ToString(CultureInfo.InvariantCulture);
            spinEditYMax.EditValue = yMax.ToString(CultureInfo.InvariantCulture);
            supressUpdate = tmp;
        }

        /// <summary>
        /// Returns true (reflectance) when there is no target, when its measurement collection is
        /// empty, or when the first measurement's spectrum type is anything other than
        /// "Transmission".
        /// </summary>
        private bool IsReflectance()
        {
            if (target == null)
            {
                return true;
            }
            var iEnum = target.SpectrumMeasCollection.AllSpectrumMeasEnum;
            // A target without its own measurements falls back to its master standard's
            // measurements, as CreateLinePlot does.
            if (!target.HasSpectrumMeasCollection && ((IDependentStandard)target).MasterStandard != null)
            {
                iEnum = ((ISample)((IDependentStandard)target).MasterStandard).SpectrumMeasCollection.AllSpectrumMeasEnum;
            }
            return (!iEnum.MoveNext() || iEnum.Current.SpectrumConditions.SpectrumType!="Transmission");
        }

        /// <summary>
        /// Curves built during the current UpdateView pass, in the order the CreateLinePlot calls
        /// add them; the plot draws them in that order.
        /// </summary>
        private readonly IList<LinePlot> lpList = new List<LinePlot>();
        private readonly ISet<string> alreadyInLegend = new HashSet<string>(); //to not display same line multiple times
        /// <summary>
        /// Adds one line per spectrum of the sample's first measurement on the given backing,
        /// labelled and drawn with the given pen. It returns whether any such spectrum exists,
        /// independent of show, which lets UpdateView hide check boxes that have nothing to show.
        /// </summary>
        private bool CreateLinePlot(ISample sample, string label, Pen pen, bool overWhite, bool show)
        {
            bool hasData = false;
            if (sample == null)
            {
                return false;
            }
            // A sample without its own measurement collection falls back to its master standard's
            // measurements.
            var iEnum = sample.SpectrumMeasCollection.AllSpectrumMeasEnum;
            if (!sample.HasSpectrumMeasCollection && ((IDependentStandard)sample).MasterStandard != null)
            {
                iEnum = ((ISample)((IDependentStandard)sample).MasterStandard).SpectrumMeasCollection.AllSpectrumMeasEnum;
            }
            // Only the first spectrum measurement is used; further measurements in the collection
            // are ignored.
            if (iEnum.MoveNext())
            {
                // A measurement may hold several spectra per backing, for example one per angle
                // pair, and each becomes its own line.
                var enumerator = overWhite ? iEnum.Current.OverWhiteSpectrum.SpectrumEnum : iEnum.Current.OverBlackSpectrum.SpectrumEnum;
                while (enumerator.MoveNext())
                {
                    if (show)
                    {
                        double[] yDataNormalized = new double[enumerator.Current.YData.Length];
                        for (int j = 0; j < enumerator.Current.YData.Length; j++)
                        {
                            // Y values are scaled by 100, so a fraction of 0.42 is plotted as 42,
                            // matching the percent axis and the 0..100 clamp in UpdateView.
                            yDataNormalized[j] = DefaultYmax * enumerator.Current.YData[j];
                        }
                        var lp = new LinePlot(yDataNormalized, enumerator.Current.XData)
                        {
                            Label = label,
                            Pen = pen
                        };

                        // Appends the angle pair to the label only when both angles are present
                        // and not blank. For example, a label with detection angle 45 and
                        // illumination angle 0 becomes "label [45° / 0°]".
                        if (!enumerator.Current.SpectrumRow.IsDetectionAngleNull() && 
                            !enumerator.Current.SpectrumRow.IsIlluminationAngleNull() &&
                            enumerator.Current.SpectrumRow.DetectionAngle.Trim().Length > 0 &&
                            enumerator.Current.SpectrumRow.IlluminationAngle.Trim().Length > 0)
                        {
                            lp.Label = label + " [" + enumerator.Current.SpectrumRow.DetectionAngle + "° / " + enumerator.Current.SpectrumRow.IlluminationAngle + "°]";
                        }
                        // A label that is already listed keeps its line on the plot but gets no
                        // second legend entry.
                        if (alreadyInLegend.Contains(lp.Label))
                        {
                            lp.ShowInLegend = false;
                        }
                        else
                        {
                            alreadyInLegend.Add(lp.Label);
                        }

                        lpList.Add(lp);
                    }
                    // Set for every spectrum found, even when show is false, so the caller can
                    // keep the check box visible.
                    hasData = true;
                }
            }
            return hasData;
        }

        #endregion //Private methods

        #endregion //Methods

        #region Event handlers

        #region Events of controls

        /// <summary>
        /// The first full draw happens on Load, because the constructor ran with redraws
        /// suppressed.
        /// </summary>
        private void ColormatchSpectrumChart_Load(object sender, EventArgs e)
        {
            UpdateView();
        }

        private void checkBoxStdOverWhite_CheckedChanged(object sender, EventArgs e)
        {
            UpdateView();
        }

        private void checkBoxStdOverBlack_CheckedChanged(object sender, EventArgs e)
        {
            UpdateView();
        }

        private void checkBoxSampleOverWhite_CheckedChanged(object sender, EventArgs e)
        {
            UpdateView();
        }

        private void checkBoxSampleOverBlack_CheckedChanged(object sender, EventArgs e)
        {
            UpdateView();
        }

        private void checkBoxPredictedOverWhite_CheckedChanged(object sender, EventArgs e)
        {

            UpdateView();
        }

        private void checkBoxPredictedOverBlack_CheckedChanged(object sender, EventArgs e)
        {
            UpdateView();
        }

        private void checkBoxSubstrateWhite_CheckedChanged(object sender, EventArgs e)
        {
            UpdateView();

        }

        private void checkBoxSubstrateBlack_CheckedChanged(object sender, EventArgs e)
        {
            UpdateView();
        }
        #endregion //Events of controls

        #region Events of PlotSurface window

        private readonly PlotSurface2D.Interactions.HorizontalDrag horizontalDrag = new PlotSurface2D.Interactions.HorizontalDrag();
        private readonly PlotSurface2D.Interactions.VerticalDrag verticalDrag = new PlotSurface2D.Interactions.VerticalDrag();
        private readonly PlotSurface2D.Interactions.RubberBandSelection rubberBandSelection = new PlotSurface2D.Interactions.RubberBandSelection();

        /// <summary>
        /// Interactions are attached only while a modifier key is held: Shift enables horizontal
        /// and vertical dragging, and Ctrl enables rubber-band zoom. Removing before adding keeps
        /// each interaction registered once when KeyDown repeats while the key is held. The
        /// control's own KeyDown is wired to this handler as well.
        /// </summary>
        private void plotSurface2D1_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.ShiftKey:
                    plotSurface2D1.RemoveInteraction(horizontalDrag);
                    plotSurface2D1.RemoveInteraction(verticalDrag);
                    plotSurface2D1.AddInteraction(horizontalDrag);
                    plotSurface2D1.AddInteraction(verticalDrag);
                    break;
                case Keys.ControlKey:
                    plotSurface2D1.RemoveInteraction(rubberBandSelection);
                    plotSurface2D1.AddInteraction(rubberBandSelection);
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Releasing Shift or Ctrl copies the axis ranges the user dragged or zoomed into the
        /// fields, so that the following UpdateView keeps them rather than snapping back. Home
        /// restores the default range. Every key release ends in a redraw.
        /// </summary>
        private void plotSurface2D1_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.ShiftKey:
                    // The y range is taken from the axis as shown, which under auto zoom is the
                    // padded data range rather than the stored one.
                    xMin = plotSurface2D1.XAxis1.WorldMin;
                    xMax = plotSurface2D1.XAxis1.WorldMax;
                    yMin = plotSurface2D1.YAxis1.WorldMin;
                    yMax = plotSurface2D1.YAxis1.WorldMax;
                    UpdateMinMaxValues();
                    plotSurface2D1.RemoveInteraction(horizontalDrag);
                    plotSurface2D1.RemoveInteraction(verticalDrag);
                    break;
                case Keys.Home:
                    xMin = DefaultXmin;
                    xMax = DefaultXmax;
                    yMin = 0;
                    yMax = DefaultYmax;
                    UpdateMinMaxValues();
                    break;
                case Keys.ControlKey:
                    xMin = plotSurface2D1.XAxis1.WorldMin;
                    xMax = plotSurface2D1.XAxis1.WorldMax;
                    yMin = plotSurface2D1.YAxis1.WorldMin;
                    yMax = plotSurface2D1.YAxis1.WorldMax;
                    UpdateMinMaxValues();
                    plotSurface2D1.RemoveInteraction(rubberBandSelection);
                    break;
                default:
                    break;
            }
            UpdateView();
        }

        /// <summary>
        /// Gives the plot keyboard focus when the pointer enters, so the Shift, Ctrl and Home
        /// handlers receive key events without a click.
        /// </summary>
        private void plotSurface2D1_MouseEnter(object sender, EventArgs e)
        {
            plotSurface2D1.Select();
        }

        /// <summary>
        /// A double-click with Ctrl held saves the current view as a PNG; without Ctrl it resets
        /// the view to the default range.
        /// </summary>
        private void plotSurface2D1_DoubleClick(object sender, EventArgs e)
        {
            if ((ModifierKeys & (Keys.Control)) == (Keys.Control))
            {
                PNGSaver.AskForNameAndSave(GetImage());
                return;
            }

            xMin = DefaultXmin;
            xMax = DefaultXmax;
            yMin = 0;
            yMax = DefaultYmax;
            UpdateMinMaxValues();
            UpdateView();
        }

        #endregion //Events of PlotSurface window

        private void checkEditExpand_CheckedChanged(object sender, EventArgs e)
        {
            UpdateView();
        }

        /// <summary>
        /// Ignored while the spin edits are being filled programmatically. After a user change, the
        /// opposite spin edit's bound is moved to keep a gap of 5 on the x axis: XMin 400 makes 405
        /// the lowest allowed XMax.
        /// </summary>
        private void spinEditXMin_EditValueChanged(object sender, EventArgs e)
        {
            if (supressUpdate)
            {
                return;
            }
            // EditValue is parsed from its string form with the current culture, while
            // UpdateMinMaxValues writes it with the invariant culture.
            xMin = Double.Parse(spinEditXMin.EditValue.ToString());
            UpdateView();
            spinEditXMax.Properties.MinValue = ((decimal)xMin) + 5;
        }

        private void spinEditXMax_EditValueChanged(object sender, EventArgs e)
        {
            if (supressUpdate)
            {
                return;
            }
            xMax = Double.Parse(spinEditXMax.EditValue.ToString());
            UpdateView();
            // Mirrors the XMin rule: XMax 700 makes 695 the highest allowed XMin.
            spinEditXMin.Properties.MaxValue = ((decimal)xMax) - 5;
        }

        private void spinEditYMin_EditValueChanged(object sender, EventArgs e)
        {
            if (supressUpdate)
            {
                return;
            }
            yMin = Double.Parse(spinEditYMin.EditValue.ToString());
            UpdateView();
            // The y spin edits keep a gap of 1: YMin 10 makes 11 the lowest allowed YMax, and YMax
            // 90 makes 89 the highest allowed YMin.
            spinEditYMax.Properties.MinValue = ((decimal)yMin) + 1;
        }

        private void spinEditYMax_EditValueChanged(object sender, EventArgs e)
        {
            if (supressUpdate)
            {
                return;
            }
            yMax = Double.Parse(spinEditYMax.EditValue.ToString());
            UpdateView();
            spinEditYMin.Properties.MaxValue = ((decimal)yMax) - 1;
        }

        private void checkBoxShowBG_CheckedChanged(object sender, EventArgs e)
        {
            UpdateView();
        }

        private void checkBoxShowLegend_CheckedChanged(object sender, EventArgs e)
        {
            UpdateView();
        }

        /// <summary>
        /// Lets the host turn the legend on or off; the check box change and this setter each call
        /// UpdateView.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowLegend
        {
            set
            {
                checkBoxShowLegend.Checked = value;
                UpdateView();
            }
        }
        #endregion //Event handlers

        #region Changing of default values of axes
        /// <summary>
        /// Chooses between the data-fitted y range and the stored yMin/yMax in UpdateView. The auto
        /// zoom check box sets it, and the host can set it too.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AutoZoomOrdinal { get; set; }

        /// <summary>
        /// These setters only change the stored y range; the spin edits and the plot update on the
        /// next UpdateMinMaxValues or UpdateView.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double YMin
        {
            get { return yMin; }
            set
            {
                yMin = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double YMax
        {
            get { return yMax; }
            set
            {
                yMax = value;
            }
        }
        #endregion //Changing of default values of axes

        private void comboBoxEditLegendPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateView();
        }

        /// <summary>
        /// Draws the current plot state into the given graphics, e.g. for printing, without
        /// touching the control's own display.
        /// </summary>
        public void Repaint(Graphics g, int width, int height)
        {
            Repaint(g, new Rectangle(0, 0, width, height));
        }

        public void Repaint(Graphics g, Rectangle bounds)
        {
            plotSurface2D1.Draw(g, bounds);
        }

        /// <summary>
        /// While inInit is true, UpdateView returns without drawing.
        /// </summary>
        public void BeginInit()
        {
            inInit = true;
        }

        /// <summary>
        /// Clears the flag and performs the redraw that was held back during initialisation.
        /// </summary>
        public void EndInit()
        {
            inInit = false;
            UpdateView();
        }

        private void checkEditAutoZoom_CheckedChanged(object sender, EventArgs e)
        {
            AutoZoomOrdinal = checkEditAutoZoom.Checked;
            // With auto zoom on, the manual y range spin edits and their label are hidden, since
            // UpdateView ignores yMin and yMax while curves exist.
            labelSpectrumRange.Visible = !checkEditAutoZoom.Checked;
            spinEditYMax.Visible = !checkEditAutoZoom.Checked;
            spinEditYMin.Visible = !checkEditAutoZoom.Checked;
            UpdateView();
        }

        #region Generated code

        private DevExpress.XtraEditors.PanelControl panelLegend;
        private DevExpress.XtraEditors.CheckEdit checkBoxPredictedOverBlack;
        private DevExpress.XtraEditors.CheckEdit checkBoxPredictedOverWhite;
        private DevExpress.XtraEditors.CheckEdit checkBoxSampleOverBlack;
        private DevExpress.XtraEditors.CheckEdit checkBoxSampleOverWhite;
        private DevExpress.XtraEditors.CheckEdit checkBoxStdOverBlack;
        private DevExpress.XtraEditors.CheckEdit checkBoxStdOverWhite;
        private DevExpress.XtraEditors.CheckEdit checkBoxSubstrateBlack;
        private DevExpress.XtraEditors.CheckEdit checkBoxSubstrateWhite;
        private DevExpress.XtraEditors.LabelControl label4;
        private DevExpress.XtraEditors.LabelControl label3;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.LabelControl labelStandard;
        /// <summary>
        /// Internal so that other code in the assembly can reach the plot surface directly.
        /// </summary>
        internal PlotSurface2D plotSurface2D1;
        private DevExpress.XtraEditors.PanelControl panelOverBlack;
        private DevExpress.XtraEditors.PanelControl panelWhite;
        private DevExpress.XtraEditors.CheckEdit checkBoxShowBG;
        private DevExpress.XtraEditors.PanelControl panelBar;
        private DevExpress.XtraEditors.LabelControl labelSpectrumRange;
        private DevExpress.XtraEditors.LabelControl label5;
        private Selratia.Controls.UI.SnapSpinEdit spinEditYMax;
        private Selratia.Controls.UI.SnapSpinEdit spinEditYMin;
        private Selratia.Controls.UI.SnapSpinEdit spinEditXMax;
        private Selratia.Controls.UI.SnapSpinEdit spinEditXMin;
        private DevExpress.XtraEditors.CheckEdit checkEditExpand;
        private DevExpress.XtraEditors.CheckEdit checkBoxShowLegend;
        private DevExpress.XtraEditors.LabelControl label7;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditLegendPosition;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.CheckEdit checkEditAutoZoom;

        /// <summary>
        /// Creates and lays out the child controls and wires every handler above. It limits both x
        /// spin edits to 300..900 in steps of 10 and caps both y spin edits at 120, and routes the
        /// control's own KeyDown and KeyUp to the same handlers as the plot.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColormatchSpectrumChart));
            this.panelLegend = new DevExpress.XtraEditors.PanelControl();
            this.comboBoxEditLegendPosition = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label7 = new DevExpress.XtraEditors.LabelControl();
            this.checkBoxShowLegend = new DevExpress.XtraEditors.CheckEdit();
            this.labelSpectrumRange = new DevExpress.XtraEditors.LabelControl();
            this.label5 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditYMax = new Selratia.Controls.UI.SnapSpinEdit();
            this.spinEditYMin = new Selratia.Controls.UI.SnapSpinEdit();
            this.spinEditXMax = new Selratia.Controls.UI.SnapSpinEdit();
            this.spinEditXMin = new Selratia.Controls.UI.SnapSpinEdit();
            this.checkBoxShowBG = new DevExpress.XtraEditors.CheckEdit();
            this.panelWhite = new DevExpress.XtraEditors.PanelControl();
            this.panelOverBlack = new DevExpress.XtraEditors.PanelControl();
            this.label4 = new DevExpress.XtraEditors.LabelControl();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.labelStandard = new DevExpress.XtraEditors.LabelControl();
            this.checkBoxSubstrateBlack = new DevExpress.XtraEditors.CheckEdit();
            this.checkBoxSubstrateWhite = new DevExpress.XtraEditors.CheckEdit();
            this.checkBoxPredictedOverBlack = new DevExpress.XtraEditors.CheckEdit();
            this.checkBoxPredictedOverWhite = new DevExpress.XtraEditors.CheckEdit();
            this.checkBoxSampleOverBlack = new DevExpress.XtraEditors.CheckEdit();
            this.checkBoxSampleOverWhite = new DevExpress.XtraEditors.CheckEdit();
            this.checkBoxStdOverBlack = new DevExpress.XtraEditors.CheckEdit();
            this.checkBoxStdOverWhite = new DevExpress.XtraEditors.CheckEdit();
            this.plotSurface2D1 = new PlotSurface2D();
            this.panelBar = new DevExpress.XtraEditors.PanelControl();
            this.checkEditExpand = new DevExpress.XtraEditors.CheckEdit();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.checkEditAutoZoom = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.panelLegend)).BeginInit();
            this.panelLegend.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditLegendPosition.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxShowLegend.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditYMax.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditYMin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditXMax.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditXMin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxShowBG.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelWhite)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelOverBlack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxSubstrateBlack.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxSubstrateWhite.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxPredictedOverBlack.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxPredictedOverWhite.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxSampleOverBlack.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxSampleOverWhite.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxStdOverBlack.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxStdOverWhite.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelBar)).BeginInit();
            this.panelBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExpand.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAutoZoom.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panelLegend
            // 
            this.panelLegend.Controls.Add(this.checkEditAutoZoom);
            this.panelLegend.Controls.Add(this.comboBoxEditLegendPosition);
            this.panelLegend.Controls.Add(this.label7);
            this.panelLegend.Controls.Add(this.checkBoxShowLegend);
            this.panelLegend.Controls.Add(this.labelSpectrumRange);
            this.panelLegend.Controls.Add(this.label5);
            this.panelLegend.Controls.Add(this.spinEditYMax);
            this.panelLegend.Controls.Add(this.spinEditYMin);
            this.panelLegend.Controls.Add(this.spinEditXMax);
            this.panelLegend.Controls.Add(this.spinEditXMin);
            this.panelLegend.Controls.Add(this.checkBoxShowBG);
            this.panelLegend.Controls.Add(this.panelWhite);
            this.panelLegend.Controls.Add(this.panelOverBlack);
            this.panelLegend.Controls.Add(this.label4);
            this.panelLegend.Controls.Add(this.label3);
            this.panelLegend.Controls.Add(this.label2);
            this.panelLegend.Controls.Add(this.labelStandard);
            this.panelLegend.Controls.Add(this.checkBoxSubstrateBlack);
            this.panelLegend.Controls.Add(this.checkBoxSubstrateWhite);
            this.panelLegend.Controls.Add(this.checkBoxPredictedOverBlack);
            this.panelLegend.Controls.Add(this.checkBoxPredictedOverWhite);
            this.panelLegend.Controls.Add(this.checkBoxSampleOverBlack);
            this.panelLegend.Controls.Add(this.checkBoxSampleOverWhite);
            this.panelLegend.Controls.Add(this.checkBoxStdOverBlack);
            this.panelLegend.Controls.Add(this.checkBoxStdOverWhite);
            resources.ApplyResources(this.panelLegend, "panelLegend");
            this.panelLegend.Name = "panelLegend";
            // 
            // comboBoxEditLegendPosition
            // 
            resources.ApplyResources(this.comboBoxEditLegendPosition, "comboBoxEditLegendPosition");
            this.comboBoxEditLegendPosition.Name = "comboBoxEditLegendPosition";
            this.comboBoxEditLegendPosition.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditLegendPosition.Properties.Buttons"))))});
            this.comboBoxEditLegendPosition.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxEditLegendPosition.Properties.Items"),
            resources.GetString("comboBoxEditLegendPosition.Properties.Items1"),
            resources.GetString("comboBoxEditLegendPosition.Properties.Items2"),
            resources.GetString("comboBoxEditLegendPosition.Properties.Items3"),
            resources.GetString("comboBoxEditLegendPosition.Properties.Items4"),
            resources.GetString("comboBoxEditLegendPosition.Properties.Items5"),
            resources.GetString("comboBoxEditLegendPosition.Properties.Items6"),
            resources.GetString("comboBoxEditLegendPosition.Properties.Items7"),
            resources.GetString("comboBoxEditLegendPosition.Properties.Items8"),
            resources.GetString("comboBoxEditLegendPosition.Properties.Items9"),
            resources.GetString("comboBoxEditLegendPosition.Properties.Items10"),
            resources.GetString("comboBoxEditLegendPosition.Properties.Items11")});
            this.comboBoxEditLegendPosition.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditLegendPosition_SelectedIndexChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label7.Appearance.Font")));
            this.label7.Name = "label7";
            // 
            // checkBoxShowLegend
            // 
            resources.ApplyResources(this.checkBoxShowLegend, "checkBoxShowLegend");
            this.checkBoxShowLegend.Name = "checkBoxShowLegend";
            this.checkBoxShowLegend.Properties.Caption = resources.GetString("checkBoxShowLegend.Properties.Caption");
            this.checkBoxShowLegend.CheckedChanged += new System.EventHandler(this.checkBoxShowLegend_CheckedChanged);
            // 
            // labelSpectrumRange
            // 
            resources.ApplyResources(this.labelSpectrumRange, "labelSpectrumRange");
            this.labelSpectrumRange.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label6.Appearance.Font")));
            this.labelSpectrumRange.Name = "labelSpectrumRange";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label5.Appearance.Font")));
            this.label5.Name = "label5";
            // 
            // spinEditYMax
            // 
            resources.ApplyResources(this.spinEditYMax, "spinEditYMax");
            this.spinEditYMax.DoubleValue = 0D;
            this.spinEditYMax.Name = "spinEditYMax";
            this.spinEditYMax.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditYMax.Properties.DisplayFormat.FormatString = "f0";
            this.spinEditYMax.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditYMax.Properties.EditFormat.FormatString = "f0";
            this.spinEditYMax.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditYMax.Properties.IsFloatValue = false;
            this.spinEditYMax.Properties.Mask.EditMask = resources.GetString("spinEditYMax.Properties.Mask.EditMask");
            this.spinEditYMax.Properties.MaxValue = new decimal(new int[] {
            120,
            0,
            0,
            0});
            this.spinEditYMax.EditValueChanged += new System.EventHandler(this.spinEditYMax_EditValueChanged);
            // 
            // spinEditYMin
            // 
            resources.ApplyResources(this.spinEditYMin, "spinEditYMin");
            this.spinEditYMin.DoubleValue = 0D;
            this.spinEditYMin.Name = "spinEditYMin";
            this.spinEditYMin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditYMin.Properties.DisplayFormat.FormatString = "f0";
            this.spinEditYMin.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditYMin.Properties.EditFormat.FormatString = "f0";
            this.spinEditYMin.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditYMin.Properties.IsFloatValue = false;
            this.spinEditYMin.Properties.Mask.EditMask = resources.GetString("spinEditYMin.Properties.Mask.EditMask");
            this.spinEditYMin.Properties.MaxValue = new decimal(new int[] {
            120,
            0,
            0,
            0});
            this.spinEditYMin.EditValueChanged += new System.EventHandler(this.spinEditYMin_EditValueChanged);
            // 
            // spinEditXMax
            // 
            resources.ApplyResources(this.spinEditXMax, "spinEditXMax");
            this.spinEditXMax.DoubleValue = 700D;
            this.spinEditXMax.IntValue = 700;
            this.spinEditXMax.Name = "spinEditXMax";
            this.spinEditXMax.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditXMax.Properties.DisplayFormat.FormatString = "f0";
            this.spinEditXMax.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditXMax.Properties.EditFormat.FormatString = "f0";
            this.spinEditXMax.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditXMax.Properties.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditXMax.Properties.IsFloatValue = false;
            this.spinEditXMax.Properties.Mask.EditMask = resources.GetString("spinEditXMax.Properties.Mask.EditMask");
            this.spinEditXMax.Properties.MaxValue = new decimal(new int[] {
            900,
            0,
            0,
            0});
            this.spinEditXMax.Properties.MinValue = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.spinEditXMax.EditValueChanged += new System.EventHandler(this.spinEditXMax_EditValueChanged);
            // 
            // spinEditXMin
            // 
            resources.ApplyResources(this.spinEditXMin, "spinEditXMin");
            this.spinEditXMin.DoubleValue = 400D;
            this.spinEditXMin.IntValue = 400;
            this.spinEditXMin.Name = "spinEditXMin";
            this.spinEditXMin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditXMin.Properties.DisplayFormat.FormatString = "f0";
            this.spinEditXMin.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditXMin.Properties.EditFormat.FormatString = "f0";
            this.spinEditXMin.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditXMin.Properties.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditXMin.Properties.IsFloatValue = false;
            this.spinEditXMin.Properties.Mask.EditMask = resources.GetString("spinEditXMin.Properties.Mask.EditMask");
            this.spinEditXMin.Properties.MaxValue = new decimal(new int[] {
            900,
            0,
            0,
            0});
            this.spinEditXMin.Properties.MinValue = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.spinEditXMin.EditValueChanged += new System.EventHandler(this.spinEditXMin_EditValueChanged);
            // 
            // checkBoxShowBG
            // 
            resources.ApplyResources(this.checkBoxShowBG, "checkBoxShowBG");
            this.checkBoxShowBG.Name = "checkBoxShowBG";
            this.checkBoxShowBG.Properties.Caption = resources.GetString("checkBoxShowBG.Properties.Caption");
            this.checkBoxShowBG.CheckedChanged += new System.EventHandler(this.checkBoxShowBG_CheckedChanged);
            // 
            // panelWhite
            // 
            resources.ApplyResources(this.panelWhite, "panelWhite");
            this.panelWhite.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelWhite.Appearance.BackColor")));
            this.panelWhite.Appearance.Options.UseBackColor = true;
            this.panelWhite.LookAndFeel.SkinName = "Black";
            this.panelWhite.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            this.panelWhite.LookAndFeel.UseDefaultLookAndFeel = false;
            this.panelWhite.Name = "panelWhite";
            // 
            // panelOverBlack
            // 
            resources.ApplyResources(this.panelOverBlack, "panelOverBlack");
            this.panelOverBlack.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelOverBlack.Appearance.BackColor")));
            this.panelOverBlack.Appearance.Options.UseBackColor = true;
            this.panelOverBlack.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            this.panelOverBlack.LookAndFeel.UseDefaultLookAndFeel = false;
            this.panelOverBlack.Name = "panelOverBlack";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label4.Appearance.Font")));
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label3.Appearance.Font")));
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label2.Appearance.Font")));
            this.label2.Name = "label2";
            // 
            // labelStandard
            // 
            resources.ApplyResources(this.labelStandard, "labelStandard");
            this.labelStandard.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelStandard.Appearance.Font")));
            this.labelStandard.Name = "labelStandard";
            // 
            // checkBoxSubstrateBlack
            // 
            resources.ApplyResources(this.checkBoxSubstrateBlack, "checkBoxSubstrateBlack");
            this.checkBoxSubstrateBlack.Name = "checkBoxSubstrateBlack";
            this.checkBoxSubstrateBlack.CheckedChanged += new System.EventHandler(this.checkBoxSubstrateBlack_CheckedChanged);
            // 
            // checkBoxSubstrateWhite
            // 
            resources.ApplyResources(this.checkBoxSubstrateWhite, "checkBoxSubstrateWhite");
            this.checkBoxSubstrateWhite.Name = "checkBoxSubstrateWhite";
            this.checkBoxSubstrateWhite.CheckedChanged += new System.EventHandler(this.checkBoxSubstrateWhite_CheckedChanged);
            // 
            // checkBoxPredictedOverBlack
            // 
            resources.ApplyResources(this.checkBoxPredictedOverBlack, "checkBoxPredictedOverBlack");
            this.checkBoxPredictedOverBlack.Name = "checkBoxPredictedOverBlack";
            this.checkBoxPredictedOverBlack.CheckedChanged += new System.EventHandler(this.checkBoxPredictedOverBlack_CheckedChanged);
            // 
            // checkBoxPredictedOverWhite
            // 
            resources.ApplyResources(this.checkBoxPredictedOverWhite, "checkBoxPredictedOverWhite");
            this.checkBoxPredictedOverWhite.Name = "checkBoxPredictedOverWhite";
            this.checkBoxPredictedOverWhite.CheckedChanged += new System.EventHandler(this.checkBoxPredictedOverWhite_CheckedChanged);
            // 
            // checkBoxSampleOverBlack
            // 
            resources.ApplyResources(this.checkBoxSampleOverBlack, "checkBoxSampleOverBlack");
            this.checkBoxSampleOverBlack.Name = "checkBoxSampleOverBlack";
            this.checkBoxSampleOverBlack.CheckedChanged += new System.EventHandler(this.checkBoxSampleOverBlack_CheckedChanged);
            // 
            // checkBoxSampleOverWhite
            // 
            resources.ApplyResources(this.checkBoxSampleOverWhite, "checkBoxSampleOverWhite");
            this.checkBoxSampleOverWhite.Name = "checkBoxSampleOverWhite";
            this.checkBoxSampleOverWhite.CheckedChanged += new System.EventHandler(this.checkBoxSampleOverWhite_CheckedChanged);
            // 
            // checkBoxStdOverBlack
            // 
            resources.ApplyResources(this.checkBoxStdOverBlack, "checkBoxStdOverBlack");
            this.checkBoxStdOverBlack.Name = "checkBoxStdOverBlack";
            this.checkBoxStdOverBlack.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("checkBoxStdOverBlack.Properties.Appearance.Font")));
            this.checkBoxStdOverBlack.Properties.Appearance.Options.UseFont = true;
            this.checkBoxStdOverBlack.CheckedChanged += new System.EventHandler(this.checkBoxStdOverBlack_CheckedChanged);
            // 
            // checkBoxStdOverWhite
            // 
            resources.ApplyResources(this.checkBoxStdOverWhite, "checkBoxStdOverWhite");
            this.checkBoxStdOverWhite.Name = "checkBoxStdOverWhite";
            this.checkBoxStdOverWhite.CheckedChanged += new System.EventHandler(this.checkBoxStdOverWhite_CheckedChanged);
            // 
            // plotSurface2D1
            // 
            this.plotSurface2D1.AutoScaleAutoGeneratedAxes = false;
            this.plotSurface2D1.AutoScaleTitle = false;
            this.plotSurface2D1.BackColor = System.Drawing.Color.Transparent;
            this.plotSurface2D1.Cursor = System.Windows.Forms.Cursors.Cross;
            this.plotSurface2D1.DateTimeToolTip = false;
            resources.ApplyResources(this.plotSurface2D1, "plotSurface2D1");
            this.plotSurface2D1.Legend = null;
            this.plotSurface2D1.LegendZOrder = -1;
            this.plotSurface2D1.Name = "plotSurface2D1";
            this.plotSurface2D1.PaddingBottom = 6;
            this.plotSurface2D1.PaddingLeft = 6;
            this.plotSurface2D1.PaddingRight = 12;
            this.plotSurface2D1.PaddingTop = 6;
            this.plotSurface2D1.RightMenu = null;
            this.plotSurface2D1.ShowCoordinates = true;
            this.plotSurface2D1.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            this.plotSurface2D1.Title = "";
            this.plotSurface2D1.TitleFont = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.plotSurface2D1.XAxis1 = null;
            this.plotSurface2D1.XAxis2 = null;
            this.plotSurface2D1.YAxis1 = null;
            this.plotSurface2D1.YAxis2 = null;
            this.plotSurface2D1.DoubleClick += new System.EventHandler(this.plotSurface2D1_DoubleClick);
            this.plotSurface2D1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.plotSurface2D1_KeyDown);
            this.plotSurface2D1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.plotSurface2D1_KeyUp);
            this.plotSurface2D1.MouseEnter += new System.EventHandler(this.plotSurface2D1_MouseEnter);
            // 
            // panelBar
            // 
            resources.ApplyResources(this.panelBar, "panelBar");
            this.panelBar.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelBar.Appearance.BackColor")));
            this.panelBar.Appearance.Options.UseBackColor = true;
            this.panelBar.Controls.Add(this.checkEditExpand);
            this.panelBar.Name = "panelBar";
            // 
            // checkEditExpand
            // 
            resources.ApplyResources(this.checkEditExpand, "checkEditExpand");
            this.checkEditExpand.Name = "checkEditExpand";
            this.checkEditExpand.Properties.Caption = resources.GetString("checkEditExpand.Properties.Caption");
            this.checkEditExpand.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style14;
            this.checkEditExpand.CheckedChanged += new System.EventHandler(this.checkEditExpand_CheckedChanged);
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.panelBar);
            this.panelControl1.Controls.Add(this.plotSurface2D1);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // checkEditAutoZoom
            // 
            resources.ApplyResources(this.checkEditAutoZoom, "checkEditAutoZoom");
            this.checkEditAutoZoom.Name = "checkEditAutoZoom";
            this.checkEditAutoZoom.Properties.Caption = resources.GetString("checkEdit1.Properties.Caption");
            this.checkEditAutoZoom.CheckedChanged += new System.EventHandler(this.checkEditAutoZoom_CheckedChanged);
            // 
            // ColormatchSpectrumChart
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.panelLegend);
            this.Name = "ColormatchSpectrumChart";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ColormatchSpectrumChart_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.plotSurface2D1_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.plotSurface2D1_KeyUp);
            this.Controls.SetChildIndex(this.panelLegend, 0);
            this.Controls.SetChildIndex(this.panelControl1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.panelLegend)).EndInit();
            this.panelLegend.ResumeLayout(false);
            this.panelLegend.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditLegendPosition.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxShowLegend.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditYMax.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditYMin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditXMax.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditXMin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxShowBG.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelWhite)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelOverBlack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxSubstrateBlack.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxSubstrateWhite.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxPredictedOverBlack.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxPredictedOverWhite.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxSampleOverBlack.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxSampleOverWhite.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxStdOverBlack.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxStdOverWhite.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelBar)).EndInit();
            this.panelBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExpand.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAutoZoom.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion //Generated code
    }
}
