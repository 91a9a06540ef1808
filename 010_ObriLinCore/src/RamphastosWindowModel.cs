namespace ObriLin.Core
{
    
    /// <summary>
    /// The model for a window.
    /// </summary>
    /// <typeparam name="T">The type of the view model.</typeparam>
    public abstract class RamphastosWindowModel<T> : RamphastosWindowModel
        where T : RamphastosViewModel
    {
        #region Constructors
        #region Public Instance
        /// <summary>
        /// Creates a new instance of the RamphastosWindowModel class.
        /// </summary>
        public RamphastosWindowModel()
        {
            // Built through the configured factory, not with new, so the factory decides the
            // concrete view-model type and how it is set up.
            RootViewModel = RamphastosConfig.Factory.Create<T>();
        }
        #endregion
        #endregion
    }
}
