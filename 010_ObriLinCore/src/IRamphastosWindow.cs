namespace ObriLin.Core
{
    /// <summary>
    /// The native window that shows a window model; the web view core hands it to the window
    /// model as its WindowReference.
    /// </summary>
    public interface IRamphastosWindow
    {
    }
}
