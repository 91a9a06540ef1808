using System.Drawing;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using DevExpress.XtraEditors;

namespace Selratia.Admin
{
    /// <summary>
    /// Asks which ingredients of the calibration samples take part in the optical data
    /// calculation. There is one check box per ingredient slot of the samples (the optical data
    /// calculation reads <see cref="Selected"/> index by index against
    /// CalibrationSampleBO.Ingredients); empty slots are left out and stay unselected. The first
    /// four slots start checked, as the editor selects them for an opaque binder.
    /// </summary>
    public class CalculateOpticalDataForm : XtraForm
    {
        private const int SlotCount = 6;

        /// <summary>The calibration samples whose ingredients are offered; set before ShowDialog.</summary>
        public CalibrationSampleBO calibrationSamples;

        private readonly CheckedListBox checkedListIngredients;
        private readonly SimpleButton buttonOk;
        private readonly SimpleButton buttonCancel;
        private readonly int[] slotOfItem = new int[SlotCount];
        private bool[] selected = new bool[SlotCount];

        public CalculateOpticalDataForm()
        {
            checkedListIngredients = new CheckedListBox { Name = "checkedListIngredients", Location = new Point(12, 12), Size = new Size(300, 124), CheckOnClick = true };
            buttonOk = new SimpleButton { Name = "buttonOk", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(156, 146), Size = new Size(75, 23) };
            buttonCancel = new SimpleButton { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(237, 146), Size = new Size(75, 23) };
            buttonOk.Click += (s, e) => TakeSelection();
            Controls.Add(checkedListIngredients);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            ClientSize = new Size(324, 181);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Calculate optical data";
            Load += (s, e) => FillList();
        }

        /// <summary>One flag per ingredient slot of the calibration samples, as chosen on OK.</summary>
        public bool[] Selected => selected;

        private void FillList()
        {
            checkedListIngredients.Items.Clear();
            ColorantSetDS.IngredientRow[] ingredients = calibrationSamples?.Ingredients ?? new ColorantSetDS.IngredientRow[0];
            for (int slot = 0; slot < SlotCount && slot < ingredients.Length; slot++)
            {
                if (ingredients[slot] == null)
                {
                    continue;
                }
                slotOfItem[checkedListIngredients.Items.Count] = slot;
                checkedListIngredients.Items.Add(ingredients[slot].Name, slot < 4);
            }
        }

        private void TakeSelection()
        {
            selected = new bool[SlotCount];
            for (int item = 0; item < checkedListIngredients.Items.Count; item++)
            {
                selected[slotOfItem[item]] = checkedListIngredients.GetItemChecked(item);
            }
        }
    }
}
