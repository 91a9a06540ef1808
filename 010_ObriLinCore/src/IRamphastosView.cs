namespace ObriLin.Core
{
    /// <summary>
    /// A view that the client shows for a view-model: a RamphastosView with its HTML template, or
    /// a ManualTemplate built at run time.
    /// </summary>
    public interface IRamphastosView
    {
    }
}
