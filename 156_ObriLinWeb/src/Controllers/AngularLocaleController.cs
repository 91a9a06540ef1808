/*
 * Serves a generated JavaScript locale file at ramphastos/angular-locale.js. The request's
 * accepted languages are read and handed to the Angular locale builder, and the script text it
 * produces is returned as a JavaScript response.
 */
namespace ObriLin.Web.Controllers
{
    [Microsoft.AspNetCore.Mvc.Route("ramphastos/angular-locale.js")]
    public class AngularLocaleController : Microsoft.AspNetCore.Mvc.ControllerBase
    {
        [Microsoft.AspNetCore.Mvc.HttpGet("")]
        public ObriLin.Web.ContentResults.JavaScriptResult Get()
        {
            System.Collections.Generic.List<string> acceptedLanguages = ObriLin.Web.Globalization.LocaleRetriever.GetAcceptedLanguages(HttpContext.Request);
            string locale;
            ObriLin.Core.Angular.AngularLocale.CreateAngularLocaleFile(acceptedLanguages, out locale);
            return new ObriLin.Web.ContentResults.JavaScriptResult(locale);
        }
    }
}
