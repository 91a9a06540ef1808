/*
 * A DevExpress user control that paints a color preview string as its background, can print a
 * centered percentage over it, and can draw small corner marks on top. ColorPreview, SetSample and
 * SetSpectrumMeas store the string and call Invalidate, so the next paint draws it. Repaint
 * renders into a caller's Graphics by running the background step and then the foreground step. A
 * click opens a full-screen preview, but only when the parent form has a given name.
 */
using Selratia.Biz.Interfaces;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Print;
using Selratia.Ui.Factory;
using DevExpress.XtraEditors;
using DevExpress.Skins;
using ISkinProvider = DevExpress.Skins.ISkinProvider;

namespace Selratia.Controls
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;

    public class ColorPreviewControl
        : XtraUserControl, IRepaintable
    {
        private string colorPreview;
        private bool horizontal = false;
        private bool drawUpperEdges = false;
        private bool drawLowerEdges = false;
        private IContainer components = null;
        /// <summary>
        /// A negative value means no percentage text; only values of zero or more are drawn. The
        /// one-argument SetSpectrumMeas does not reset it, so a level set earlier stays.
        /// </summary>
        private double breakdownLevel = -1;

        public ColorPreviewControl()
        {
            InitializeComponent();
        }

        [
        DefaultValue(false),
        Browsable(true)
        ]
        public bool Horizontal
        {
            [DebuggerStepThrough]
            get
            {
                return horizontal;
            }
            [DebuggerStepThrough]
            set
            {
                horizontal = value;
            }
        }

        [
        DefaultValue(false),
        Browsable(true)
        ]
        public bool DrawUpperEdges
        {
            [DebuggerStepThrough]
            get
            {
                return drawUpperEdges;
            }
            [DebuggerStepThrough]
            set
            {
                drawUpperEdges = value;
            }
        }

        [
        DefaultValue(false),
        Browsable(true)
        ]
        public bool DrawLowerEdges
        {
            [DebuggerStepThrough]
            get
            {
                return drawLowerEdges;
            }
            [DebuggerStepThrough]
            set
            {
                drawLowerEdges = value;
            }
        }

        public void SetSample(ISample sample)
        {
            colorPreview = sample?.ColorPreview;
            Invalidate();
        }

        public void SetSpectrumMeas(ISpectrumMeas meas)
        {
            colorPreview = meas?.ColorPreview;
            Invalidate();
        }

        [
        DefaultValue(false),
        Browsable(true)
        ]
        public bool IsMultiangle
        {
            get
            {
                // Null or comma-free strings give false; any comma makes the preview count as
                // multi-angle.
                return colorPreview != null && colorPreview.Contains(",");
            }
        }

        [
        DefaultValue(null),
        Browsable(true)
        ]
        public string ColorPreview
        {
            [DebuggerStepThrough]
            get
            {
                return colorPreview;
            }
            set
            {
                colorPreview = value;
                Invalidate();
            }
        }

        public void Repaint(Graphics g, Rectangle bounds)
        {
            if (DesignMode) return;
            PaintEventArgs pea = new PaintEventArgs(g, bounds);
            // Background comes first because it paints the preview over the whole rectangle;
            // calling OnPaint first would let the preview cover the corner marks.
            OnPaintBackground(pea);
            OnPaint(pea);
        }

        protected override void OnPaint(PaintEventArgs paintEventArg)
        {
            if (DesignMode) return;
            if (drawUpperEdges)
            {
                Graphics g = paintEventArg.Graphics;
                Pen p = new Pen(ForeColor);
                p.Width = 1;
                // Each mark is an L with arms about five pixels long; the top-left one runs (5,0)
                // to (0,0) to (0,5). The right side uses Width - 1 because that is the last
                // visible pixel column.
                g.DrawLines(p, new Point[] { new Point(5, 0), new Point(0, 0), new Point(0, 5) });
                g.DrawLines(p, new Point[] { new Point(Width - 6, 0), new Point(Width - 1, 0), new Point(Width - 1, 5) });
            }
            if (drawLowerEdges)
            {
                Graphics g = paintEventArg.Graphics;
                Pen p = new Pen(ForeColor);
                p.Width = 1;
                g.DrawLines(p, new Point[] { new Point(5, Height - 1), new Point(0, Height - 1), new Point(0, Height - 6) });
                g.DrawLines(p, new Point[] { new Point(Width - 6, Height - 1), new Point(Width - 1, Height - 1), new Point(Width - 1, Height - 6) });
            }
        }

        protected override void OnPaintBackground(PaintEventArgs paintEventArg)
        {
            if (DesignMode) return;
            PaintColorPreview(paintEventArg);
        }


        private void PaintColorPreview(PaintEventArgs paintEventArg)
        {
            if (DesignMode) return;
            Graphics g = paintEventArg.Graphics;
            Rectangle rect = new Rectangle(0, 0, Bounds.Width, Bounds.Height);
            // A fully transparent BackColor is replaced by the skin's form color. The assignment
            // changes the property itself, so later paints use the skin color.
            if (BackColor.A == 0)
            {
                Skin skin = CommonSkins.GetSkin(LookAndFeel);
                string skinName = DevExpress.Skins.CommonSkins.SkinForm;
                SkinElement element = skin[skinName];
                BackColor = element.Color.GetBackColor();
            }
            //draw preview image from color preview string
            C5.Interfaces.IDevExpressHelper helper = ServiceLocator.ObjectFactory?.Create<C5.Interfaces.IDevExpressHelper>();
            // If the object factory or the helper is null, no preview is drawn and no exception is
            // raised.
            helper?.DrawColorPreview(g, rect, BackColor, colorPreview, Horizontal);

            if (breakdownLevel >= 0)
            {
                // Above a height of 12 this always gives a 10-point font. For example, Height 30
                // gives rheight (30 - 10) / 2 = 10 and fontsize 30 - 20 = 10. At Height 12 or
                // less, rheight is 0.5, so fontsize is Height - 1.
                double rheight = ((Height - 10 - 2) > 0) ? ((Height - 10) / 2.0) : 0.5;
                double fontsize = Height - 2 * rheight;
                // Shows at most two decimals with no trailing zeros, so 7.5 becomes "7.5%" and 3
                // becomes "3%".
                string breakdownLevelString = breakdownLevel.ToString("0.##") + "%";
                Font font = new Font("Arial", (float)fontsize);
                Size size = TextRenderer.MeasureText(breakdownLevelString, font);
                var brush = new SolidBrush(Color.Black);
                // When the text is wider or taller than the control, the offsets go negative and
                // the text is clipped on both sides.
                int xcoord = (Width - size.Width) / 2;
                int ycoord = (Height - size.Height) / 2;
                g.DrawString(breakdownLevelString, font, brush, xcoord, ycoord);
            }
        }

        public void SetSpectrumMeas(ISpectrumMeas measurement, double newBreakdownLevel)
        {
            // The level is set before delegating so that the Invalidate raised by the inner call
            // repaints with the new value.
            breakdownLevel = newBreakdownLevel;
            SetSpectrumMeas(measurement);
        }

        protected override void OnMouseClick(System.Windows.Forms.MouseEventArgs e)
        {
            // On any other parent form, or with no parent form, the click does nothing.
            if (ParentForm?.Name == "TintingMainForm")
            {
                FullScreenColorPreviewForm fullPreviewForm = new FullScreenColorPreviewForm();
                fullPreviewForm.SetColorPreview(colorPreview);
                fullPreviewForm.Show();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Designer-owned components are released only on an explicit dispose, before the base
            // control is disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// AutoScaleMode None keeps the control's size from being scaled with font or DPI.
        /// ApplyResources then sets the designer-stored properties while layout is suspended.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ColorPreviewControl));
            SuspendLayout();
            // 
            // ColorPreviewControl
            // 
            AutoScaleMode = AutoScaleMode.None;
            Name = "ColorPreviewControl";
            resources.ApplyResources(this, "$this");
            ResumeLayout(false);
        }
    }
}
