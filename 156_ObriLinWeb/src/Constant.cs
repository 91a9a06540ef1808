/*
 * String names used for the access token and the window id.
 */
namespace ObriLin.Web
{
    public class Constant {
        public const string AccessTokenName = "access_token";
        public const string WindowIdName = "__windowId";
    }
}
