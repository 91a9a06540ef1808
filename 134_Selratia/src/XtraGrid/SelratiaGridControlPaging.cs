/*
 * Grid control whose embedded navigator hides the editing and page-step buttons and hosts a
 * numeric page box, ResultPageSpinEdit. The navigator is built for a SelratiaGridViewPaging main
 * view. Four placeholder custom buttons reserve width, and the spin edit is resized and
 * repositioned from that count each time the navigator changes size.
 */
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.Utils;

namespace Selratia.XtraGrid
{
    public class SelratiaGridControlPaging : SelratiaGridControl
    {
        public SpinEdit ResultPageSpinEdit = new SpinEdit { Padding = new System.Windows.Forms.Padding(1), Margin = new System.Windows.Forms.Padding(0) };

        private int placeHolderButtonCount;
        private ColibriControlNavigator navigator;

        protected override ControlNavigator CreateEmbeddedNavigator()
        {
            // A MainView that is not a SelratiaGridViewPaging is passed as null.
            navigator = new ColibriControlNavigator(this, MainView as SelratiaGridViewPaging);

            navigator.Buttons.NextPage.Visible = false;
            navigator.Buttons.PrevPage.Visible = false;
            navigator.Buttons.Append.Visible = false;
            navigator.Buttons.Remove.Visible = false;
            navigator.Buttons.Edit.Visible = false;
            navigator.Buttons.CancelEdit.Visible = false;

            var placeHolderButton = new NavigatorCustomButton { Index = 6 };
            // The same button instance is added four times; only the array length matters for
            // sizing.
            var placeHolderButtons = new NavigatorCustomButton[] { placeHolderButton, placeHolderButton, placeHolderButton, placeHolderButton};
            placeHolderButtonCount = placeHolderButtons.Length;
            navigator.CustomButtons.AddRange(placeHolderButtons);

            ResultPageSpinEdit.Properties.MinValue = 1;
            ResultPageSpinEdit.Properties.EditMask = "N0";
            ResultPageSpinEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            navigator.Controls.Add(ResultPageSpinEdit);

            SetSpinEditSizePosition();

            navigator.SizeChanged += OnEmbeddedNavigator_SizeChanged;

            return navigator;
        }

        protected override void OnEmbeddedNavigator_SizeChanged(object sender, System.EventArgs e)
        {
            base.OnEmbeddedNavigator_SizeChanged(sender, e);
            SetSpinEditSizePosition();
        }

        private void SetSpinEditSizePosition()
        {
            if (navigator != null)
            {       
                // Assumes the NextPage image list is an ImageCollection; the cast throws
                // otherwise.
                int buttonImageWidth = ((ImageCollection)navigator.Buttons.NextPage.ImageList).ImageSize.Width;
                // Example: 16-pixel images and margins of 3 and 3 give 16 * 4 - 6 = 58 pixels
                // wide.
                int resultPageSpinEditWidth = (buttonImageWidth * placeHolderButtonCount) - (navigator.Margin.Left + navigator.Margin.Right);

                ResultPageSpinEdit.Size = new Size(resultPageSpinEditWidth, navigator.Height);
                // Right-aligned, leaving one image width plus one pixel and both margins to its
                // right. With the numbers above and Right = 400: 400 - 58 - 16 - 1 - 6 = 319.
                ResultPageSpinEdit.Location = new Point(navigator.Right - resultPageSpinEditWidth - buttonImageWidth - 1 - navigator.Margin.Left - navigator.Margin.Right, 0);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (navigator != null)
            {
                // The size handler is detached only after the base dispose has run.
                navigator.SizeChanged -= OnEmbeddedNavigator_SizeChanged;
            }
        }
    }
}
