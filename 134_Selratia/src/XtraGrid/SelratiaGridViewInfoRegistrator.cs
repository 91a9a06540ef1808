using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base.Handler;

namespace Selratia.XtraGrid
{
    /// <summary>
    /// Registers SelratiaGridView under its view name so the grid control can create it by name.
    /// </summary>
    public class SelratiaGridViewInfoRegistrator : GridInfoRegistrator
    {
        public override string ViewName { get { return "SelratiaGridView"; } }

        public override BaseView CreateView(GridControl grid)
        {
            return new SelratiaGridView(grid);
        }

        public override DevExpress.XtraGrid.Views.Base.ViewInfo.BaseViewInfo CreateViewInfo(BaseView view)
        {
            // The "as" cast yields null when the view is not a SelratiaGridView.
            return new Selratia.Controls.XtraGrid.SelratiaGridViewInfo(view as SelratiaGridView);
        }

        public override BaseViewHandler CreateHandler(BaseView view)
        {
            return new SelratiaGridHandler(view as SelratiaGridView);
        }
    }
}
