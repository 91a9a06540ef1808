/*
 * Abstract panel base that sets an extra extended window style bit when its handle is created and
 * skips all painting of its own.
 */
using System.Windows.Forms;

namespace Selratia.Controls
{
    public abstract class TransPanel : DevExpress.XtraEditors.PanelControl
    {
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // The OR keeps every style bit the base already set.
                cp.ExStyle = cp.ExStyle | 0x20;
                return cp;
            }
        }

        private void Clear()
        {
            if (Parent is not null)
            {
                System.Drawing.Rectangle rc =
                    new System.Drawing.Rectangle(Location, this.Size);
                // Location is in parent coordinates, so this repaints exactly the covered area,
                // children included.
                Parent.Invalidate(rc, true);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
        }
    }
}
