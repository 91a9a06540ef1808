using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Selratia.Controls.XtraGrid
{
    /// <summary>
    /// The layout of a SelratiaGridView; the grid view's own layout (SelratiaGridViewInfoRegistrator
    /// creates it for the view).
    /// </summary>
    public class SelratiaGridViewInfo : GridViewInfo
    {
        public SelratiaGridViewInfo(GridView view)
            : base(view)
        {
        }
    }
}
