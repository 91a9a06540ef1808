/*
 * GenericNmGridView is paired with a registrator that creates the view, its view info and the
 * handler that blocks data row resizing, all under one view name. The view turns the end of a
 * row-sizing drag into a new column header panel height instead of a data row height.
 */
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.Handler;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.Handler;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Selratia.Controls.UI;

public class GenericNmGridView : GridView
{
    public GenericNmGridView() : this(null) { }

    public GenericNmGridView(GridControl grid)
        : base(grid)
    {
    }

    /// <summary>
    /// This name has to match the registrator's ViewName for the grid control to create this view.
    /// </summary>
    protected override string ViewName => "GenericNmGridView";

    /// <summary>
    /// Replaces the base behavior completely, since the base EndRowSizing is never called.
    /// </summary>
    protected override void EndRowSizing()
    {
        if ((int)Painter.ReSizingObject <= 0)
        {
            var columnInfo = ViewInfo.ColumnsInfo;
            if (columnInfo == null)
            {
                return;
            }

            // The header height per line is the sizer's distance below the first column header
            // divided by RowLineCount; e.g. a sizer at 200 with the top at 40 and 2 lines gives
            // 80.
            var colInfoHight = (Painter.CurrentSizerPos - columnInfo.FirstColumnInfo.Bounds.Top) / ViewInfo.RowLineCount;
            // A result of zero or less is ignored, so the previous height stays.
            if (colInfoHight > 0)
            {
                ColumnPanelRowHeight = colInfoHight;
            }
        }
    }
}

class GenericNmGridViewInfoRegistrator : GridInfoRegistrator
{
    public GenericNmGridViewInfoRegistrator() : base()
    {
    }

    public override string ViewName
    {
        get { return "GenericNmGridView"; }
    }

    public override BaseView CreateView(GridControl grid)
    {
        return new GenericNmGridView(grid);
    }

    public override BaseViewInfo CreateViewInfo(BaseView view)
    {
        return new GenericNmGridViewInfo(view as GenericNmGridView);
    }

    public override BaseViewHandler CreateHandler(BaseView view)
    {
        return new GenericNmGridHandler(view as GenericNmGridView);
    }
}
