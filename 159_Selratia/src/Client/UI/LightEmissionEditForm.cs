using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Selratia.Client.UI
{
    /// <summary>
    /// Shows the emission spectrum of one light (83 values, 370 to 780 nm in 5 nm steps) as
    /// LightEditorForm opens it: for the user-defined lights editable, OK writes the edited values
    /// back into the <see cref="Values"/> array the caller passed; for the other lights read-only. A
    /// light normalised by the ASTM tables shows a note instead of values.
    /// </summary>
    public class LightEmissionEditForm : Form
    {
        private const int FirstWavelength = 370;
        private const int WavelengthStep = 5;

        private readonly Label labelIlluminant;
        private readonly Label labelAstm;
        private readonly DataGridView gridValues;
        private readonly Button buttonOk;
        private double[] values;
        private bool readOnly;

        public LightEmissionEditForm()
        {
            Text = "Light";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 480);
            MinimizeBox = false;

            labelIlluminant = new Label { Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleLeft };
            labelAstm = new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Text = "This light is normalised by the ASTM tables; it has no spectrum to show.",
                Visible = false,
            };
            gridValues = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            };
            gridValues.Columns.Add("Wavelength", "nm");
            gridValues.Columns.Add("Value", "Value");
            gridValues.Columns[0].ReadOnly = true;

            var panelButtons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            buttonOk = new Button { Text = "OK", Size = new Size(75, 25), Location = new Point(152, 8) };
            var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Size = new Size(75, 25), Location = new Point(233, 8) };
            buttonOk.Click += ButtonOk_Click;
            panelButtons.Controls.Add(buttonOk);
            panelButtons.Controls.Add(buttonCancel);

            Controls.Add(gridValues);
            Controls.Add(labelAstm);
            Controls.Add(labelIlluminant);
            Controls.Add(panelButtons);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        /// <summary>The light's name, shown above the values.</summary>
        public string IlluminantName
        {
            get => labelIlluminant.Text;
            set
            {
                labelIlluminant.Text = value;
                Text = value;
            }
        }

        /// <summary>
        /// The light's 5 nm values. OK writes the edits into this same array.
        /// </summary>
        public double[] Values
        {
            get => values;
            set
            {
                values = value;
                gridValues.Rows.Clear();
                if (values == null)
                {
                    return;
                }
                for (var i = 0; i < values.Length; i++)
                {
                    gridValues.Rows.Add(FirstWavelength + i * WavelengthStep, values[i].ToString(CultureInfo.CurrentCulture));
                }
            }
        }

        /// <summary>Whether the values can only be viewed.</summary>
        public bool ReadOnly
        {
            get => readOnly;
            set
            {
                readOnly = value;
                gridValues.ReadOnly = value;
                buttonOk.DialogResult = value ? DialogResult.OK : DialogResult.None;
            }
        }

        /// <summary>
        /// Shows the note that the light is normalised by the ASTM tables instead of its values.
        /// </summary>
        public void DisplayAstmNormalizationLabel()
        {
            gridValues.Visible = false;
            labelAstm.Visible = true;
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            if (!readOnly && values != null && gridValues.Visible)
            {
                gridValues.EndEdit();
                var edited = new double[values.Length];
                for (var i = 0; i < values.Length; i++)
                {
                    if (!double.TryParse(Convert.ToString(gridValues.Rows[i].Cells[1].Value, CultureInfo.CurrentCulture), NumberStyles.Float, CultureInfo.CurrentCulture, out edited[i]))
                    {
                        gridValues.CurrentCell = gridValues.Rows[i].Cells[1];
                        return;
                    }
                }
                Array.Copy(edited, values, values.Length);
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
