/*
 * Grid control that registers GenericNmGridView through its registrator on top of the base views
 * and creates that view by default under the registrator's view name.
 */
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;

namespace Selratia.Controls.UI;

public class GenericNmGridControl : GridControl
{
    protected override BaseView CreateDefaultView()
    {
        return CreateView(new GenericNmGridViewInfoRegistrator().ViewName);
    }

    protected override void RegisterAvailableViewsCore(InfoCollection collection)
    {
        base.RegisterAvailableViewsCore(collection);
        collection.Add(new GenericNmGridViewInfoRegistrator());
    }
}
