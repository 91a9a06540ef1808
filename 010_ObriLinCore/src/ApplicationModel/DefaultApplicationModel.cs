namespace ObriLin.Core.ApplicationModel
{
    /// <summary>
    /// The application model of a window model that is run on its own: it holds just that window
    /// model as its default window.
    /// </summary>
    public class DefaultApplicationModel : RamphastosApplicationModel
    {
        public DefaultApplicationModel(RamphastosWindowModel windowModel)
        {
            DefaultWindowModel = windowModel;
        }
    }
}
