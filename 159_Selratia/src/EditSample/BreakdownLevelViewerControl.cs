/*
 * Draws a column of equal-height bands, one per breakdown level with 100 added as the top band,
 * each showing its level as centred percentage text on white. Setting BreakdownLevels rebuilds the
 * list and redraws at once, and each paint redraws through CreateGraphics.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Selratia.EditSample
{
    public class BreakdownLevelViewerControl : XtraUserControl
    {
        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public BreakdownLevelViewerControl()
        {
            InitializeComponent();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList<double> BreakdownLevels
        {
            set
            {
                // Clearing first makes each assignment replace the shown levels; the given order
                // is drawn as-is below the 100 band.
                breakdownLevels.Clear();

                breakdownLevels.Add(100);
                breakdownLevels.AddRange(value);

                Repaint();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Repaint();
        }

        private void Repaint()
        {
            // Drawing errors are swallowed so Repaint does not throw out of the setter or OnPaint,
            // including the ArgumentException from a font size of 0 that a 1-pixel band produces.
            try
            {
                if (!IsDisposed)
                {
                    using (var graphics = CreateGraphics())
                    {
                        var whitePen = new SolidBrush(Color.White);
                        graphics.FillRectangle(whitePen, 0, 0, Bounds.Width, Bounds.Height);
                        var y = 0d;
                        // Example: Height 120 with three levels gives bands 40 high at y 0, 40 and
                        // 80. Before any assignment the list is empty, the division gives infinity
                        // and only the white fill is drawn.
                        var height = (double)Height / breakdownLevels.Count;
                        foreach (var d in breakdownLevels)
                        {
                            var rect = new Rectangle(0, (int)Math.Round(y), Width, (int)Math.Round(height));
                            DrawLevel(graphics, rect, d);
                            y += height;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private static void DrawLevel(Graphics graphics, Rectangle bounds, double level)
        {
            // Bands taller than 12 pixels get a margin leaving a 10-point font, e.g. height 40
            // gives margin 15; shorter bands use 0.5, so height 8 gives size 7.
            var margin = bounds.Height - 10 - 2 > 0
                ? (bounds.Height - 10) / 2.0
                : 0.5;

            var textHeight = bounds.Height - 2 * margin;
            // "0.##" keeps at most two decimals: 25.5 shows as "25.5%", 100 as "100%".
            var s = level.ToString("0.##") + "%";
            var font = new Font("Tahoma", (float)textHeight);
            var textSize = TextRenderer.MeasureText(s, font);

            var blackBrush = new SolidBrush(Color.Black);
            // Text wider than the band starts at its left edge rather than a negative x; y is not
            // clamped.
            var x = Math.Max(0, (bounds.Width - textSize.Width) / 2);
            var y = (bounds.Height - textSize.Height) / 2;
            graphics.DrawString(s, font, blackBrush, bounds.Left + x, bounds.Top + y);
        }

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion

        private readonly List<double> breakdownLevels = new List<double>();
    }
}
