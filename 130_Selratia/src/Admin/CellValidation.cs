using System;
using System.Globalization;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace Selratia.Admin
{
    /// <summary>
    /// Row validation helpers of the administration grids: each checks one cell of a row and, when
    /// it fails, marks the column with an error text so the grid shows why the row is refused.
    /// </summary>
    public static class CellValidation
    {
        /// <summary>
        /// True when the cell holds a value; null, DBNull and blank text fail.
        /// </summary>
        public static bool RequiredRowCell(ColumnView view, int rowHandle, GridColumn column)
        {
            var value = view.GetRowCellValue(rowHandle, column);
            if (value == null || value is DBNull || (value is string text && text.Trim().Length == 0))
            {
                view.SetColumnError(column, $"{column.Caption}: a value is required.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// True when the cell's number stands in the relation <paramref name="op"/> ("&gt;", "&gt;=",
        /// "&lt;", "&lt;=", "=", "&lt;&gt;") to <paramref name="compareValue"/>. An empty cell passes;
        /// a missing value is RequiredRowCell's to report.
        /// </summary>
        public static bool CompareRowCell(ColumnView view, int rowHandle, GridColumn column, string op, double compareValue)
        {
            var value = view.GetRowCellValue(rowHandle, column);
            if (value == null || value is DBNull || (value is string text && text.Trim().Length == 0))
            {
                return true;
            }

            double number = Convert.ToDouble(value, CultureInfo.CurrentCulture);
            bool valid;
            switch (op)
            {
                case ">": valid = number > compareValue; break;
                case ">=": valid = number >= compareValue; break;
                case "<": valid = number < compareValue; break;
                case "<=": valid = number <= compareValue; break;
                case "=":
                case "==": valid = number == compareValue; break;
                case "<>":
                case "!=": valid = number != compareValue; break;
                default: throw new ArgumentException($"Unknown comparison '{op}'.", nameof(op));
            }

            if (!valid)
            {
                view.SetColumnError(column, $"{column.Caption}: the value must be {op} {compareValue.ToString(CultureInfo.CurrentCulture)}.");
            }
            return valid;
        }
    }
}
