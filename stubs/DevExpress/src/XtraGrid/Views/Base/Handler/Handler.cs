// Stand-in written for this project for DevExpress (DevExpress.XtraGrid.Views.Base.Handler): the
// base of a view's input handler.
namespace DevExpress.XtraGrid.Views.Base.Handler;

/// <summary>Decides how a view answers the mouse and keyboard.</summary>
public class BaseViewHandler
{
    public BaseViewHandler(BaseView view) { View = view; }

    public BaseView View { get; }
}
