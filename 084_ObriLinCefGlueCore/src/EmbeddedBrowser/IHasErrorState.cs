namespace ObriLin.CefGlue.Core.EmbeddedBrowser
{
    /// <summary>
    /// Provides error state information.
    /// </summary>
    public interface IHasErrorState
    {
        /// <summary>
        /// Gets a value indicating whether this instance is in error state.
        /// </summary>
        bool IsInErrorState { get; }
    }
}
