// Stand-in written for this project for DevExpress (DevExpress.XtraGrid.Registrator): the view
// kinds a grid control can make by name.
using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.Handler;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.Handler;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Registrator;

/// <summary>Makes a view kind, its layout information and its input handler.</summary>
public class BaseInfoRegistrator
{
    public virtual string ViewName => "BaseView";

    public virtual BaseView CreateView(GridControl grid) => null;

    public virtual BaseViewInfo CreateViewInfo(BaseView view) => new BaseViewInfo(view);

    public virtual BaseViewHandler CreateHandler(BaseView view) => new BaseViewHandler(view);
}

/// <summary>The grid view kind.</summary>
public class GridInfoRegistrator : BaseInfoRegistrator
{
    public override string ViewName => "GridView";

    public override BaseView CreateView(GridControl grid) => new GridView(grid);

    public override BaseViewInfo CreateViewInfo(BaseView view) => new GridViewInfo((GridView)view);

    public override BaseViewHandler CreateHandler(BaseView view) => new GridHandler((GridView)view);
}

/// <summary>The view kinds a grid control knows, by name; a later one of a name wins.</summary>
public class InfoCollection
{
    private readonly Dictionary<string, BaseInfoRegistrator> items = new Dictionary<string, BaseInfoRegistrator>();

    public void Add(BaseInfoRegistrator registrator) => items[registrator.ViewName] = registrator;

    public BaseInfoRegistrator this[string viewName] => viewName != null && items.TryGetValue(viewName, out var r) ? r : null;

    public int Count => items.Count;
}
