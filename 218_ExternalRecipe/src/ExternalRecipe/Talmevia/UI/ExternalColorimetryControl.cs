/*
 * Displays the colour differences computed by a DeltaSampleImpl in a read-only grid with six fixed
 * columns, one row per delta it returns. Setting either Decimals or DeltaSampleImpl rebuilds every
 * row through RefreshRows, so the two can be set in either order. Each rebuild clears the grid
 * first, so no stale rows remain, and the grid stays empty while no delta is set.
 */
using System.Globalization;
using System.Windows.Forms;
using Selratia.Biz.Sample;

namespace ExternalRecipe.Talmevia.UI
{
    /// <summary>
    /// Shows the colour difference between the two samples of a DeltaSampleImpl (standard against
    /// batch sample): dL, da, db, dC, dH and dE, with Decimals decimals. Without a delta the grid
    /// is empty.
    /// </summary>
    public class ExternalColorimetryControl : UserControl
    {
        /// <summary>
        /// These names serve as both column keys and header texts; RefreshRows adds cells in this
        /// same order, so reordering them means reordering the Rows.Add arguments too.
        /// </summary>
        private static readonly string[] Columns = { "dL", "da", "db", "dC", "dH", "dE" };

        private readonly DataGridView grid;
        private DeltaSampleImpl deltaSampleImpl;
        private int decimals;

        public ExternalColorimetryControl()
        {
            this.grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                Name = "gridColorimetry"
            };
            foreach (var column in Columns)
            {
                this.grid.Columns.Add(column, column);
            }

            this.Controls.Add(this.grid);
        }

        /// <summary>
        /// Decimals shown for each difference.
        /// </summary>
        public int Decimals
        {
            get => this.decimals;
            set
            {
                this.decimals = value;
                this.RefreshRows();
            }
        }

        /// <summary>
        /// The samples compared; null clears the grid.
        /// </summary>
        public DeltaSampleImpl DeltaSampleImpl
        {
            get => this.deltaSampleImpl;
            set
            {
                this.deltaSampleImpl = value;
                this.RefreshRows();
            }
        }

        private void RefreshRows()
        {
            this.grid.Rows.Clear();
            if (this.deltaSampleImpl == null)
            {
                return;
            }

            // Builds a fixed-point format, e.g. "F2" for 2 decimals, so 1.2345 shows as 1.23 with
            // the current culture's separator.
            var format = "F" + this.decimals.ToString(CultureInfo.InvariantCulture);
            // An empty result from CalculateColorimetricDeltas leaves the grid with no rows.
            foreach (var delta in this.deltaSampleImpl.CalculateColorimetricDeltas())
            {
                this.grid.Rows.Add(
                    delta.Delta_L.ToString(format, CultureInfo.CurrentCulture),
                    delta.Delta_a.ToString(format, CultureInfo.CurrentCulture),
                    delta.Delta_b.ToString(format, CultureInfo.CurrentCulture),
                    delta.Delta_C.ToString(format, CultureInfo.CurrentCulture),
                    delta.Delta_H.ToString(format, CultureInfo.CurrentCulture),
                    delta.Delta_E.ToString(format, CultureInfo.CurrentCulture));
            }
        }
    }
}
