using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.Handler;

namespace Selratia.XtraGrid
{
    /// <summary>
    /// Handler for SelratiaGridView, created through the registrator.
    /// </summary>
    public class SelratiaGridHandler : GridHandler
    {
        public SelratiaGridHandler(GridView gridView) : base(gridView) { }
    }
}
