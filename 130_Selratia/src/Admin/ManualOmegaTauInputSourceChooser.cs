using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Selratia.Admin
{
    /// <summary>
    /// Asks which ingredient's optical data the manual omega/tau entry edits (the binder, or the
    /// white or black it was calibrated with). Each item is shown by its name.
    /// </summary>
    public class ManualOmegaTauInputSourceChooser : XtraForm
    {
        private readonly ListBoxControl listBoxSources;
        private readonly SimpleButton buttonOk;
        private readonly SimpleButton buttonCancel;
        private readonly List<object> items = new List<object>();

        public ManualOmegaTauInputSourceChooser()
        {
            listBoxSources = new ListBoxControl { Name = "listBoxSources", Location = new Point(12, 12), Size = new Size(260, 120) };
            listBoxSources.DoubleClick += (s, e) => { if (listBoxSources.SelectedIndex >= 0) { DialogResult = DialogResult.OK; } };
            buttonOk = new SimpleButton { Name = "buttonOk", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(116, 142), Size = new Size(75, 23) };
            buttonCancel = new SimpleButton { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(197, 142), Size = new Size(75, 23) };
            Controls.Add(listBoxSources);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            ClientSize = new Size(284, 177);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Optical data";
        }

        /// <summary>Adds a choice; the first one added starts selected.</summary>
        public void AddItem(string name, object item)
        {
            items.Add(item);
            listBoxSources.Items.Add(name);
            if (listBoxSources.SelectedIndex < 0)
            {
                listBoxSources.SelectedIndex = 0;
            }
        }

        /// <summary>The item chosen, or null when none is selected.</summary>
        public object GetSelectedItem()
        {
            int index = listBoxSources.SelectedIndex;
            return index >= 0 && index < items.Count ? items[index] : null;
        }
    }
}
