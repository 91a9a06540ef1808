/*
 * Color preview that closes its parent form, if any, on a click.
 */
using System.Windows.Forms;

namespace Selratia.Controls
{
    public class FullScreenColorPreviewControl : ColorPreviewControl
    {
        protected override void OnMouseClick(MouseEventArgs e)
        {
            this.ParentForm?.Close();
        }
    }
}
