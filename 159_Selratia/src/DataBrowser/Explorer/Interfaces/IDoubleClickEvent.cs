namespace Selratia.DataBrowser.Explorer.Interfaces
{
    /// <summary>
    /// What a detail control reports when an item is double-clicked.
    /// </summary>
    public interface IDoubleClickEvent
    {
        /// <summary>
        /// The double-clicked item.
        /// </summary>
        object GetItem();
    }
}
