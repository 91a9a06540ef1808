namespace Selratia.DataBrowser.Explorer.Interfaces
{
    /// <summary>
    /// Handler of IDetailControl.OnDoubleClick.
    /// </summary>
    public delegate void DoubleClickEventHandler(IDoubleClickEvent ev);
}
