/*
 * Exposes one fixed string through a static property that returns the same literal on every read.
 */
namespace Selratia.SettingsServer
{
    public class Constants
    {
        public static string JwtPlatformId => @"SelratiaPlatformId";
    }
}
