using Selratia.Domain.Constants;

namespace Selratia.Ui
{
    /// <summary>
    /// Fixed parts of the web UI's routes.
    /// </summary>
    public static class RamphastosCharacters
    {
        /// <summary>
        /// Route of the main page.
        /// </summary>
        public const string Main = Constants.MainRoute;

        /// <summary>
        /// Separates the parts of a route.
        /// </summary>
        public const char RouteSeparator = '/';
    }
}
