/*
 * Draws a colour deviation chart as a 3×3 grid of squares. The centre square shows the standard,
 * or a measured sample, and six neighbours show the colours Colordiff derives for higher and lower
 * L*, a* and b* around the standard under the active limit, with L, a and b axes drawn through
 * them. SetResult reads the first compatible measurement, fills the weights k and the title from
 * the limit row, builds one Sample per direction and requests a repaint through OnChanged. SetSize
 * turns a rectangle into square geometry that LayoutPanels (seven tooltip panels) and Repaint
 * (painting onto any Graphics) both read. BeginInit/EndInit hold back repaints during
 * initialisation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Colorimetry;
using Selratia.Controls.UI;
using Selratia.Domain.Localization;
using Selratia.Localization.Abstractions;
using Selratia.Print;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using C5;
using C5.Windows.Utils;
using DevExpress.Utils;

namespace Selratia.Controls
{
    /// <summary>
    /// Chart control that can be embedded, printed through IRepaintable.Repaint, or rendered to a
    /// bitmap through GetImage.
    /// </summary>
    public class ColorDevChart : DetachableUserControl, IRepaintable, ISupportInitialize
    {
        #region Members

        /// <summary>
        /// Pixels by which each axis line runs past the outer edge of its end squares, leaving room
        /// for the axis labels.
        /// </summary>
        private const int COORD_OVERHANG = 18;
        /// <summary>
        /// Edge length of one square in pixels, recomputed by SetSize from the smaller side of the
        /// target rectangle.
        /// </summary>
        private int sideLength;
        private Size sizeOfSquare;
        /// <summary>
        /// Top-left corners of the seven squares, shared by LayoutPanels and Repaint; all are
        /// recomputed together in SetSize.
        /// </summary>
        private Point stdLocation, plusLLocation, minusLLocation, plusALocation, plusBLocation, minusALocation, minusBLocation;
        /// <summary>
        /// Coordinates of the standard; the six deviation samples are all built around these
        /// values, even when the centre square shows a sample.
        /// </summary>
        private Coordinates std = new Coordinates();
        /// <summary>
        /// Measured sample shown in the centre only when showStandard is false.
        /// </summary>
        private Sample sample = new Sample();
        private Sample LPlusSample = new Sample();
        private Sample LMinusSample = new Sample();
        private Sample aPlusSample = new Sample();
        private Sample aMinusSample = new Sample();
        private Sample bPlusSample = new Sample();
        private Sample bMinusSample = new Sample();
        /// <summary>
        /// Tolerance weights read from the limit row: CMC fills two slots, ΔE2000 and ΔE94 three,
        /// Lab and LCH all six (lower/upper per axis). Slots a delta type does not write keep their
        /// previous values.
        /// </summary>
        private readonly double[] k = { 1, 1, 1, 1, 1, 1 };
        /// <summary>
        /// Axis values returned by Colordiff, one per direction; they replace the matching
        /// coordinate of std when the deviation samples are built.
        /// </summary>
        private double LPlus = 1, aPlus = 1, bPlus = 1, LMinus = 1, aMinus = 1, bMinus = 1;
        /// <summary>
        /// inInit blocks repaints between BeginInit and EndInit; showStandard chooses whether the
        /// centre square shows std or sample.
        /// </summary>
        private bool inInit, showStandard = true;
        /// <summary>
        /// Prefix of each deviation panel's tooltip title; it keeps its last value when SetResult
        /// runs without a limit.
        /// </summary>
        private string title = "";

        #endregion

        private IContainer components;
        /// <summary>
        /// Seven child panels lie over the seven squares so each can carry its own tooltip and
        /// forward a double-click; Repaint also sets their BackColor.
        /// </summary>
        private Panel panelStd;
        private Panel panelAPlus;
        private Panel panelAMinus;
        private Panel panelBPlus;
        private Panel panelBMinus;
        private Panel panelLPlus;
        private Panel panelLMinus;
        private ToolTipController toolTipController;

        /// <summary>
        /// Makes the panels transparent before laying them out, using whatever geometry SetSize
        /// last stored (all zero if it has not run yet).
        /// </summary>
        public ColorDevChart()
        {
            InitializeComponent();
            panelStd.BackColor = panelAMinus.BackColor = panelAPlus.BackColor = panelBMinus.BackColor = panelBPlus.BackColor = panelLMinus.BackColor = panelLPlus.BackColor = Color.Transparent;
            LayoutPanels();
        }

        #region Public

        /// <summary>
        /// Without a limit the chart uses CMC and the default coordinate condition, and dE stays 0
        /// in the private overload.
        /// </summary>
        public void SetResult(IResult result, IResultSequence resultSequence, ILimit limit, ISlot slot)
        {
            DELTA_TYPE deltaType = DELTA_TYPE.CMC;
            ICoordCalcCondition coordCalcCondition = CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND;
            if (limit != null)
            {
                deltaType = limit.DeltaType;
                coordCalcCondition = limit.CoordCalcCondition;
            }
            SetResult(result, resultSequence, coordCalcCondition, slot, deltaType, limit);
        }

        /// <summary>
        /// The first compatible spectrum measurement of the standard supplies std. Its first
        /// colour-coordinate row is used. Any sample is read the same way.
        /// </summary>
        private void SetResult(IResult result, IResultSequence resultSequence, ICoordCalcCondition coordCalcCondition, ISlot slot, DELTA_TYPE deltaType, ILimit limit)
        {
            // The centre shows the standard when there is no sequence or the sequence has no
            // physical sample; otherwise the sequence's sample.
            showStandard = resultSequence == null || !resultSequence.HasPhysicalSample;

            IDependentStandard standard;

            // For a swapped result the standard comes from the swapped result's physical sample;
            // the explicit cast throws if that object is not an IDependentStandard.
            if (result.Swapped == null)
                standard = result.DependentStandard;
            else
                standard = (IDependentStandard)result.Swapped.PhysicalSample;


            IEnumerator<ISpectrumMeas> spmEnum = standard.GetCompatibleSpectrumMeasEnum(slot);
            if (spmEnum == null)
            {
                Reset();
                return;
            }

            if (!spmEnum.MoveNext())
            {
                return;
            }

            ISpectrumLegacy standardSpectrum = spmEnum.Current.DefaultOverWhiteSpectrum;

            bool includeGloss = true;

            if (standardSpectrum != null)
            {
                includeGloss = standardSpectrum.SpectrumConditions.SpecularIncluded;
                ColorCoordinateDS.ColorCoordinateRow colorCoordinateRow = standardSpectrum.GetColorCoordinate(coordCalcCondition).ColorCoordinate[0];
                std = new Coordinates(colorCoordinateRow.L, colorCoordinateRow.a, colorCoordinateRow.b, colorCoordinateRow.R, colorCoordinateRow.G, colorCoordinateRow.B);
                std.Name = standard.Name;
            }

            double dE = 0;
            // Text of the form illuminant/observer appended to every title.
            string type = coordCalcCondition.Illuminant + "/" + coordCalcCondition.Observer;

            if (limit != null)
            {
                SampleDS.Sample_LimitsRow limitRow = limit.Sample_LimitsRow;
                // Each delta type copies its weights into k and its tolerance into dE, using 1
                // where the row holds null for those checked. For example CMC with l=2, c=1 and
                // dCMC=1 gives the title "CMC(2:1)= 1, " followed by the illuminant/observer text.
                // Numbers are formatted with the current culture.
                switch (deltaType)
                {
                    case DELTA_TYPE.CMC:
                        k[0] = limitRow.dCMC_l;
                        k[1] = limitRow.dCMC_c;
                        dE = limitRow.IsdCMCNull() ? 1 : limitRow.dCMC;
                        title = "CMC(" + k[0] + ":" + k[1] + ")= " + dE + ", " + type;
                        break;

                    case DELTA_TYPE.E2000:
                        k[0] = limitRow.dE_2000_kl;
                        k[1] = limitRow.dE_2000_kc;
                        k[2] = limitRow.dE_2000_kh;
                        dE = limitRow.IsdE_2000Null() ? 1 : limitRow.dE_2000;
                        title = "ΔE2000(" + k[0] + ":" + k[1] + ":" + k[2] + ")= " + dE + ", " + type;
                        break;

                    case DELTA_TYPE.E94:
                        k[0] = limitRow.dE_94_kl;
                        k[1] = limitRow.dE_94_kc;
                        k[2] = limitRow.dE_94_kh;
                        dE = limitRow.IsdE_94Null() ? 1 : limitRow.dE_94;
                        title = "ΔE94(" + k[0] + ":" + k[1] + ":" + k[2] + ")= " + dE + ", " + type;
                        break;

                    case DELTA_TYPE.Hunter:
                        // Hunter and FMC2 read no weights and no null check, so k keeps earlier
                        // values.
                        dE = limitRow.dE_Hunter;
                        title = "ΔE(Hunter)= " + dE + ", " + type;
                        break;

                    case DELTA_TYPE.FMC2:
                        dE = limitRow.dFMC2;
                        title = "ΔFMC2= " + dE + ", " + type;
                        break;

                    case DELTA_TYPE.Lab:
                        // Lab stores lower and upper tolerances for L, a and b in pairs; LCH below
                        // stores them for L, C and h.
                        k[0] = limitRow.IslLNull() ? 1 : limitRow.lL;
                        k[1] = limitRow.IsuLNull() ? 1 : limitRow.uL;
                        k[2] = limitRow.IslaNull() ? 1 : limitRow.la;
                        k[3] = limitRow.IsuaNull() ? 1 : limitRow.ua;
                        k[4] = limitRow.IslbNull() ? 1 : limitRow.lb;
                        k[5] = limitRow.IsubNull() ? 1 : limitRow.ub;
                        dE = limitRow.IsdE_CIELabNull() ? 1 : limitRow.dE_CIELab;
                        title = "L*a*b*, " + type;
                        break;

                    case DELTA_TYPE.LCH:
                        k[0] = limitRow.IslLNull() ? 1 : limitRow.lL;
                        k[1] = limitRow.IsuLNull() ? 1 : limitRow.uL;
                        k[2] = limitRow.IslCNull() ? 1 : limitRow.lC;
                        k[3] = limitRow.IsuCNull() ? 1 : limitRow.uC;
                        k[4] = limitRow.IslhNull() ? 1 : limitRow.lh;
                        k[5] = limitRow.IsuhNull() ? 1 : limitRow.uh;
                        dE = limitRow.IsdE_CIELabNull() ? 1 : limitRow.dE_CIELab;
                        title = "L*C*h, " + type;
                        break;

                    default:
                        // Any other delta type falls back to the CIELab ΔE tolerance with the
                        // "ΔE*" title.
                        dE = limitRow.IsdE_CIELabNull() ? 1 : limitRow.dE_CIELab;
                        title = "ΔE*= " + dE + ", " + type;
                        break;
                }
            }

            if (showStandard)
            {
                toolTipController.SetToolTip(panelStd, makeTooltipp(std));
                toolTipController.SetTitle(panelStd, CustomizedLiterals.Standard + "(" + std.Name + ")");
            }
            else
            {
                // Sample mode: the centre tooltip and colour come from the sequence's physical
                // sample instead of the standard.
                ISample sampleSpectrum = resultSequence.PhysicalSample;
                // When the swapped result belongs to this same sequence, the dependent standard
                // stands in for the sample if it has measurements for the slot, otherwise its
                // master standard; a null master ends the update without repainting.
                if (result.Swapped != null && result.Swapped.Sequence == resultSequence.Sequence)
                {
                    IDependentStandard dependentStandard = result.DependentStandard;
                    if (dependentStandard.GetHasSpectrumMeasCollection(slot))
                        sampleSpectrum = dependentStandard;
                    else
                        sampleSpectrum = dependentStandard.MasterStandard;
                    if (sampleSpectrum == null)
                        return;
                }

                // As for the standard, missing or empty measurements end the update early and keep
                // the previous drawing.
                IEnumerator<ISpectrumMeas> specEnum = sampleSpectrum.GetCompatibleSpectrumMeasEnum(slot);
                if (specEnum == null)
                {
                    return;
                }
                if (!specEnum.MoveNext())
                {
                    return;
                }
                ISpectrumLegacy sampleSpectrumLegacy = specEnum.Current.DefaultOverWhiteSpectrum;
                if (sampleSpectrumLegacy != null)
                {
                    includeGloss = sampleSpectrumLegacy.SpectrumConditions.SpecularIncluded;
                    ColorCoordinateDS.ColorCoordinateRow colorCoordinateRow = sampleSpectrumLegacy.GetColorCoordinate(coordCalcCondition).ColorCoordinate[0];
                    sample = new Sample(colorCoordinateRow.L, colorCoordinateRow.a, colorCoordinateRow.b, colorCoordinateRow.R, colorCoordinateRow.G, colorCoordinateRow.B, 0);
                    sample.Name = sampleSpectrum.Name;
                    toolTipController.SetToolTip(panelStd, makeTooltipp(sample));
                    toolTipController.SetTitle(panelStd, Localization.Abstractions.Literals.Instance.GetLiteral("SAMPLE")+"(" + sample.Name + ")");
                }
            }


            // Colordiff turns the delta type, weights, standard and tolerance into one axis value
            // per direction; all six are taken around std, not around the sample.
            aPlus = Colordiff.GetAPlus(deltaType, k, std, dE);
            aMinus = Colordiff.GetAMinus(deltaType, k, std, dE);
            bPlus = Colordiff.GetBPlus(deltaType, k, std, dE);
            bMinus = Colordiff.GetBMinus(deltaType, k, std, dE);
            LPlus = Colordiff.GetLPlus(deltaType, k, std, dE);
            LMinus = Colordiff.GetLMinus(deltaType, k, std, dE);

            // The coordinate condition can require gloss to be subtracted for the standard's
            // sample type, which overrides the specular flag read above.
            if (coordCalcCondition.GetSubtractGloss(standard.SampleType))
                includeGloss = false;

            // Each deviation sample copies std and changes only one of L*, a* or b*. Repaint later
            // reads its R, G and B for the square's colour.
            LPlusSample = new Sample(LPlus, std.a, std.b, 0, includeGloss, coordCalcCondition, BandpassCorrectedState.NotCorrected);
            LMinusSample = new Sample(LMinus, std.a, std.b, 0, includeGloss, coordCalcCondition, BandpassCorrectedState.NotCorrected);
            aPlusSample = new Sample(std.L, aPlus, std.b, 0, includeGloss, coordCalcCondition, BandpassCorrectedState.NotCorrected);
            aMinusSample = new Sample(std.L, aMinus, std.b, 0, includeGloss, coordCalcCondition, BandpassCorrectedState.NotCorrected);
            bPlusSample = new Sample(std.L, std.a, bPlus, 0, includeGloss, coordCalcCondition, BandpassCorrectedState.NotCorrected);
            bMinusSample = new Sample(std.L, std.a, bMinus, 0, includeGloss, coordCalcCondition, BandpassCorrectedState.NotCorrected);
            // Tooltip body lists the deviation sample's coordinates; the title adds the limit
            // description and the direction.
            toolTipController.SetToolTip(panelLPlus, makeTooltipp(LPlusSample));
            toolTipController.SetTitle(panelLPlus, title + " ->L*+");
            toolTipController.SetToolTip(panelLMinus, makeTooltipp(LMinusSample));
            toolTipController.SetTitle(panelLMinus, title + " ->L*-");
            toolTipController.SetToolTip(panelAPlus, makeTooltipp(aPlusSample));
            toolTipController.SetTitle(panelAPlus, title + " ->a*+");
            toolTipController.SetToolTip(panelAMinus, makeTooltipp(aMinusSample));
            toolTipController.SetTitle(panelAMinus, title + " ->a*-");
            toolTipController.SetToolTip(panelBPlus, makeTooltipp(bPlusSample));
            toolTipController.SetTitle(panelBPlus, title + " ->b*+");
            toolTipController.SetToolTip(panelBMinus, makeTooltipp(bMinusSample));
            toolTipController.SetTitle(panelBMinus, title + " ->b*-");

            // Repaints unless initialisation is in progress or the control is in the designer.
            OnChanged();
        }


        /// <summary>
        /// Renders at the control's current size.
        /// </summary>
        public System.Drawing.Bitmap GetImage()
        {
            return this.GetImage(Width, Height);
        }

        /// <summary>
        /// Gets this control as an <see cref="Image"/>.
        /// </summary>
        /// <param name="width">The required width.</param>
        /// <param name="height">The required height.</param>
        /// <returns>The image.</returns>
        public System.Drawing.Bitmap GetImage(int width, int height)
        {
            // The detacher is hidden and the background turned white so neither appears in the
            // image. Size and colour are then restored, and the layout is recomputed for the
            // restored size. The caller owns and must dispose the returned bitmap.
            bool showDetacher = ShowDetacher;
            ShowDetacher = false;

            var image = new Bitmap(width, height);
            var originalSize = Size;
            Size = new Size(width, height);
            var tempcolor = BackColor;
            BackColor = Color.White;
            DrawToBitmap(image, new Rectangle(0, 0, width, height));
            BackColor = tempcolor;
            Size = originalSize;
            ColorDevChart_Resize(this, new EventArgs());

            ShowDetacher = showDetacher;

            return image;
        }

        /// <summary>
        /// IRepaintable entry point drawing the chart into a width×height area at the origin of g.
        /// </summary>
        public void Repaint(Graphics g, int width, int height)
        {
            Repaint(g, new Rectangle(0, 0, width, height));
        }

        /// <summary>
        /// Recomputes the geometry for bounds and then paints axes and squares onto g. Printing to
        /// a different rectangle therefore moves the stored square locations until the next resize
        /// or paint restores them.
        /// </summary>
        public void Repaint(Graphics g, Rectangle bounds)
        {
            int x = bounds.X;
            int y = bounds.Y;
            int height = bounds.Height;
            int width = bounds.Width;

            SetSize(x, y, width, height);
            var literals = Localization.Abstractions.Literals.Instance;

            Font labelFont = new Font(FontFamily.GenericSansSerif, 8);
            SolidBrush labelBrush = new SolidBrush(Color.Black);
            Pen pen = new Pen(Color.Black);
            // L axis: vertical line through the centre column, from 18 px above the L+ square to
            // 18 px below the L− square.
            float startX = (float)(plusLLocation.X + sideLength / 2d);
            float startY = plusLLocation.Y - COORD_OVERHANG;
            float endX = (float)(minusLLocation.X + sideLength / 2d);
            float endY = minusLLocation.Y + sideLength + COORD_OVERHANG;
            g.DrawLine(pen, startX, startY, endX, endY);
            g.DrawString(literals.GetLiteral("Coord L"), labelFont, labelBrush, new Point((int)(startX + 4), (int)(startY + 3)));

            // a axis: horizontal line through the middle row, from left of a− to 18 px right of
            // a+.
            startX = minusALocation.X - COORD_OVERHANG;
            startY = (float)(minusALocation.Y + sideLength / 2d);
            endX = (float)(plusALocation.X + sideLength + 18);
            endY = (float)(plusALocation.Y + sideLength / 2d);
            g.DrawLine(pen, startX, startY, endX, endY);
            g.DrawString(literals.GetLiteral("Coord a"), labelFont, labelBrush, new Point((int)(endX - 9 - 5), (int)(endY - 15)));

            // b axis: diagonal from below-left of the b− square (bottom-left) to above-right of
            // the b+ square (top-right).
            startX = minusBLocation.X - COORD_OVERHANG;
            startY = minusBLocation.Y + sideLength + COORD_OVERHANG;
            endX = plusBLocation.X + sideLength + COORD_OVERHANG;
            endY = plusBLocation.Y - COORD_OVERHANG;
            g.DrawLine(pen, startX, startY, endX, endY);
            g.DrawString(literals.GetLiteral("Coord b"), labelFont, labelBrush, new Point((int)(endX - 9 - 5), (int)(endY + 9 + 5)));

            // The centre colour is passed through CheckRGB as well, so std or sample channel values
            // outside 0-255 are clamped.
            Color stdColor = showStandard ? Color.FromArgb(CheckRGB(std.R), CheckRGB(std.G), CheckRGB(std.B)) : Color.FromArgb(CheckRGB(sample.R), CheckRGB(sample.G), CheckRGB(sample.B));
            Color LPlusCol = Color.FromArgb(CheckRGB(LPlusSample.R), CheckRGB(LPlusSample.G), CheckRGB(LPlusSample.B));
            Color LMinusCol = Color.FromArgb(CheckRGB(LMinusSample.R), CheckRGB(LMinusSample.G), CheckRGB(LMinusSample.B));
            Color aPlusCol = Color.FromArgb(CheckRGB(aPlusSample.R), CheckRGB(aPlusSample.G), CheckRGB(aPlusSample.B));
            Color bPlusCol = Color.FromArgb(CheckRGB(bPlusSample.R), CheckRGB(bPlusSample.G), CheckRGB(bPlusSample.B));
            Color aMinusCol = Color.FromArgb(CheckRGB(aMinusSample.R), CheckRGB(aMinusSample.G), CheckRGB(aMinusSample.B));
            Color bMinusCol = Color.FromArgb(CheckRGB(bMinusSample.R), CheckRGB(bMinusSample.G), CheckRGB(bMinusSample.B));
            // Panels show the colours on screen; the FillRectangle calls below put the same
            // squares on g itself, which is what a printout or other surface receives.
            panelStd.BackColor = stdColor;
            panelLPlus.BackColor = LPlusCol;
            panelLMinus.BackColor = LMinusCol;
            panelAPlus.BackColor = aPlusCol;
            panelAMinus.BackColor = aMinusCol;
            panelBPlus.BackColor = bPlusCol;
            panelBMinus.BackColor = bMinusCol;

            g.FillRectangle(new SolidBrush(stdColor), new Rectangle(stdLocation, sizeOfSquare));
            g.FillRectangle(new SolidBrush(LPlusCol), new Rectangle(plusLLocation, sizeOfSquare));
            g.FillRectangle(new SolidBrush(LMinusCol), new Rectangle(minusLLocation, sizeOfSquare));
            g.FillRectangle(new SolidBrush(aPlusCol), new Rectangle(plusALocation, sizeOfSquare));
            g.FillRectangle(new SolidBrush(bPlusCol), new Rectangle(plusBLocation, sizeOfSquare));
            g.FillRectangle(new SolidBrush(aMinusCol), new Rectangle(minusALocation, sizeOfSquare));
            g.FillRectangle(new SolidBrush(bMinusCol), new Rectangle(minusBLocation, sizeOfSquare));
        }

        /// <summary>
        /// Replaces the standard, sample and all deviation samples with empty ones and repaints; k,
        /// title and showStandard keep their values.
        /// </summary>
        public void Reset()
        {
            std = new Coordinates();
            sample = new Sample();
            LPlusSample = new Sample();
            LMinusSample = new Sample();
            aPlusSample = new Sample();
            aMinusSample = new Sample();
            bPlusSample = new Sample();
            bMinusSample = new Sample();
            OnChanged();
        }

        #endregion




        #region Private

        /// <summary>
        /// SizeChanged only repaints; the matching Resize handler recomputes geometry and moves the
        /// panels.
        /// </summary>
        private void ColorDevChart_SizeChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Painting the client area also recomputes the square geometry for the control's
            // current size.
            Repaint(e.Graphics, ClientRectangle);
        }

        /// <summary>
        /// Repaint requests arriving during initialisation are dropped; EndInit issues one
        /// afterwards.
        /// </summary>
        private void OnChanged()
        {
            if (inInit || DesignMode)
            {
                return;
            }
            Refresh();
        }

        /// <summary>
        /// Keeps the panel positions in step with the client area whenever the control is resized.
        /// </summary>
        private void ColorDevChart_Resize(object sender, EventArgs e)
        {
            SetSize(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width, ClientRectangle.Height);
            LayoutPanels();
        }

        /// <summary>
        /// Every panel gets the same square size; each location comes from the matching field set
        /// by SetSize.
        /// </summary>
        private void LayoutPanels()
        {
            panelStd.Size = panelAMinus.Size = panelAPlus.Size = panelBMinus.Size = panelBPlus.Size = panelLMinus.Size = panelLPlus.Size = sizeOfSquare;
            panelStd.Location = stdLocation;
            panelLPlus.Location = plusLLocation;
            panelLMinus.Location = minusLLocation;
            panelAPlus.Location = plusALocation;
            panelBPlus.Location = plusBLocation;
            panelAMinus.Location = minusALocation;
            panelBMinus.Location = minusBLocation;
        }

        /// <summary>
        /// Fits a 3×3 grid of squares into the largest centred square with a margin of 5% of the
        /// shorter side. For 300×200 at the origin: shorter side 200, spacing 10, sideLength
        /// (200−20)/3 = 60, grid span 200, offsetX 50 and offsetY 0, so the centre square sits at
        /// (120, 70). Squares touch each other; the spacing lies only around the grid.
        /// </summary>
        private void SetSize(int x, int y, int width, int height)
        {
            sideLength = height > width ? width : height;
            int spacing = (int)(0.05 * sideLength);

            // Integer division truncates, so the squares may leave a few pixels unused.
            sideLength = Convert.ToInt32((sideLength - 2 * spacing) / 3);

            int allSquareSize = 3 * sideLength + 2 * spacing;
            int offsetX = x + (width - allSquareSize) / 2;
            int offsetY = y + (height - allSquareSize) / 2;
            sizeOfSquare = new Size(sideLength, sideLength);
            // Layout: L+ top centre, L− bottom centre, a− middle left, a+ middle right, b+ top
            // right, b− bottom left, standard in the middle.
            stdLocation = new Point(offsetX + spacing + sideLength, offsetY + spacing + sideLength);
            plusLLocation = new Point(offsetX + spacing + sideLength, offsetY + spacing);
            minusLLocation = new Point(offsetX + spacing + sideLength, offsetY + spacing + 2 * sideLength);
            plusALocation = new Point(offsetX + spacing + 2 * sideLength, offsetY + spacing + sideLength);
            plusBLocation = new Point(offsetX + spacing + 2 * sideLength, offsetY + spacing);
            minusALocation = new Point(offsetX + spacing, offsetY + spacing + sideLength);
            minusBLocation = new Point(offsetX + spacing, offsetY + spacing + 2 * sideLength);
        }

        /// <summary>
        /// Clamps a channel to 0–255 so Color.FromArgb accepts it: 300 becomes 255 and −4 becomes
        /// 0.
        /// </summary>
        private static int CheckRGB(int ret)
        {
            ret = ret > 255 ? 255 : ret;
            return (ret < 0 ? 0 : ret);
        }

        /// <summary>
        /// Builds a multiline tooltip with L*, a*, b*, C* and h° to two decimals (for example 52.3
        /// shows as "52.30", with the culture's decimal separator) and R, G and B as plain numbers.
        /// </summary>
        private static string makeTooltipp(Coordinates coords)
        {
            return "L*=" + coords.L.ToString("f2") + "\na*=" + coords.a.ToString("f2") + "\nb*=" + coords.b.ToString("f2") + "\nC*=" + coords.C.ToString("f2") +
                   "\nh°=" + coords.h.ToString("f2") + "\nR=" + coords.R + "\nG=" + coords.G + "\nB=" + coords.B;
        }

        #endregion

        #region Implementation of ISupportInitialize

        public void BeginInit()
        {
            // Repaints stay suppressed until EndInit.
            inInit = true;
        }

        /// <summary>
        /// Signals the object that initialization is complete.
        /// </summary>
        public void EndInit()
        {
            // Clears the flag and then catches up with a single repaint.
            inInit = false;
            OnChanged();
        }
        #endregion

        /// <summary>
        /// Shift+double-click on the control or on any of its panels renders the chart at its
        /// current size and asks where to save it as PNG; a plain double-click does nothing.
        /// </summary>
        private void ColorDevChart_DoubleClick(object sender, EventArgs e)
        {
            if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
            {
                PNGSaver.AskForNameAndSave(GetImage());
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components, including the tooltip controller, only during explicit
            // disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorDevChart));
            panelLMinus = new Panel();
            panelLPlus = new Panel();
            panelBMinus = new Panel();
            panelBPlus = new Panel();
            panelAMinus = new Panel();
            panelAPlus = new Panel();
            panelStd = new Panel();
            toolTipController = new ToolTipController(components);
            SuspendLayout();
            // 
            // panelLMinus
            // 
            panelLMinus.BackColor = Color.White;
            resources.ApplyResources(panelLMinus, "panelLMinus");
            panelLMinus.Name = "panelLMinus";
            panelLMinus.DoubleClick += ColorDevChart_DoubleClick;
            // 
            // panelLPlus
            // 
            panelLPlus.BackColor = Color.White;
            resources.ApplyResources(panelLPlus, "panelLPlus");
            panelLPlus.Name = "panelLPlus";
            panelLPlus.Tag = "";
            panelLPlus.DoubleClick += ColorDevChart_DoubleClick;
            // 
            // panelBMinus
            // 
            panelBMinus.BackColor = Color.White;
            resources.ApplyResources(panelBMinus, "panelBMinus");
            panelBMinus.Name = "panelBMinus";
            toolTipController.SetToolTip(panelBMinus, resources.GetString("panelBMinus.ToolTip"));
            panelBMinus.DoubleClick += ColorDevChart_DoubleClick;
            // 
            // panelBPlus
            // 
            panelBPlus.BackColor = Color.White;
            resources.ApplyResources(panelBPlus, "panelBPlus");
            panelBPlus.Name = "panelBPlus";
            panelBPlus.DoubleClick += ColorDevChart_DoubleClick;
            // 
            // panelAMinus
            // 
            panelAMinus.BackColor = Color.White;
            resources.ApplyResources(panelAMinus, "panelAMinus");
            panelAMinus.Name = "panelAMinus";
            panelAMinus.DoubleClick += ColorDevChart_DoubleClick;
            // 
            // panelAPlus
            // 
            panelAPlus.BackColor = Color.White;
            resources.ApplyResources(panelAPlus, "panelAPlus");
            panelAPlus.Name = "panelAPlus";
            panelAPlus.DoubleClick += ColorDevChart_DoubleClick;
            // 
            // panelStd
            // 
            panelStd.BackColor = Color.White;
            resources.ApplyResources(panelStd, "panelStd");
            panelStd.Name = "panelStd";
            panelStd.DoubleClick += ColorDevChart_DoubleClick;
            // 
            // toolTipController
            // 
            toolTipController.AutoPopDelay = 50000;
            // 
            // ColorDevChart
            // 
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(panelLMinus);
            Controls.Add(panelBMinus);
            Controls.Add(panelAMinus);
            Controls.Add(panelAPlus);
            Controls.Add(panelStd);
            Controls.Add(panelLPlus);
            Controls.Add(panelBPlus);
            Name = "ColorDevChart";
            resources.ApplyResources(this, "$this");
            DoubleClick += ColorDevChart_DoubleClick;
            Resize += ColorDevChart_Resize;
            SizeChanged += ColorDevChart_SizeChanged;
            Controls.SetChildIndex(panelBPlus, 0);
            Controls.SetChildIndex(panelLPlus, 0);
            Controls.SetChildIndex(panelStd, 0);
            Controls.SetChildIndex(panelAPlus, 0);
            Controls.SetChildIndex(panelAMinus, 0);
            Controls.SetChildIndex(panelBMinus, 0);
            Controls.SetChildIndex(panelLMinus, 0);
            ResumeLayout(false);
        }

        #endregion
    }
}
