/*
 * Builds a DevExpress report table from column titles and ready-made TableCellRenderer rows.
 * Callers set EffectiveWidth, DefaultFont, the colors and the borders table, then call
 * CreateTable. CreateTable measures auto-width columns, shares the width left after the fixed
 * columns among them in proportion to their measured widths, and clamps the columns so the total
 * never exceeds EffectiveWidth. It then emits a bold header row and the data rows. Border sides
 * come from BordersDataTable rows keyed by REPORT_TABLE_CELLTYPE, picked by each cell's position,
 * or from a plain outline when that table is null. Heights are multiples of the cached font
 * height, summed into the field that Height returns.
 */
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Selratia.Reporting.Subreports
{
    /// <summary>
    /// Report table whose rows are generated only by CreateTable from the lists and style values
    /// held in the fields below; until then it has no rows.
    /// </summary>
    public class TableRenderer : XRTable
    {
        private List<string> columnTitles = [];
        private List<TableCellRenderer[]> tableRows = [];
        /// <summary>
        /// Width per column. CreateTable keeps the fixed entries and overwrites the auto entries
        /// with their scaled widths.
        /// </summary>
        private List<decimal> columnWidth = new();
        private List<bool> autoWidth;
        private Font defaultFont = new(new FontFamily("Arial"), 10);
        /// <summary>
        /// Set only by the DefaultFont setter. Every header and row height is a multiple of it, so
        /// it stays 0 until DefaultFont is assigned.
        /// </summary>
        private int defaultFontHeight;
        private Color headerForeground = Color.Black;
        private Color headerBackground = Color.White;
        private Color alternatingRowForeground;
        private Color alternatingRowBackground;
        private ReportDS.BordersDataTable bordersDataTable = null;
        /// <summary>
        /// Width the columns are fitted into; 0 until EffectiveWidth is set, so set that property
        /// before CreateTable.
        /// </summary>
        private int effectiveWidth;
        /// <summary>
        /// Running total of the header and row heights added by CreateTable; the Height getter
        /// returns it.
        /// </summary>
        private int height;

        /// <summary>
        /// Only stores the lists, by reference; no measuring or layout happens until CreateTable.
        /// autoWidth goes straight to the field, which matches the AutoWidth setter since that
        /// setter only assigns.
        /// </summary>
        public TableRenderer(ReportDS.BordersDataTable bordersDataTable,
            List<string> columnTitles, List<decimal> columnWidth, List<bool> autoWidth,
            List<TableCellRenderer[]> tableRows)
        {
            this.BordersDataTable = bordersDataTable;
            this.ColumnTitles = columnTitles;
            this.ColumnWidth = columnWidth;
            this.TableRows = tableRows;
            this.autoWidth = autoWidth;
        }

        /// <summary>
        /// Header text per column; its Count sets how many columns CreateTable sizes and how many
        /// header cells it can add.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> ColumnTitles
        {
            get => columnTitles;
            set => columnTitles = value;
        }

        /// <summary>
        /// Each array is one data row of cells built by the caller. CreateTable sets their borders,
        /// widths and heights and adds them to table rows.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<TableCellRenderer[]> TableRows
        {
            get => tableRows;
            set => tableRows = value;
        }

        /// <summary>
        /// CreateTable writes the final widths back into this list. The list given to the
        /// constructor or this setter is the one stored, so the caller's list holds the laid-out
        /// widths afterwards.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<decimal> ColumnWidth
        {
            get => columnWidth;
            set => columnWidth = value;
        }

        /// <summary>
        /// One flag per column. True means the width is measured from the title and cells and then
        /// scaled; false means ColumnWidth is used as given. It needs an entry for every column
        /// index used by ColumnTitles and by any row.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<bool> AutoWidth
        {
            get => autoWidth;
            set => autoWidth = value;
        }

        /// <summary>
        /// Assigning also caches the font's pixel height in defaultFontHeight, which drives every
        /// height in CreateTable.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Font DefaultFont
        {
            get => defaultFont;
            set
            {
                defaultFont = value;
                defaultFontHeight = value.Height;
            }
        }

        /// <summary>
        /// Applied to every second data row, starting with the second one. Row indexes 1, 3 and 5
        /// get it; rows 0, 2 and 4 keep the table's own colors.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color AlternatingRowForeground
        {
            get => alternatingRowForeground;
            set => alternatingRowForeground = value;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color AlternatingRowBackground
        {
            get => alternatingRowBackground;
            set => alternatingRowBackground = value;
        }

        /// <summary>
        /// Each row maps a REPORT_TABLE_CELLTYPE value to Left, Right, Top and Bottom flags. When
        /// this is null, CreateTable uses fixed outline borders and the Get methods return no
        /// sides.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportDS.BordersDataTable BordersDataTable
        {
            get => bordersDataTable;
            set => bordersDataTable = value;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color HeaderForeground
        {
            get => headerForeground;
            set => headerForeground = value;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color HeaderBackground
        {
            get => headerBackground;
            set => headerBackground = value;
        }

        /// <summary>
        /// Lays out the whole table in one pass. It first works out column widths from titles, cell
        /// PreferredWidth and EffectiveWidth, and then finds the first and last columns left with a
        /// positive width. Next it adds a header row, then one table row per TableRows entry with
        /// borders picked by row and column position. It ends by setting the total height. Columns
        /// whose final width is 0 or less get neither a header cell nor body cells.
        /// </summary>
        public void CreateTable()
        {
            // The table is kept on one page where possible and its cells do not grow. Row heights
            // are therefore set explicitly below rather than measured by the report.
            KeepTogether = true;
            CanGrow = false;

            var headerRow = new XRTableRow();

            // Bracketed with EndInit at the end, so the width, row and height changes are applied
            // as one batch.
            BeginInit();

            // First get total width and fix columns
            var columnPreferedWidth = new List<decimal>(ColumnTitles.Count);
            // Fixed and auto totals are kept apart: fixed columns keep their width, and only the
            // auto ones are scaled into the space the fixed ones leave.
            decimal totalFixedWidth = 0;
            decimal totalAutoWidth = 0;
            for (var i = 0; i < ColumnTitles.Count; i++)
            {
                // Check optimal column length
                columnPreferedWidth.Add(AutoWidth[i] ?
                    TextRenderer.MeasureText(ColumnTitles[i], DefaultFont).Width : ColumnWidth[i]);
            }

            // An auto column takes the widest of its title and every cell's PreferredWidth. For
            // color preview cells that width is 20.
            foreach (var row in TableRows)
            {
                for (var i = 0; i < row.Length; i++)
                {
                    if (AutoWidth[i] && columnPreferedWidth[i] < row[i].PreferredWidth)
                    {
                        columnPreferedWidth[i] = row[i].PreferredWidth;
                    }
                }
            }

            // Example: fixed column 100, auto columns measured at 150 and 50. That gives
            // totalFixedWidth 100 and totalAutoWidth 200.
            for (var i = 0; i < columnPreferedWidth.Count; i++)
            {
                if (AutoWidth[i])
                {
                    totalAutoWidth += columnPreferedWidth[i];
                }
                else
                {
                    totalFixedWidth += ColumnWidth[i];
                }
            }

            // Continuing the example with EffectiveWidth 500: remainingWidth is 400 and the
            // modifier is 2, so the auto columns become 300 and 100 and the total is exactly 500.
            // If the fixed columns alone exceed EffectiveWidth, the modifier is negative and the
            // auto columns end up with widths at or below 0.
            var remainingWidth = EffectiveWidth - totalFixedWidth;
            decimal autoWidthModifier = 0;
            if (totalAutoWidth > 0)
            {
                autoWidthModifier = remainingWidth / totalAutoWidth;
            }

            // Fixed columns write back the value read from ColumnWidth, so only auto entries
            // really change here.
            for (var i = 0; i < columnPreferedWidth.Count; i++)
            {
                if (AutoWidth[i])
                {
                    ColumnWidth[i] = columnPreferedWidth[i] * autoWidthModifier;
                }
                else
                {
                    ColumnWidth[i] = columnPreferedWidth[i];
                }
            }

            // firstIndex stays -1 and lastIndex 0 when no column has a positive width. No header
            // or body cells are added in that case.
            decimal totalWidth = 0;
            var firstIndex = -1;
            var lastIndex = 0;
            // Clamps left to right. With EffectiveWidth 500 and fixed widths 300, 300 and 100, the
            // second becomes 200 and the third 0. The third is then skipped from the layout.
            for (var i = 0; i < ColumnTitles.Count; i++)
            {
                // If column is bigger than effectivewidth reduce
                if ((totalWidth + ColumnWidth[i]) > EffectiveWidth)
                {
                    ColumnWidth[i] = EffectiveWidth - totalWidth;
                }

                // Add only colomn with size > 0
                if (ColumnWidth[i] > 0)
                {
                    lastIndex = i;
                    if (firstIndex < 0)
                    {
                        firstIndex = i;
                    }
                    totalWidth += ColumnWidth[i];
                }
            }

            // Table width is the sum of the surviving columns, truncated to whole units.
            Width = (int)totalWidth;

            for (var i = 0; i < ColumnTitles.Count; i++)
            {
                if (ColumnWidth[i] > 0)
                {
                    var headerCell = new XRTableCell();
                    headerCell.BackColor = HeaderBackground;

                    // The header row uses the HEADER_* cell types. A column that is both first and
                    // last takes its left, top and bottom sides from HEADER_LEFT and its right
                    // side from HEADER_RIGTH.
                    if (BordersDataTable != null)
                    {
                        if (i == firstIndex && i == lastIndex)
                        {
                            headerCell.Borders = GetMergedLeftRightBorderSides(
                                REPORT_TABLE_CELLTYPE.HEADER_LEFT,
                                REPORT_TABLE_CELLTYPE.HEADER_RIGTH);
                        }
                        else if (i == firstIndex)
                        {
                            headerCell.Borders = GetBorderSides(
                                REPORT_TABLE_CELLTYPE.HEADER_LEFT);
                        }
                        else if (i == lastIndex)
                        {
                            headerCell.Borders = GetBorderSides(
                                REPORT_TABLE_CELLTYPE.HEADER_RIGTH);
                        }
                        else
                        {
                            headerCell.Borders = GetBorderSides(
                                REPORT_TABLE_CELLTYPE.HEADER_DEFAULT);
                        }
                    }
                    else
                    {
                        // Without a borders table, every header cell is fully boxed.
                        headerCell.Borders = BorderSide.All;
                    }
                    headerCell.Font = new Font(defaultFont.FontFamily, defaultFont.Size,
                        FontStyle.Bold);
                    headerCell.ForeColor = HeaderForeground;
                    headerCell.Text = ColumnTitles[i];
                    headerCell.WordWrap = false;
                    headerCell.Padding = new PaddingInfo(5f, 5f, 0f, 0f, 96f);
                    headerCell.TextAlignment =
                        TextAlignment.MiddleLeft;
                    headerCell.Width = (int)ColumnWidth[i];
                    // Header height is 1.5 times the font height; with a 16-pixel font that is 24.
                    headerCell.Height = (int)(defaultFontHeight * 1.5);

                    headerRow.Cells.Add(headerCell);
                    headerRow.Height = (int)(defaultFontHeight * 1.5);
                }
            }

            // The header is added before any data row, so it is Rows[0] and the body rows follow.
            this.Rows.Add(headerRow);

            // The header height is the first amount added to the running height total.
            height += (int)(defaultFontHeight * 1.5);

            // Second make table with column spans
            var alternatingIndex = 0;
            // Data rows keep the order of TableRows. The row index picks the border group: single
            // row, top, bottom or middle.
            for (var i = 0; i < TableRows.Count; i++)
            {
                var row = new XRTableRow();
                var maxNumLines = 1;
                for (var j = 0; j < TableRows[i].Length; j++)
                {
                    // Cells are matched to columns by array index, so a row array needs an entry
                    // for each column. Cells in columns clamped to 0 are left out of the row.
                    if (ColumnWidth[j] > 0)
                    {
                        // Update cell border type according to table border information format
                        if (BordersDataTable != null)
                        {
                            // When there is only one row, the cell is both top and bottom. The
                            // merged helpers combine the top and bottom cell types for it.
                            if (i == 0 && TableRows.Count - i == 1) // Only one row
                            {
                                if (j == firstIndex && j == lastIndex)
                                {
                                    TableRows[i][j].Borders = GetMergedBorderSides(
                                        REPORT_TABLE_CELLTYPE.NORMAL_LEFT_TOP,
                                        REPORT_TABLE_CELLTYPE.NORMAL_RIGHT_TOP,
                                        REPORT_TABLE_CELLTYPE.NORMAL_LEFT_TOP,
                                        REPORT_TABLE_CELLTYPE.NORMAL_LEFT_BOTTOM);
                                }
                                else if (j == firstIndex)
                                {
                                    TableRows[i][j].Borders = GetMergedTopBottomBorderSides(
                                        REPORT_TABLE_CELLTYPE.NORMAL_LEFT_TOP,
                                        REPORT_TABLE_CELLTYPE.NORMAL_LEFT_BOTTOM);
                                }
                                else if (j == lastIndex)
                                {
                                    TableRows[i][j].Borders = GetMergedTopBottomBorderSides(
                                        REPORT_TABLE_CELLTYPE.NORMAL_RIGHT_TOP,
                                        REPORT_TABLE_CELLTYPE.NORMAL_RIGHT_BOTTOM);
                                }
                                else
                                {
                                    TableRows[i][j].Borders = GetMergedTopBottomBorderSides(
                                        REPORT_TABLE_CELLTYPE.NORMAL_TOP_DEFAULT,
                                        REPORT_TABLE_CELLTYPE.NORMAL_BOTTOM_DEFAULT);
                                }
                            }
                            else if (i == 0) // Top row
                            {
                                if (j == firstIndex && j == lastIndex)
                                {
                                    TableRows[i][j].Borders = GetMergedLeftRightBorderSides(
                                        REPORT_TABLE_CELLTYPE.NORMAL_LEFT_TOP,
                                        REPORT_TABLE_CELLTYPE.NORMAL_RIGHT_TOP);
                                }
                                else if (j == firstIndex)
                                {
                                    TableRows[i][j].Borders = GetBorderSides(
                                        REPORT_TABLE_CELLTYPE.NORMAL_LEFT_TOP);
                                }
                                else if (j == lastIndex)
                                {
                                    TableRows[i][j].Borders = GetBorderSides(
                                        REPORT_TABLE_CELLTYPE.NORMAL_RIGHT_TOP);
                                }
                                else
                                {
                                    TableRows[i][j].Borders = GetBorderSides(
                                        REPORT_TABLE_CELLTYPE.NORMAL_TOP_DEFAULT);
                                }
                            }
                            else if (TableRows.Count - i == 1) // bottom row
                            {
                                if (j == firstIndex && j == lastIndex)
                                {
                                    TableRows[i][j].Borders = GetMergedLeftRightBorderSides(
                                        REPORT_TABLE_CELLTYPE.NORMAL_LEFT_BOTTOM,
                                        REPORT_TABLE_CELLTYPE.NORMAL_RIGHT_BOTTOM);
                                }
                                else if (j == firstIndex)
                                {
                                    TableRows[i][j].Borders = GetBorderSides(
                                        REPORT_TABLE_CELLTYPE.NORMAL_LEFT_BOTTOM);
                                }
                                else if (j == lastIndex)
                                {
                                    TableRows[i][j].Borders = GetBorderSides(
                                        REPORT_TABLE_CELLTYPE.NORMAL_RIGHT_BOTTOM);
                                }
                                else
                                {
                                    TableRows[i][j].Borders = GetBorderSides(
                                        REPORT_TABLE_CELLTYPE.NORMAL_BOTTOM_DEFAULT);
                                }
                            }
                            else // middle rows
                            {
                                if (j == firstIndex && j == lastIndex)
                                {
                                    TableRows[i][j].Borders = GetMergedLeftRightBorderSides(
                                        REPORT_TABLE_CELLTYPE.NORMAL_LEFT_DEFAULT,
                                        REPORT_TABLE_CELLTYPE.NORMAL_RIGHT_DEFAULT);
                                }
                                else if (j == firstIndex)
                                {
                                    TableRows[i][j].Borders = GetBorderSides(
                                        REPORT_TABLE_CELLTYPE.NORMAL_LEFT_DEFAULT);
                                }
                                else if (j == lastIndex)
                                {
                                    TableRows[i][j].Borders = GetBorderSides(
                                        REPORT_TABLE_CELLTYPE.NORMAL_RIGHT_DEFAULT);
                                }
                                else
                                {
                                    TableRows[i][j].Borders = GetBorderSides(
                                        REPORT_TABLE_CELLTYPE.NORMAL_DEFAULT);
                                }
                            }
                        }
                        else
                        {
                            // The fallback gives every cell left and right sides, so vertical
                            // lines appear between columns. Top and bottom lines are added only on
                            // the first and last rows, and a single row gets all four.
                            if (i == 0 && tableRows.Count - i > 1)
                            {
                                TableRows[i][j].Borders = BorderSide.Top |
                                    BorderSide.Left | BorderSide.Right;
                            }
                            else if (i == 0 && tableRows.Count - i == 1)
                            {
                                TableRows[i][j].Borders = BorderSide.All;
                            }
                            else if (i > 0 && tableRows.Count - i == 1)
                            {
                                TableRows[i][j].Borders = BorderSide.Left |
                                    BorderSide.Right | BorderSide.Bottom;
                            }
                            else
                            {
                                TableRows[i][j].Borders = BorderSide.Left |
                                    BorderSide.Right;
                            }
                        }

                        // Typed as TableCellRenderer, so the assignments below use its own Width
                        // and Height. Its Width setter shrinks the font one point at a time until
                        // the text fits, and both setters resize any nested picture box.
                        var cell = TableRows[i][j];
                        cell.Width = (int)columnWidth[j];
                        // Cell height is the font height per line plus half a line. With a
                        // 16-pixel font and 2 lines: 16 * 2 + 8 = 40.
                        cell.Height = (int)(defaultFontHeight * cell.LineCount
                            + defaultFontHeight * 0.5);
                        // The row height follows the cell with the most lines; maxNumLines starts
                        // at 1, so an empty row still gets one line.
                        maxNumLines = System.Math.Max(maxNumLines, cell.LineCount);

                        row.Cells.Add(cell);
                    }
                }

                // alternatingIndex toggles between 0 and 1, so the alternating colors land on
                // every row where it was 1, the 2nd, 4th and so on.
                if (alternatingIndex > 0)
                {
                    row.ForeColor = alternatingRowForeground;
                    row.BackColor = alternatingRowBackground;
                    alternatingIndex = 0;
                }
                else
                {
                    ++alternatingIndex;
                }

                // Uses the same rule as the cells: with a 16-pixel font and a tallest cell of 3
                // lines, the row is 16 * 3 + 8 = 56.
                var rowHeight = (int)(defaultFontHeight * maxNumLines
                    + defaultFontHeight * 0.5);

                row.Height = rowHeight; //hack instead of AutoHeight
                Rows.Add(row);
                height += rowHeight;
            }

            // Pushes the summed header and row heights into the base control through the Height
            // setter.
            Height = height;

            EndInit();
        }

        /// <summary>
        /// Hides the base Height. The getter returns the total computed by CreateTable, not the
        /// control's current height, and the setter only writes the base value.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Height
        {
            get => height;
            set => base.Height = value;
        }

        /// <summary>
        /// Read by CreateTable as the width limit for all columns; it does not resize the table by
        /// itself.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int EffectiveWidth
        {
            get => effectiveWidth;
            set => effectiveWidth = value;
        }

        /// <summary>
        /// Unions the sides flagged on every borders row whose CellType equals the given value.
        /// Duplicate rows add their sides together, and no match or a null table gives no sides.
        /// </summary>
        public BorderSide GetBorderSides(
            REPORT_TABLE_CELLTYPE cellType)
        {
            BorderSide result = 0;
            if (bordersDataTable != null)
            {
                foreach (var row in bordersDataTable)
                {
                    if (row.CellType == (int)cellType)
                    {
                        if (row.Left)
                        {
                            result |= BorderSide.Left;
                        }

                        if (row.Right)
                        {
                            result |= BorderSide.Right;
                        }

                        if (row.Top)
                        {
                            result |= BorderSide.Top;
                        }

                        if (row.Bottom)
                        {
                            result |= BorderSide.Bottom;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds one cell's sides from two types. Rows of the top type give Left, Right and Top,
        /// and rows of the bottom type give only Bottom.
        /// </summary>
        public BorderSide GetMergedTopBottomBorderSides(
            REPORT_TABLE_CELLTYPE cellTypeTop, REPORT_TABLE_CELLTYPE cellTypeBottom)
        {
            BorderSide result = 0;
            if (bordersDataTable != null)
            {
                foreach (var row in bordersDataTable)
                {
                    // This is an else-if chain, so a borders row matching the top type is never
                    // also read for Bottom; when both arguments are the same type, only Left,
                    // Right and Top are taken.
                    if (row.CellType == (int)cellTypeTop)
                    {
                        if (row.Left)
                        {
                            result |= BorderSide.Left;
                        }

                        if (row.Right)
                        {
                            result |= BorderSide.Right;
                        }

                        if (row.Top)
                        {
                            result |= BorderSide.Top;
                        }
                    }
                    else if (row.CellType == (int)cellTypeBottom)
                    {
                        if (row.Bottom)
                        {
                            result |= BorderSide.Bottom;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds one cell's sides from two types. Rows of the left type give Left, Top and Bottom,
        /// and rows of the right type give only Right; used for a column that is both first and
        /// last.
        /// </summary>
        public BorderSide GetMergedLeftRightBorderSides(
            REPORT_TABLE_CELLTYPE cellTypeLeft, REPORT_TABLE_CELLTYPE cellTypeRight)
        {
            BorderSide result = 0;
            if (bordersDataTable != null)
            {
                foreach (var row in bordersDataTable)
                {
                    // As in the top/bottom version, a row matching both types is read only for the
                    // left type's sides.
                    if (row.CellType == (int)cellTypeLeft)
                    {
                        if (row.Left)
                        {
                            result |= BorderSide.Left;
                        }

                        if (row.Top)
                        {
                            result |= BorderSide.Top;
                        }

                        if (row.Bottom)
                        {
                            result |= BorderSide.Bottom;
                        }
                    }
                    else if (row.CellType == (int)cellTypeRight)
                    {
                        if (row.Right)
                        {
                            result |= BorderSide.Right;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Takes one side from each of four types: Left from the first, Right from the second, Top
        /// from the third, Bottom from the fourth.
        /// </summary>
        public BorderSide GetMergedBorderSides(REPORT_TABLE_CELLTYPE cellTypeLeft,
            REPORT_TABLE_CELLTYPE cellTypeRight, REPORT_TABLE_CELLTYPE cellTypeTop,
            REPORT_TABLE_CELLTYPE cellTypeBottom)
        {
            BorderSide result = 0;
            if (bordersDataTable != null)
            {
                foreach (var row in bordersDataTable)
                {
                    // Each borders row is tested against the types in left, right, top, bottom
                    // order and adds a side only for the first type it matches. When the same type
                    // is passed twice, only the earlier side is read from its rows.
                    if (row.CellType == (int)cellTypeLeft)
                    {
                        if (row.Left)
                        {
                            result |= BorderSide.Left;
                        }
                    }
                    else if (row.CellType == (int)cellTypeRight)
                    {
                        if (row.Right)
                        {
                            result |= BorderSide.Right;
                        }
                    }
                    else if (row.CellType == (int)cellTypeTop)
                    {
                        if (row.Top)
                        {
                            result |= BorderSide.Top;
                        }
                    }
                    else if (row.CellType == (int)cellTypeBottom)
                    {
                        if (row.Bottom)
                        {
                            result |= BorderSide.Bottom;
                        }
                    }
                }
            }

            return result;
        }
    }
}
