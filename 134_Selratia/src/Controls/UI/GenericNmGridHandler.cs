/*
 * Grid handler that blocks drag-resizing on the edges of individual data rows and leaves every
 * other resize case to the base GridHandler.
 */
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.Handler;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Selratia.Controls.UI;

class GenericNmGridHandler : GridHandler
{
    public GenericNmGridHandler(GridView gridView) : base(gridView) { }

    protected override bool CanResizeObject(GridHitInfo hi)
    {
        // Don't want resizing of data rows
        if (hi.HitTest == GridHitTest.RowEdge &&
            hi.RowHandle != DevExpress.XtraGrid.GridControl.InvalidRowHandle)
        {
            return false;
        }
        return base.CanResizeObject(hi);
    }
}
