/*
 * Choices for whether and when a request's culture becomes the active culture; the members differ
 * in whether an existing active culture may be replaced.
 */
namespace ObriLin.Web.Configuration
{
    public enum CultureStrategy
    {
        /// <summary>
        /// Do not set any active culture
        /// </summary>
        None,

        /// <summary>
        /// Take culture from request, in case there is no active culture.
        /// </summary>
        TakeFromRequestIfNull,

        /// <summary>
        /// Take culture from request, even if an active culture exists,
        /// but only, if this request does not connect to this application.
        /// </summary>
        SuggestFromRequest
    }
}
