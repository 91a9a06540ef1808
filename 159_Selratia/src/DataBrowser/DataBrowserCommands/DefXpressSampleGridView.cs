/*
 * Adapts a DevExpress GridView to ISampleGridView by passing the selected row handles through and
 * casting each data row to a SampleRow.
 */
using DevExpress.XtraGrid.Views.Grid;
using Selratia.Biz.Datasets;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class DefXpressSampleGridView : ISampleGridView
    {
        private readonly GridView gridView;

        public int[] GetSelectedRows()
        {
            return gridView.GetSelectedRows();
        }

        public SampleDS.SampleRow GetDataRow(int rowHandle)
        {
            // This is an explicit cast: a row of another type throws InvalidCastException, and a
            // null row comes back as null.
            return (SampleDS.SampleRow)
                gridView.GetDataRow(rowHandle);
        }

        public DefXpressSampleGridView(GridView gridView)
        {
            this.gridView = gridView;
        }
    }
}
