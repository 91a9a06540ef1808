// Stand-in written for this project for DevExpress (DevExpress.XtraGrid.Views.Grid.Handler): the
// input handler of a grid view.
using DevExpress.XtraGrid.Views.Base.Handler;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid.Handler;

/// <summary>Decides, among others, which edges of a grid view may be dragged to resize.</summary>
public class GridHandler : BaseViewHandler
{
    public GridHandler(GridView view) : base(view) { }

    public new GridView View => (GridView)base.View;

    /// <summary>Whether the object at the hit point may be resized: row edges when rows may be sized.</summary>
    protected virtual bool CanResizeObject(GridHitInfo hi) =>
        hi.HitTest == GridHitTest.RowEdge ? View.OptionsCustomization.AllowRowSizing : hi.HitTest == GridHitTest.ColumnEdge;

    internal bool CanResize(GridHitInfo hi) => CanResizeObject(hi);
}
