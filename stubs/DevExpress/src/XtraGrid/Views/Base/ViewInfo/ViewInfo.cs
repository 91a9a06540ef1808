// Stand-in written for this project for DevExpress (DevExpress.XtraGrid.Views.Base.ViewInfo): the
// base of a view's layout information.
namespace DevExpress.XtraGrid.Views.Base.ViewInfo;

/// <summary>The layout of a view.</summary>
public class BaseViewInfo
{
    public BaseViewInfo(BaseView view) { View = view; }

    public BaseView View { get; }
}
