/*
 * A modal dialog with one drop-down list for each user illuminant slot, USER01 to USER03. Each
 * list holds the distinct illuminant codes of StdIlluminant.AllStdIlluminants and starts on the
 * value of the importer's matching user illuminant property. OK writes the selections back to the
 * importer and closes with DialogResult.OK, while Cancel or Escape closes without changing it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Selratia.Domain.Constants;

namespace Selratia.DataImport.SpectraMagicNX {
    /// <summary>
    /// Lets the user pick which illuminant of the application stands for each of the three user
    /// illuminants of a SpectraMagic NX file (USER01..USER03). On OK the choices are written to the
    /// importer; Cancel leaves it unchanged.
    /// </summary>
    public class UserIlluminantMappingForm : Selratia.Controls.UI.RootForm2
    {
        private readonly SpectraMagicNXImporter importer;
        private readonly ComboBox comboBoxUser1 = new ComboBox();
        private readonly ComboBox comboBoxUser2 = new ComboBox();
        private readonly ComboBox comboBoxUser3 = new ComboBox();
        private readonly Button buttonOk = new Button();
        private readonly Button buttonCancel = new Button();

        public UserIlluminantMappingForm(SpectraMagicNXImporter importer) {
            this.importer = importer;
            InitializeLayout();

            // Distinct keeps a code shared by several standard illuminant entries from being
            // listed more than once.
            var illuminantCodes = StdIlluminant.AllStdIlluminants.Select(i => i.Illuminant).Distinct().ToArray();
            InitializeComboBox(comboBoxUser1, illuminantCodes, importer.User1IlluminantInColibri);
            InitializeComboBox(comboBoxUser2, illuminantCodes, importer.User2IlluminantInColibri);
            InitializeComboBox(comboBoxUser3, illuminantCodes, importer.User3IlluminantInColibri);
        }

        /// <summary>
        /// DropDownList allows only listed entries. When current is null or empty, SelectedItem
        /// finds no match and the box starts with nothing selected.
        /// </summary>
        private static void InitializeComboBox(ComboBox comboBox, string[] illuminantCodes, string current) {
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.Items.AddRange(illuminantCodes.Cast<object>().ToArray());
            // A current code the list does not know is kept as an entry of its own, so OK without a
            // change gives back what the importer had.
            if (!string.IsNullOrEmpty(current) && !comboBox.Items.Contains(current)) {
                comboBox.Items.Add(current);
            }
            comboBox.SelectedItem = current;
        }

        private void InitializeLayout() {
            this.SuspendLayout();
            this.Text = "SpectraMagic NX user illuminants";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new System.Drawing.Size(280, 150);

            // Each row sits 30 px below the previous one, and each label is placed 4 px lower than
            // its combo box so the text lines up with it.
            var rows = new[] { ("USER01", comboBoxUser1), ("USER02", comboBoxUser2), ("USER03", comboBoxUser3) };
            for (var i = 0; i < rows.Length; i++) {
                var label = new Label { Text = rows[i].Item1 + ":", AutoSize = true, Location = new System.Drawing.Point(12, 17 + i * 30) };
                rows[i].Item2.Location = new System.Drawing.Point(90, 13 + i * 30);
                rows[i].Item2.Size = new System.Drawing.Size(175, 21);
                this.Controls.Add(label);
                this.Controls.Add(rows[i].Item2);
            }

            buttonOk.Text = "OK";
            buttonOk.Location = new System.Drawing.Point(109, 115);
            buttonOk.Size = new System.Drawing.Size(75, 23);
            buttonOk.Click += ButtonOk_Click;
            buttonCancel.Text = "Cancel";
            // Cancel closes the form through its DialogResult, with no handler. OK has a Click
            // handler instead, so the values are written before the form closes. Both buttons are
            // tied to Enter and Escape below.
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(190, 115);
            buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.Controls.Add(buttonOk);
            this.Controls.Add(buttonCancel);
            this.AcceptButton = buttonOk;
            this.CancelButton = buttonCancel;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void ButtonOk_Click(object sender, EventArgs e) {
            // A box with nothing selected gives null, and ?? then keeps the importer's previous
            // value, so OK never clears a slot.
            importer.User1IlluminantInColibri = (string)comboBoxUser1.SelectedItem ?? importer.User1IlluminantInColibri;
            importer.User2IlluminantInColibri = (string)comboBoxUser2.SelectedItem ?? importer.User2IlluminantInColibri;
            importer.User3IlluminantInColibri = (string)comboBoxUser3.SelectedItem ?? importer.User3IlluminantInColibri;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
