/*
 * Keeps the omega and tau arrays in one DataTable with one row per index, shown in a grid where
 * values can be edited but rows can't be added or deleted. InitOmega and InitTau write an array
 * into their column, adding rows as needed. GetOmegaValues and GetTauValues read a column back as
 * a double array sized to the row count. The row count is the length of the longer array passed
 * in, so both getters return that length even when the two inputs differed.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Selratia.Admin
{
    /// <summary>
    /// Manual entry of an ingredient's omega and tau values: one row per value, the omega and tau
    /// of that row side by side. The caller fills both lists, and reads them back after OK in the
    /// same length and order.
    /// </summary>
    public class ManualOmegaTauInputForm : XtraForm
    {
        private const string ColumnIndex = "Index";
        private const string ColumnOmega = "Omega";
        private const string ColumnTau = "Tau";

        private readonly DataTable values = new DataTable("OmegaTau");
        private readonly DataGridView gridValues;
        private readonly SimpleButton buttonOk;
        private readonly SimpleButton buttonCancel;

        public ManualOmegaTauInputForm()
        {
            // The 1-based index column is read-only so the user can't renumber rows; SetColumn
            // fills it when adding a row.
            values.Columns.Add(ColumnIndex, typeof(int)).ReadOnly = true;
            values.Columns.Add(ColumnOmega, typeof(double));
            values.Columns.Add(ColumnTau, typeof(double));

            gridValues = new DataGridView
            {
                Name = "gridValues",
                Location = new Point(12, 12),
                Size = new Size(320, 360),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                DataSource = values,
            };
            buttonOk = new SimpleButton { Name = "buttonOk", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(176, 382), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            buttonCancel = new SimpleButton { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(257, 382), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            // Commits the cell still being edited before the dialog closes, so the last typed
            // value is in the table when the getters run.
            buttonOk.Click += (s, e) => gridValues.EndEdit();
            Controls.Add(gridValues);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            ClientSize = new Size(344, 417);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Omega / Tau";
        }

        public void InitOmega(double[] omega) => SetColumn(ColumnOmega, omega);

        public void InitTau(double[] tau) => SetColumn(ColumnTau, tau);

        public double[] GetOmegaValues() => GetColumn(ColumnOmega);

        public double[] GetTauValues() => GetColumn(ColumnTau);

        /// <summary>Rows are added as needed, so omega and tau may be set in either order.</summary>
        private void SetColumn(string column, double[] data)
        {
            // A null array counts as empty: no rows are added and nothing is written.
            data ??= Array.Empty<double>();
            // Rows are never removed, so a shorter array leaves the cells of the extra rows in
            // this column unset. Example: omega of length 5, then tau of length 3, gives 5 rows,
            // and tau reads back 0 for rows 4 and 5.
            while (values.Rows.Count < data.Length)
            {
                var row = values.NewRow();
                // The count is taken before Add, so the new row gets count plus one and the first
                // row is numbered 1.
                row[ColumnIndex] = values.Rows.Count + 1;
                values.Rows.Add(row);
            }
            for (int i = 0; i < data.Length; i++)
            {
                values.Rows[i][column] = data[i];
            }
        }

        /// <summary>An emptied cell reads as 0.</summary>
        private double[] GetColumn(string column)
        {
            var result = new double[values.Rows.Count];
            for (int i = 0; i < result.Length; i++)
            {
                object value = values.Rows[i][column];
                // Cells never filled (a cleared cell, or a row only the other array filled) hold
                // DBNull and come back as 0, the same as a real zero.
                result[i] = value is DBNull ? 0d : Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            return result;
        }
    }
}
