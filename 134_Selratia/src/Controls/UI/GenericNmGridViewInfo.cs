using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Selratia.Controls.UI;

/// <summary>
/// The layout of a GenericNmGridView; the grid view's own layout (GenericNmGridViewInfoRegistrator
/// creates it for the view).
/// </summary>
public class GenericNmGridViewInfo : GridViewInfo
{
    public GenericNmGridViewInfo(GridView view) : base(view) { }
}
