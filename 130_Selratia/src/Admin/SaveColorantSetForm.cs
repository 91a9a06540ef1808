using System;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.Domain.Constants;
using DevExpress.XtraEditors;

namespace Selratia.Admin
{
    /// <summary>
    /// Asks for the name and folder a colorant set is saved under and writes them into the set's
    /// row; the callers save or clone the set afterwards. Optionally asks whether the calibration
    /// samples go with the copy (save as).
    /// </summary>
    public class SaveColorantSetForm : XtraForm
    {
        private readonly LabelControl labelName;
        private readonly TextEdit textEditName;
        private readonly LabelControl labelFolder;
        private readonly ComboBoxEdit comboBoxFolder;
        private readonly CheckEdit checkEditCalibrationSamples;
        private readonly SimpleButton buttonOk;
        private readonly SimpleButton buttonCancel;

        public SaveColorantSetForm()
        {
            labelName = new LabelControl { Name = "labelName", Text = "Name", Location = new Point(12, 15) };
            textEditName = new TextEdit { Name = "textEditName", Location = new Point(90, 12), Size = new Size(222, 20) };
            labelFolder = new LabelControl { Name = "labelFolder", Text = "Folder", Location = new Point(12, 41) };
            comboBoxFolder = new ComboBoxEdit { Name = "comboBoxFolder", Location = new Point(90, 38), Size = new Size(222, 20) };
            comboBoxFolder.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            checkEditCalibrationSamples = new CheckEdit { Name = "checkEditCalibrationSamples", Text = "Including calibration samples", Location = new Point(88, 64), Size = new Size(224, 19), Visible = false };
            buttonOk = new SimpleButton { Name = "buttonOk", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(156, 93), Size = new Size(75, 23) };
            buttonCancel = new SimpleButton { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(237, 93), Size = new Size(75, 23) };
            buttonOk.Click += (s, e) => TakeInput();
            Controls.Add(labelName);
            Controls.Add(textEditName);
            Controls.Add(labelFolder);
            Controls.Add(comboBoxFolder);
            Controls.Add(checkEditCalibrationSamples);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            ClientSize = new Size(324, 128);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Save colorant set";
            Load += (s, e) => FillForm();
        }

        /// <summary>The set whose first row takes the name and folder on OK.</summary>
        public ColorantSetBO ColorantSetBO { get; set; }

        /// <summary>False shows the name read-only.</summary>
        public bool AllowNameChange { get; set; }

        /// <summary>Shows the question whether the calibration samples go with the copy.</summary>
        public bool ShowCalibrationSamplesQuestion { get; set; }

        /// <summary>The answer to the calibration samples question (false when it was not asked).</summary>
        public bool IncludingCalibrationSamples { get; private set; }

        /// <summary>A folder in the combo, shown by its name.</summary>
        private sealed class FolderItem
        {
            public FolderItem(Guid oid, string name) { Oid = oid; Name = name; }
            public Guid Oid { get; }
            public string Name { get; }
            public override string ToString() => Name;
        }

        private void FillForm()
        {
            ColorantSetDS.ColorantSetRow row = ColorantSetBO.ColorantSet[0];
            textEditName.Text = row.IsNameNull() ? string.Empty : row.Name;
            textEditName.Properties.ReadOnly = !AllowNameChange;
            checkEditCalibrationSamples.Visible = ShowCalibrationSamplesQuestion;

            // The colorant set folders the user's groups may see; the set's own folder starts
            // selected, else the first one.
            FolderDS folders = new FolderDS();
            using (FolderDO folderDo = new FolderDO())
            {
                folderDo.GetFolders(folders, FolderType.ColorantSet);
            }
            comboBoxFolder.Properties.Items.Clear();
            foreach (FolderDS.FolderRow folderRow in folders.Folder)
            {
                FolderItem item = new FolderItem(folderRow.Folder_OID, folderRow.Name);
                comboBoxFolder.Properties.Items.Add(item);
                if (!row.IsFolder_OIDNull() && row.Folder_OID == folderRow.Folder_OID)
                {
                    comboBoxFolder.EditValue = item;
                }
            }
            if (comboBoxFolder.EditValue == null && comboBoxFolder.Properties.Items.Count > 0)
            {
                comboBoxFolder.EditValue = comboBoxFolder.Properties.Items[0];
            }
        }

        private void TakeInput()
        {
            string name = textEditName.Text.Trim();
            // A set needs a name; without one the dialog stays open.
            if (name.Length == 0)
            {
                textEditName.Focus();
                DialogResult = DialogResult.None;
                return;
            }

            ColorantSetDS.ColorantSetRow row = ColorantSetBO.ColorantSet[0];
            row.Name = name;
            if (comboBoxFolder.EditValue is FolderItem folder)
            {
                row.Folder_OID = folder.Oid;
            }
            IncludingCalibrationSamples = ShowCalibrationSamplesQuestion && checkEditCalibrationSamples.Checked;
        }
    }
}
