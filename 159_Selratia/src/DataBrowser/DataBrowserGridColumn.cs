/*
 * Copies one grid column's absolute index, name, visible index and width into plain properties, so
 * the layout can be stored and restored without the grid column object.
 */
using DevExpress.XtraGrid.Columns;

namespace Selratia.DataBrowser
{
    public class DataBrowserGridColumn
    {
        public int AbsoluteIndex { get; set; }

        public string Name { get; set; }

        public int VisibleIndex { get; set; }

        public int Width { get; set; }

        public DataBrowserGridColumn()
        {
            // A value of -1 in each numeric property marks a value that was not taken from a grid
            // column.
            AbsoluteIndex = -1;
            Name = "";
            VisibleIndex = -1;
            Width = -1;
        }

        public DataBrowserGridColumn(GridColumn gridColumn) : this(gridColumn, gridColumn.VisibleIndex)
        {
        }

        /// <summary>
        /// Lets the caller record a visible index other than the column's current one; the
        /// one-argument constructor passes gridColumn.VisibleIndex.
        /// </summary>
        public DataBrowserGridColumn(GridColumn gridColumn, int visibleIndex)
        {
            AbsoluteIndex = gridColumn.AbsoluteIndex;
            Name = gridColumn.Name;
            VisibleIndex = visibleIndex;
            Width = gridColumn.Width;
        }
    }
}
