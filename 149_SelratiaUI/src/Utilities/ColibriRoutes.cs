using Selratia.Domain.Constants;

namespace Selratia.Ui
{
    /// <summary>
    /// Routes of the web UI. Pages opened from the main view sit below the main route, as
    /// "main/&lt;route&gt;".
    /// </summary>
    public static class ColibriRoutes
    {
        /// <summary>
        /// Route of the main page.
        /// </summary>
        public const string Main = Constants.MainRoute;

        /// <summary>
        /// Route of a page below the main page.
        /// </summary>
        public static string BuildRoute(string route) => Main + RamphastosCharacters.RouteSeparator + route;
    }
}
