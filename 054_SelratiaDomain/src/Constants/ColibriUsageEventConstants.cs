/*
 * Event codes written for usage tracking. The Colibri, Web and Cgw entries come in login and
 * logout pairs, and the stored text is upper-case with underscores.
 */
namespace Selratia.Domain.Constants
{
    public static class ColibriUsageEventConstants
    {
        public const string ColibriLogin = "LOGIN";
        public const string ColibriLogout = "LOGOUT";

        public const string WebLogin = "WEB_LOGIN";
        public const string WebLogout = "WEB_LOGOUT";

        public const string CgwLogin = "CGW_LOGIN";
        public const string CgwLogout = "CGW_LOGOUT";

        public const string BrandColorWsLogin = "BRANDCOLORWS_LOGIN";
    }
}
