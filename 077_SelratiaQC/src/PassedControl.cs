/*
 * Draws the verdict itself. Setting Passed stores it, takes Text from the translated name or else
 * the untranslated one, and requests a repaint. OnPaint fills the client area with the verdict's
 * opaque colour, or with BackColor when there is no verdict, and centres Text on it in ForeColor.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Domain.Interfaces.Biz;

namespace Selratia.QC
{
    /// <summary>
    /// Shows a pass/fail verdict (the job's overall result in the QC editor): its name on the
    /// verdict's colour.
    /// </summary>
    public class PassedControl : XtraUserControl
    {
        private IPassed passed;

        public PassedControl()
        {
            // All drawing goes through OnPaint with double buffering, and a resize repaints so the
            // text stays centred.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        /// <summary>The verdict shown; null shows nothing.</summary>
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IPassed Passed
        {
            get { return passed; }
            set
            {
                // Assigning the same reference again leaves Text and the painting untouched.
                if (passed != value)
                {
                    passed = value;
                    Text = passed == null ? string.Empty : (passed.Name ?? passed.NameUntranslated ?? string.Empty);
                    Invalidate();
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Color back = BackColor;
            if (passed != null)
            {
                back = Color.FromArgb(passed.ColorOpaque.A, passed.ColorOpaque.R, passed.ColorOpaque.G, passed.ColorOpaque.B);
            }

            using (var brush = new SolidBrush(back))
            {
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }

            // Names wider than the control are cut off with an ellipsis.
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
