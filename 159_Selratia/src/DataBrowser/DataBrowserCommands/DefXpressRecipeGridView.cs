/*
 * Adapts a DevExpress GridView to IRecipeGridView by passing the selected row handles through and
 * casting each data row to a ResultRow.
 */
using DevExpress.XtraGrid.Views.Grid;
using Selratia.Biz.Datasets;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class DefXpressRecipeGridView : IRecipeGridView
    {
        private readonly GridView gridView;

        public DefXpressRecipeGridView(GridView gridView)
        {
            this.gridView = gridView;
        }
        public int[] GetSelectedRows()
        {
            return gridView.GetSelectedRows();
        }

        public ResultDS.ResultRow GetDataRow(int rowHandle)
        {
            // This is an explicit cast: a row of another type throws InvalidCastException, and a
            // null row comes back as null.
            return (ResultDS.ResultRow)
                gridView.GetDataRow(rowHandle);
        }
    }
}
