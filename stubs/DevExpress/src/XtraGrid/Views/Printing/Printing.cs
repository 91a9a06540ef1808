// Stand-in written for this project for DevExpress (DevExpress.XtraGrid.Views.Printing): a grid
// view's print-out as a list of bricks; nothing here renders it.
using System.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraGrid.Views.Printing;

/// <summary>What a print-out is made for.</summary>
public class PrintInfoArgs
{
    public PrintInfoArgs(BaseView view)
    {
        View = view;
    }

    public BaseView View { get; }

    public BrickGraphics Graph { get; } = new BrickGraphics();
}

/// <summary>Builds the print-out of a view.</summary>
public class BaseViewPrintInfo
{
    public BaseViewPrintInfo(PrintInfoArgs args)
    {
        Args = args;
    }

    public PrintInfoArgs Args { get; }

    public BaseView View => Args.View;

    public BrickGraphics Graph => Args.Graph;

    public virtual void PrintRows() { }
}

/// <summary>Prints each row's visible cells, one brick per cell unless PrintRowCell draws it.</summary>
public class GridViewPrintInfo : BaseViewPrintInfo
{
    public GridViewPrintInfo(PrintInfoArgs args) : base(args) { }

    public new GridView View => (GridView)base.View;

    public override void PrintRows()
    {
        const int rowHeight = 20;
        var y = 0;
        for (int row = 0; row < View.RowCount; row++, y += rowHeight)
        {
            var x = 0;
            foreach (var column in View.VisibleColumns)
            {
                var rect = new Rectangle(x, y, column.Width, rowHeight);
                var cell = new GridCellInfo { Column = column, RowHandle = row, CellValue = View.GetRowCellValue(row, column), Bounds = rect };
                PrintRowCell(row, cell, rect);
                if (!cell.CustomDrawHandled)
                    Graph.DrawBrick(new TextBrick { Text = View.GetRowCellDisplayText(row, column), Rect = rect }, rect);
                x += column.Width;
            }
        }
    }

    protected virtual void PrintRowCell(int rowHandle, GridCellInfo cell, Rectangle rect) { }
}
