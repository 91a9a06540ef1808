/*
 * Turns the two white tile strings into a grid with one row per value, SCE in the first column and
 * SCI in the second, lets the user edit the cells and, on OK, parses each used column back into a
 * space separated string. The caller reads WhiteTileSceAbsolute and WhiteTileSciAbsolute after the
 * dialog ends with OK; Cancel leaves both null.
 */
using DevExpress.XtraEditors;
using Selratia.Spectrometer.Localization.Abstractions;
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Selratia.Spectrometer.Private.Windows.UI
{
    /// <summary>
    /// Shows the white tile's absolute values (SCE and SCI, each a space separated list of numbers
    /// as the drivers store them) one wavelength a row and lets the user edit them. OK takes the
    /// edited values over only when every editable cell holds a number.
    /// </summary>
    public class MelvatiaWhiteTileSpectrumForm : XtraForm
    {
        private readonly DataGridView grid;
        private readonly DataGridViewTextBoxColumn columnSce;
        private readonly DataGridViewTextBoxColumn columnSci;
        private readonly SimpleButton btnOK;
        private readonly SimpleButton btnCancel;
        /// <summary>
        /// Returned as is on OK when EnableWhiteSci is false, without being parsed.
        /// </summary>
        private readonly string originalSciAbsolute;

        public MelvatiaWhiteTileSpectrumForm(string sceAbsolute, string sciAbsolute, int numberOfValues)
        {
            originalSciAbsolute = sciAbsolute;

            columnSce = new DataGridViewTextBoxColumn { HeaderText = SpectroLiteralsResx.SPECULAR_SPEX, SortMode = DataGridViewColumnSortMode.NotSortable };
            columnSci = new DataGridViewTextBoxColumn { HeaderText = SpectroLiteralsResx.SPECULAR_SPIN, SortMode = DataGridViewColumnSortMode.NotSortable };
            grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                RowHeadersWidth = 60,
            };
            grid.Columns.Add(columnSce);
            grid.Columns.Add(columnSci);

            var sceValues = SplitValues(sceAbsolute);
            var sciValues = SplitValues(sciAbsolute);
            // The row count comes from numberOfValues, not from the strings: with 31 rows and only
            // 30 SCE numbers, row 31 gets an empty SCE cell that OK rejects until filled, and
            // numbers past the 31st are dropped.
            for (var i = 0; i < numberOfValues; i++)
            {
                var index = grid.Rows.Add(i < sceValues.Length ? sceValues[i] : string.Empty,
                    i < sciValues.Length ? sciValues[i] : string.Empty);
                // Row headers count from 1.
                grid.Rows[index].HeaderCell.Value = (i + 1).ToString(CultureInfo.InvariantCulture);
            }

            // OK has no DialogResult of its own, so the form closes only when btnOK_Click accepts
            // the values; Cancel closes through its DialogResult.
            btnOK = new SimpleButton { Text = "OK", Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Size = new Size(75, 23) };
            btnOK.Click += btnOK_Click;
            btnCancel = new SimpleButton { Text = "Cancel", Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Size = new Size(75, 23), DialogResult = DialogResult.Cancel };

            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 35 };
            // Positions are taken from the panel's width before docking widens it; the right
            // anchors then keep the buttons at that distance from the right edge.
            btnOK.Location = new Point(buttons.Width - 170, 6);
            btnCancel.Location = new Point(buttons.Width - 85, 6);
            buttons.Controls.Add(btnOK);
            buttons.Controls.Add(btnCancel);

            // The grid is added first so the later-added bottom panel docks first and the grid
            // fills the space above it.
            Controls.Add(grid);
            Controls.Add(buttons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(360, 500);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
        }

        public string SceTitle
        {
            get => columnSce.HeaderText;
            set => columnSce.HeaderText = value;
        }

        public string SciTitle
        {
            get => columnSci.HeaderText;
            set => columnSci.HeaderText = value;
        }

        /// <summary>
        /// False when the instrument has no SCI white tile: the SCI column is hidden and its values
        /// come back unchanged.
        /// </summary>
        public bool EnableWhiteSci
        {
            get => columnSci.Visible;
            set
            {
                columnSci.Visible = value;
                columnSci.ReadOnly = !value;
            }
        }

        public string WhiteTileSceAbsolute { get; private set; }

        public string WhiteTileSciAbsolute { get; private set; }

        private static string[] SplitValues(string values)
        {
            // Empty entries are removed, so repeated spaces yield no empty values; a null or empty
            // string yields none at all.
            return string.IsNullOrEmpty(values)
                ? Array.Empty<string>()
                : values.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// The column's values as the drivers store them, or null when a cell holds no number (that
        /// cell is then marked).
        /// </summary>
        private string ReadColumn(DataGridViewColumn column)
        {
            var values = new double[grid.Rows.Count];
            var valid = true;
            // Every row is checked even after a failure, so all bad cells are marked in one pass.
            foreach (DataGridViewRow row in grid.Rows)
            {
                var cell = row.Cells[column.Index];
                var text = Convert.ToString(cell.Value, CultureInfo.InvariantCulture);
                // Invariant culture with NumberStyles.Float: "0.85" and "8.5E-1" are read, "0,85"
                // or an empty cell is rejected.
                if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
                {
                    values[row.Index] = value;
                    cell.ErrorText = string.Empty;
                }
                else
                {
                    // Valid cells clear their mark, so a corrected cell loses it on the next OK.
                    cell.ErrorText = text;
                    valid = false;
                }
            }

            // The numbers are formatted anew rather than copying the cell text, so "0.850" comes
            // back as "0.85".
            return valid ? string.Join(" ", values.Select(v => v.ToString(CultureInfo.InvariantCulture))) : null;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Commits the cell still being edited so its latest text is read.
            grid.EndEdit();
            var sce = ReadColumn(columnSce);
            var sci = EnableWhiteSci ? ReadColumn(columnSci) : originalSciAbsolute;
            if (sce == null || (EnableWhiteSci && sci == null))
            {
                // The form stays open with the bad cells marked.
                return;
            }

            WhiteTileSceAbsolute = sce;
            WhiteTileSciAbsolute = sci;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
