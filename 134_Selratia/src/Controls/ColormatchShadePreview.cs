using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Colorimetry;
using Selratia.Controls.UI;

namespace Selratia.Controls
{
    /// <summary>
    /// The colour-matching shade preview under one illuminant/observer: the substrate fills the
    /// upper half (over white) and the lower half (over black); on it the target sits on the left,
    /// the predicted sample on the right and the physical sample across the middle, each in its
    /// colour over white above and over black below.
    /// </summary>
    public class ColormatchShadePreview : DetachableUserControl, ISupportInitialize, Selratia.Print.IRepaintable
    {
        private IDependentStandard target;
        private ISample physical;
        private ISample substrate;
        private ISample predicted;
        private ICoordCalcCondition coordCalcCondition;
        private bool inInit;

        /// Colours worked out by UpdateView (Color.Empty where there is nothing to show).
        private Color substrateWhite, substrateBlack, targetWhite, targetBlack, physicalWhite, physicalBlack, predictedWhite, predictedBlack;

        public ColormatchShadePreview()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>The gap left and right of the samples, as a fraction of the width.</summary>
        [DefaultValue(0.05)]
        public double Horizontalnset { get; set; } = 0.05;

        /// <summary>The gap above and below the samples, as a fraction of the height.</summary>
        [DefaultValue(0.05)]
        public double VerticalInset { get; set; } = 0.05;

        /// <summary>Shows the over-white colours over the whole height (over-black measurements are not shown).</summary>
        [DefaultValue(false)]
        public bool IgnoreOverBlack { get; set; }

        [DefaultValue(null)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IDependentStandard Target
        {
            get => target;
            set
            {
                target = value;
                UpdateView();
            }
        }

        [DefaultValue(null)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ISample Physical
        {
            get => physical;
            set
            {
                physical = value;
                UpdateView();
            }
        }

        [DefaultValue(null)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ISample Substrate
        {
            get => substrate;
            set
            {
                substrate = value;
                UpdateView();
            }
        }

        [DefaultValue(null)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ISample Predicted
        {
            get => predicted;
            set
            {
                predicted = value;
                UpdateView();
            }
        }

        /// <summary>Takes target, substrate, physical and predicted sample of a calculation result; without a physical sample the preview is cleared.</summary>
        [DefaultValue(null)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IResultSequence ResultSequence
        {
            set
            {
                if (value != null && value.HasPhysicalSample)
                {
                    target = value.DependentStandard;
                    substrate = target?.Substrate;
                    physical = value.PhysicalSample;
                    predicted = value.PredictedSample;
                }
                else
                {
                    target = null;
                    substrate = null;
                    physical = null;
                    predicted = null;
                }

                UpdateView();
            }
        }

        /// <summary>The illuminant and observer the colours are shown under; the global default when none is set.</summary>
        [DefaultValue(null)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        /// <summary>
        /// Shows a whole recipe sequence: its target, its physical and its predicted sample.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Selratia.BusinessObject.RecipeSequenceImpl RecipeSequence
        {
            set
            {
                Target = value.TargetSample;
                Physical = value.PhysicalSample;
                Predicted = value.PredictedSample;
            }
        }

        public ICoordCalcCondition CoordCalcCondition
        {
            get => coordCalcCondition;
            set
            {
                coordCalcCondition = value;
                UpdateView();
            }
        }

        private ICoordCalcCondition Condition => coordCalcCondition ?? CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND;

        /// <summary>
        /// The colour and coordinates (over white) of the sample the preview stands for: the
        /// physical sample, else the predicted one, else the target; null when there is none.
        /// </summary>
        public ColorAndCoords GetDefaultColorAndCoords()
        {
            ISample sample = physical ?? predicted ?? target;
            return sample == null ? null : new ColorAndCoords(sample, Condition);
        }

        /// <summary>
        /// The colour coordinates of the sample's first default measurement, over white or over
        /// black, under the condition; null when the sample has no such measurement.
        /// </summary>
        public static ColorCoordinateDS.ColorCoordinateRow GetColorCoordinates(ISample sample, ICoordCalcCondition coordCalcCondition, bool overWhite)
        {
            IEnumerator<ISpectrumMeas> spectrumMeasEnum = sample.SpectrumMeasCollection.DefaultSpectrumMeasEnum;
            if (!spectrumMeasEnum.MoveNext() || spectrumMeasEnum.Current == null)
            {
                return null;
            }

            ISpectrumCollection spectrumCollection = overWhite ? spectrumMeasEnum.Current.OverWhiteSpectrum : spectrumMeasEnum.Current.OverBlackSpectrum;
            ColorCoordinateDS colorCoordinateDS = spectrumCollection?.GetColorCoordinate(coordCalcCondition);
            return colorCoordinateDS != null && colorCoordinateDS.ColorCoordinate.Count > 0 ? colorCoordinateDS.ColorCoordinate[0] : null;
        }

        public void UpdateView()
        {
            if (DesignMode || inInit)
            {
                return;
            }

            substrateWhite = ColorOf(substrate, true);
            substrateBlack = IgnoreOverBlack ? substrateWhite : ColorOf(substrate, false);
            targetWhite = ColorOf(target, true);
            targetBlack = IgnoreOverBlack ? targetWhite : ColorOf(target, false);
            physicalWhite = ColorOf(physical, true);
            physicalBlack = IgnoreOverBlack ? physicalWhite : ColorOf(physical, false);
            predictedWhite = ColorOf(predicted, true);
            predictedBlack = IgnoreOverBlack ? predictedWhite : ColorOf(predicted, false);
            Invalidate();
        }

        public Bitmap GetImage(int width, int height)
        {
            var image = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(image))
            {
                Paint(g, new Rectangle(0, 0, width, height));
            }

            return image;
        }

        /// <summary>Draws the preview into the given bounds (printing).</summary>
        public void Repaint(Graphics graphics, Rectangle bounds)
        {
            Paint(graphics, bounds);
        }

        public void BeginInit()
        {
            inInit = true;
        }

        public void EndInit()
        {
            inInit = false;
            UpdateView();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Paint(e.Graphics, ClientRectangle);
        }

        private void Paint(Graphics g, Rectangle bounds)
        {
            int half = bounds.Height / 2;
            var upper = new Rectangle(bounds.Left, bounds.Top, bounds.Width, half);
            var lower = new Rectangle(bounds.Left, bounds.Top + half, bounds.Width, bounds.Height - half);
            Fill(g, substrateWhite.IsEmpty ? BackColor : substrateWhite, upper);
            Fill(g, substrateBlack.IsEmpty ? BackColor : substrateBlack, lower);

            int w = (int)(bounds.Width / 2d - Horizontalnset * bounds.Width + 0.5);
            int h = (int)(half - VerticalInset * bounds.Height + 0.5);
            int x = bounds.Left + bounds.Width / 2;
            int y = bounds.Top + half;

            Fill(g, targetWhite, new Rectangle(x - w, y - h, w, h));
            Fill(g, targetBlack, new Rectangle(x - w, y, w, h));
            Fill(g, predictedWhite, new Rectangle(x, y - h, w, h));
            Fill(g, predictedBlack, new Rectangle(x, y, w, h));
            Fill(g, physicalWhite, new Rectangle(x - w / 2, y - h / 2, w, h / 2));
            Fill(g, physicalBlack, new Rectangle(x - w / 2, y, w, h / 2));
        }

        private static void Fill(Graphics g, Color color, Rectangle rectangle)
        {
            if (color.IsEmpty || rectangle.Width <= 0 || rectangle.Height <= 0)
            {
                return;
            }

            using (var brush = new SolidBrush(color))
            {
                g.FillRectangle(brush, rectangle);
            }
        }

        /// <summary>The preview colour of the sample's first measured angle, or Color.Empty.</summary>
        private Color ColorOf(ISample sample, bool overWhite)
        {
            if (sample == null)
            {
                return Color.Empty;
            }

            IEnumerator<ISpectrumMeas> spectrumMeasEnum = sample.SpectrumMeasCollection.DefaultSpectrumMeasEnum;
            if (!spectrumMeasEnum.MoveNext() || spectrumMeasEnum.Current == null)
            {
                return Color.Empty;
            }

            ISpectrumCollection spectrumCollection = overWhite ? spectrumMeasEnum.Current.OverWhiteSpectrum : spectrumMeasEnum.Current.OverBlackSpectrum;
            string preview = spectrumCollection?.GetColorPreview(Condition);
            if (string.IsNullOrEmpty(preview))
            {
                return Color.Empty;
            }

            // The preview holds one ARGB value per angle, separated by commas.
            return Color.FromArgb(int.Parse(preview.Split(',')[0], CultureInfo.InvariantCulture));
        }
    }
}
