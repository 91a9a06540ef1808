/*
 * Provides a read-only, borderless, transparent MemoEdit for use as a multi-line label. Assigned
 * text is normalised, and after every text change the control measures the height it needs and
 * shows a vertical scrollbar only when the text would not fit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Utils.Drawing;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;

namespace Selratia.Controls.UI
{
    public class MultilineLabelControl : MemoEdit
    {
        public MultilineLabelControl()
        {
            this.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.Properties.ReadOnly = true;
            this.BorderStyle = BorderStyles.NoBorder;
            this.BackColor = System.Drawing.Color.Transparent;
            this.TextChanged += new EventHandler(this.MemoEdit_TextChanged);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Text
        {
            set
            {
                // Example: "a\r\n\r\nb\n" becomes "a\n\nb\n", then "a\nb\n", then "a\r\nb\r\n",
                // and is trimmed to "a\r\nb". Because the pass runs once, three line breaks in a
                // row still leave one blank line.
                string text = value;
                text = text.Replace("\r\n", "\n");
                text = text.Replace("\n\n", "\n");
                text = text.Replace("\n", "\r\n");
                text = text.Trim(new char[] { ' ', '\n', '\r', '\t' });
                base.Text = text;
            }
        }

        private void MemoEdit_TextChanged(object sender, EventArgs e)
        {
            var vi = this.GetViewInfo() as MemoEditViewInfo;
            DevExpress.Utils.Drawing.GraphicsCache cache = new DevExpress.Utils.Drawing.GraphicsCache(this.CreateGraphics());

            var heightViewInfo = vi as IHeightAdaptable;
            // Measures the text height at the width of the editor's text area.
            var height = heightViewInfo.CalcHeight(cache, vi.MaskBoxRect.Width);

            ObjectInfoArgs ee = new ObjectInfoArgs();
            ee.Bounds = new Rectangle(0, 0, vi.ClientRect.Width, height);
            // Adds the border back to that height so the result can be compared with the control's
            // outer Height.
            var rect = vi.BorderPainter.CalcBoundsByClientRectangle(ee);
            cache.Dispose();

            this.Properties.ScrollBars = rect.Height > this.Height ? ScrollBars.Vertical : ScrollBars.None;
        }
    }
}
